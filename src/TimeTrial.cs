/*
 * Runs the free-trial countdown for unpurchased games; once purchased, the object disables itself
 * in Start and in Activate. The game manager's TrialTimer holds the elapsed seconds and
 * TOTALTRIALTIME the limit. Activate shows the start board while TrialTimer is not above zero, and
 * TimeTrialStart sets it to 1 to begin. Update writes the remaining time into the localized label
 * each frame, and data is saved whenever the app is paused or resumed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeTrial : MonoBehaviour
{

    public Text _Timer;
    public GameObject _TimeTrialBoard;



   float dummy;
   int SecondPassed;
   int MinutesPassed;
   string properTime;
   GameManager instance;
   public string[] LanguageText;
    
   void OnEnable() {
    }

    void Start()
    {
        instance = GameManager.Instance;
        if (instance.IsGamePurchased())
        {   //dont do time trial at all, disable it
            gameObject.SetActive(false);
            return;
        }
    }

    public void Activate() {

        
        dummy = GameManager.Instance.TrialTimer;
        instance = GameManager.Instance;
        if (instance.IsGamePurchased())
        {   //dont do time trial at all, disable it
            gameObject.SetActive(false);
            return;
        }

        if (_TimeTrialBoard)
        {
            _TimeTrialBoard.SetActive(false);

            dummy = GameManager.Instance.TrialTimer;
            // A timer of zero or below means the trial has not been started, so the start board
            // replaces the countdown text.
            if (dummy <= 0f)
            {
                _TimeTrialBoard.SetActive(true);
                _Timer.gameObject.SetActive(false);
            }
            else
            {
                _TimeTrialBoard.SetActive(false);
            }
        }
    }

    
   
    void Update()
    {
        
        dummy = GameManager.Instance.TrialTimer;
        MinutesPassed = Mathf.FloorToInt(dummy / 60);
        SecondPassed = Mathf.FloorToInt(dummy);
        SecondPassed = (SecondPassed > 60) ? SecondPassed - 60 * MinutesPassed : SecondPassed;
        int minu = Mathf.FloorToInt(GameManager.Instance.TOTALTRIALTIME / 60);
        if (!instance.TimeTrialOver())
        {
            // Remaining time is rounded up, so with a 600-second total and 123.4 elapsed, 476.6
            // becomes 477 and shows "07:57".
            int secondsLeft = Mathf.CeilToInt(GameManager.Instance.TOTALTRIALTIME - dummy);
            properTime = string.Format("{0:00}:{1:00}", secondsLeft / 60, secondsLeft % 60);
        }
        else
        {
            properTime = "00:00";
        }
        // Each language string carries the placeholder HERE, which is replaced with the formatted
        // time for the current languageIndex.
        _Timer.text = LanguageText[GameManager.Instance.languageIndex].Replace("HERE", properTime);
        GameManager.Instance.TrialTimer = dummy;
        
    }

    public void TimeTrialStart()
    {
        // Setting the timer above zero marks the trial as started for Activate.
        GameManager.Instance.TrialTimer = 1f;
        _TimeTrialBoard.SetActive(false);
        _Timer.gameObject.SetActive(true);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Called on both pause and resume, so trial progress is saved each time.
        GameManager.Instance.SaveData();
    }

}
