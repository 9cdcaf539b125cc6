/*
 * Lets PlayTutorial ask the audio controller for the tutorial only after WaitTimeToEnableTutOnHUD
 * seconds have passed since Start; earlier calls, or calls with no object named AudioController,
 * do nothing.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Attach this script to HUB
/// </summary>
public class HUDOnTouch : MonoBehaviour
{
	public float WaitTimeToEnableTutOnHUD =12f;

	bool canPlayTutorial;
    private AudioController audioController;

    void Start()
    {
        GameObject go = GameObject.Find("AudioController");
        if (go)
            audioController = go.GetComponent<AudioController>();

		canPlayTutorial = false;
		StartCoroutine (FinishEstimatedTutorialTime ());
    }

	IEnumerator FinishEstimatedTutorialTime()
	{
		canPlayTutorial = false;
		// The wait uses scaled time, so a lowered time scale delays enabling.
		yield return new WaitForSeconds (WaitTimeToEnableTutOnHUD);
		canPlayTutorial = true;
	}
    
    void Update()
    {

    }

    public void PlayTutorial()
    {
		if (!canPlayTutorial)
			return;
        if (audioController)
            audioController.PlayTutorial();
    }
}
