/*
 * Plays a tutorial: it shows one animated hint clone at a time, replays an encouragement sound
 * roughly every 17 seconds while the tutorial runs, and plays correct and wrong answer sounds
 * through the scene's AudioMixer.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager : MonoBehaviour {
	public GameObject[] tutorialAnimators;
	public Transform refTransform;
	[HideInInspector]
	public int indexIntoAnimators;
	private bool isTutorialPlaying;
	private float waitTimer;
	public int correctSfxIndexRangeMin;
	public int correctSfxIndexRangeMax;
	public int encourage1AudioIndex;
    public int encourage3AudioIndex;
    public int tutorial3AudioIndex;
	private AudioMixer audioMixer;
	private Animator animator;
	private System.Random random;

	// Use this for initialization
	void Start () {
		// Only the first prefab is cloned at start, and only if the array is not empty.
		if(tutorialAnimators.Length > 0)
		{
			ChangeAnimation(0);
		}
		isTutorialPlaying = false;
		random = new System.Random();
		audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();
	}
	
	public void ChangeAnimation(int index)
	{
		indexIntoAnimators = index;
		// The clone of the previous tutorial is removed first.
		if (animator)
			Destroy(animator.gameObject);
		// The clone is parented under refTransform and starts hidden; ShowTutorial is what reveals
		// it.
		GameObject clone = (GameObject)Instantiate(tutorialAnimators[index]);
		clone.transform.parent = refTransform;
		clone.SetActive(false);
		animator = clone.GetComponent<Animator>();
	}

	// Update is called once per frame
	void Update () {
		if(isTutorialPlaying)
		{
			// Time builds up only while the tutorial plays. Once it passes 17 seconds it resets to
			// 0 and the encouragement clip plays.
			if(waitTimer > 17f)
			{
				waitTimer = 0f;
				
				audioMixer.PlaySfx(encourage1AudioIndex);
			}
            waitTimer += Time.deltaTime;
		}
	}

    public void ShowTutorial()
    {
        isTutorialPlaying = true;
        animator.gameObject.SetActive(true);
        animator.SetTrigger("ShowTutorial");
    }
    
	public void StopTutorial()
	{
		isTutorialPlaying = false;
		animator.gameObject.SetActive(false);
		animator.SetTrigger("StopTutorial");
	}
	
	public float PlayTutorialCorrectSfx(bool playtut3 = true)
	{
		StartCoroutine(TutorialCorrectSfx(playtut3));
		// Returns an estimate rather than the actual time: the length of the clip at the top
		// correct index, plus the tutor_3 clip, plus one second. For example, 2 s + 3 s + 1 = 6 s,
		// whichever correct clip is picked and even when playtut3 is false.
		return audioMixer.AudioObjects[correctSfxIndexRangeMax].length + audioMixer.AudioObjects[tutorial3AudioIndex].length + 1.0f;
    }

	// waits for the correct sound effect to finish before playing tutor_3
	private IEnumerator TutorialCorrectSfx(bool playtut3)
	{
		// The upper bound of Next is exclusive, hence the +1. For example, min 4 and max 6 can
		// pick 4, 5 or 6.
		int correctIndex = random.Next(correctSfxIndexRangeMin,correctSfxIndexRangeMax + 1);
		// Waits the number of seconds PlaySfx2 returns before the follow-up clip plays.
		yield return new WaitForSeconds(audioMixer.PlaySfx2(correctIndex));
		if(playtut3)
		{
			audioMixer.PlaySfx(tutorial3AudioIndex);
		}
	}

	public void PlayNowLetsStart()
	{
		audioMixer.PlaySfx(tutorial3AudioIndex);
	}
	
	public float PlayTutorialWrongSfx()
	{
		return audioMixer.PlaySfx2(encourage3AudioIndex);
	}
}
