/*
 * Whenever enabled with a game manager assigned, shows the time-trial object unless the
 * FullVersion flag equals 1.
 */
using UnityEngine;

public class HideTimeTrialButton : MonoBehaviour {

    public GameObject _TimeTrialGO;
    public GameManager _InstanceOfGameManager;

    void OnEnable()
    {
        if (_InstanceOfGameManager)
        {
            // A missing key reads as 0, so the trial shows until a purchase stores 1.
            if (PlayerPrefs.GetInt("FullVersion") == 1)
            {
                _TimeTrialGO.SetActive(false);
            }
            else
            {
                _TimeTrialGO.SetActive(true);
            }
        }
    }

	// Use this for initialization
	void Start () {

	    

    }

    // Update is called once per frame
    void Update () {
    }
}
