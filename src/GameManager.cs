/*
 * Keeps game-wide progress, settings and trial state in one long-lived object and mirrors them to
 * PlayerPrefs. Awake makes the first instance the shared one and keeps it across scene loads.
 * Start then restores saved data, activates a trial timer object if one exists and logs a start-up
 * analytics event. ReadData and SaveData exchange one pipe-separated string under the GameData key
 * plus a few separate keys. CharacterSelected picks which character's progress array GamePlayOver
 * later advances, and both index it by LastState, while Update counts trial time until the game is
 * purchased.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;



public class GameManager : MonoBehaviour
{

    public int[] Popped = new int[5];
    /// <summary>
    /// Index into each character's three-slot progress array, so it must stay in the range 0 to 2
    /// for the lookups in CharacterSelected, GamePlayOver and IsLevel3AlreadyCompleted.
    /// </summary>
    public int LastState = 0;
    public bool HUBActivated;

    public float MusicVolume;
    public float SfxVolume;

    /// <summary>
    /// Per-character progress counters, three slots each, filled by ReadData and written back by
    /// SaveData; CharacterSelected points currentCharacterPlaying at one of these arrays.
    /// </summary>
    public int[] Joseph;
    public int[] Heidi;
    public int[] Peter;
    public int[] GrandPa;
    public int[] Goat;

    /// <summary>
    /// Set by SaveLast, which assigns the same array objects rather than copies, so later changes
    /// to the live arrays also show here.
    /// </summary>
    public int[] Joseph_LastState;
    public int[] Heidi_LastState;
    public int[] Peter_LastState;
    public int[] GrandPa_LastState;
    public int[] Goat_LastState;


    public bool IsGoatUnlocked = false;
    public bool IsJosephUnlocked = false;
    public bool IsGrandpaUnlocked = false;
    public bool IsPeterUnlocked = false;


    public GameObject TimeTrialGO;    
    /// <summary>
    /// Trial length in seconds; Update clamps TrialTimer to this value and TimeTrialOver compares
    /// against it.
    /// </summary>
    public float TOTALTRIALTIME = 69f;  
    [HideInInspector] 
    public int actualLevelNumber = 0;

    public int _AfterNoonImgIndex = 0;
    public int _NightImgIndex = 0;
    private bool isHeidiIntroPlayed;

    public bool isAfternoonLocked = true;
    public bool isEveningLocked = true;
    public bool isGoodnightLocked = true;




    public int currentLevelNumber = 0;
    [HideInInspector] 
    public int[] currentCharacterPlaying;
    private AudioMixer audioMixer;
    public int languageIndex = 0;

    public int _StartingLanguageFlag = 0;

    private GameObject hubChange;

    //https://unity3d.com/learn/tutorials/topics/scripting/persistence-saving-and-loading-data
    private bool dataInitialised = false;

    private bool isGamePaused = false;
    private bool isIntroPlaying = false;

    private bool isTheChracterCompeltedLevel3FirstTime = false;
    private bool isGoodNightFirstTime = false;
    private bool isGoodNightGameOnceComplete = false;

    private bool isTheChracterAlreadyCompeltedLevel3 = false;

    public string CurrentPlayingCharacterName;

    private float _timeSinceLevelLoad = 0;
    private int _loadLevelNumber = 0;
	private float trialTimer = 0f;
    public float TrialTimer
    {
        get
        {
            return trialTimer;
        }
        set
        {
            trialTimer = value;
        }
    }

	// Use this for initialization
	void Awake()
	{
		// A second GameManager arriving with a newly loaded scene destroys its own GameObject, so
		// only the first instance and its loaded data survive.
		if (_instance != null && _instance != this)
		{
			Destroy(this.gameObject);
			return;
		}
		
		_instance = this;
		DontDestroyOnLoad(this.gameObject);
	}
	
	
	private static GameManager _instance = null;

	
	public static GameManager Instance
	{
		get 
		{
			return _instance;
		}
	}
	
    public bool GameIsPaused
    {
        get { return isGamePaused; }
        set { isGamePaused = value; }
    }

    public int _RegionType;

    bool _isPruchased = false;
    public bool IsGamePurchased()
    {
        return _isPruchased;
    }

    private bool _isInstallTriggered = false;

    /// <summary>
    /// ReadData runs first so that the purchase flag, the install flag and the saved progress are
    /// in place before the timer object and the analytics check use them.
    /// </summary>
    void Start()
    {
        isIntroPlaying = false;
        _AfterNoonImgIndex = 0;
        _NightImgIndex = 0;

        ReadData();   

        TimeTrialGO = GameObject.Find("TimeTrialTimer");
        
        if(TimeTrialGO)
        {
            TimeTrialGO.SendMessage("Activate");
        }

        // The event is sent only while the InstallTriggered key read by ReadData is not 1; this
        // call sets that key for later launches.
        if (!_isInstallTriggered)
        {
            var version = "Free";

            Analytics.CustomEvent("InitialStartUp", new Dictionary<string, object>
            {
               { "Platform", GetCurrentPlatform()},
               { "BundleID", version}
            });

            PlayerPrefs.SetInt("InstallTriggered", 1);
        }                
        
    }

    void Init()
    {
        LastState = 0;
    }

    /// <summary>
    /// Replaces every progress array with three zeroed slots, relocks the later stages, clears the
    /// Heidi intro and good-night flags, then persists them through SaveData.
    /// </summary>
    public void ResetData()
    {
        LastState = 0;

        Joseph = new int[3];
        Heidi = new int[3];
        Peter = new int[3];
        GrandPa = new int[3];
        Goat = new int[3];
        
        Joseph_LastState = new int[3];
        Heidi_LastState = new int[3];
        Peter_LastState = new int[3];
        GrandPa_LastState = new int[3];
        Goat_LastState = new int[3];

        isAfternoonLocked = true;
        isEveningLocked = true;
        isGoodnightLocked = true;

        currentLevelNumber = 0;
        actualLevelNumber = 0;
        currentCharacterPlaying = null;
        isHeidiIntroPlayed = false;
		GoodNightGameOnceComplete = false;

        //savedata
        SaveData();

        _NightImgIndex = 0;
        _AfterNoonImgIndex = 0;
        PlayerPrefs.SetInt("buy_popup_has_been_shown", 0);
        PlayerPrefs.Save();

    }




    public void RefreshAfterBuy()
    {
        if(PlayerPrefs.GetInt("FullVersion") == 1)    
        {        
            _isPruchased = true;   
        }    
        else    
        {        
            _isPruchased = false;    
        }
    }

    /// <summary>
    /// Restores state from PlayerPrefs; the parsing below expects the layout SaveData writes, and a
    /// field that is missing or malformed makes int.Parse or bool.Parse throw.
    /// </summary>
    private void ReadData()
    {
		_isPruchased = PlayerPrefs.GetInt("FullVersion") == 1;  
        
        _isInstallTriggered = PlayerPrefs.GetInt("InstallTriggered") == 1;
        
        string state = PlayerPrefs.GetString("GameData");
        
        int newChallenge = PlayerPrefs.GetInt("GameNewChallenge");

		if (newChallenge == 1)
		{
			GoodNightGameOnceComplete = true;
		}
		else
		{
			GoodNightGameOnceComplete = false;
		}
		
        _AfterNoonImgIndex = PlayerPrefs.GetInt("AfterNoonImgIndex");
        _NightImgIndex = PlayerPrefs.GetInt("NightImgIndex");
        
        // GetFloat returns the supplied default of -1 when the key is absent, so a first launch
        // stores 0 and later launches resume the saved trial time.
        float getTimer = -1f;
        getTimer = PlayerPrefs.GetFloat("TrialTimer", -1f);
        
        if( getTimer == -1f)
        {
            PlayerPrefs.SetFloat("TrialTimer", 0);
            TrialTimer = 0;
        }
        else
        {
            TrialTimer = getTimer;
        }
        
        // With no saved string, the language comes from the system setting and parsing is skipped;
        // that path also saves, so the next launch finds data.
        if (state == string.Empty)
        {
            SetGameLanguageBasedOnSystem();
            return;
        }
        
        // Fields in order: LastState, then Joseph, Heidi, Peter, Grandpa and Goat, three stage
        // locks, language index, sfx volume, music volume and the Heidi intro flag.
        string[] data = state.Split('|');
        
        if (data.Length > 0)
        {

            LastState = int.Parse(data[0]);

            string josephdata = data[1];
            string[] jdata = josephdata.Split(',');
            

            for (int i = 0; i < 3; ++i)
            {
                Joseph[i] = int.Parse(jdata[i]);
            }
            

            IsJosephUnlocked = bool.Parse(jdata[3]);

            string heididata = data[2];
            string[] hdata = heididata.Split(',');

            for (int i = 0; i < 3; ++i)
            {
                Heidi[i] = int.Parse(hdata[i]);
            }


            string peterdata = data[3];
            string[] pdata = peterdata.Split(',');

            for (int i = 0; i < 3; ++i)
            {
                Peter[i] = int.Parse(pdata[i]);
            }

            IsPeterUnlocked = bool.Parse(pdata[3]);

            string grandpadata = data[4];
            string[] gpdata = grandpadata.Split(',');

            for (int i = 0; i < 3; ++i)
            {
                GrandPa[i] = int.Parse(gpdata[i]);
            }
            IsGrandpaUnlocked = bool.Parse(gpdata[3]);

            string goatdata = data[5];
            string[] gdata = goatdata.Split(',');

            for (int i = 0; i < 3; ++i)
            {
                Goat[i] = int.Parse(gdata[i]);
            }

            IsGoatUnlocked = bool.Parse(gdata[3]);

            isAfternoonLocked = bool.Parse(data[6]);
            isEveningLocked = bool.Parse(data[7]);
            isGoodnightLocked = bool.Parse(data[8]);
            languageIndex = int.Parse(data[9]);

            SfxVolume = float.Parse(data[10], System.Globalization.CultureInfo.InvariantCulture);
            MusicVolume = float.Parse(data[11], System.Globalization.CultureInfo.InvariantCulture);

            // A save with only twelve fields has no intro flag, so the intro counts as not played.
            if (data.Length < 13)
            {
                isHeidiIntroPlayed = false;
            }
            else
            {
                isHeidiIntroPlayed = bool.Parse(data[12]);
            }
            
        }
        
    }

    /// <summary>
    /// Builds the pipe-separated string ReadData parses; bools go out as "True" or "False", which
    /// bool.Parse reads back, and volumes use the invariant culture so the decimal point matches
    /// whatever the device locale is.
    /// </summary>
    public void SaveData()
    {
        //save all character completed flags as string

        string jd = Joseph[0].ToString() + "," + Joseph[1].ToString() + "," + Joseph[2].ToString() + "," + IsJosephUnlocked.ToString();
        // Heidi's entry carries only the three counters and no unlock flag, matching ReadData,
        // which reads three numbers for Heidi.
        string hd = Heidi[0].ToString() + "," + Heidi[1].ToString() + "," + Heidi[2].ToString();
        string pd = Peter[0].ToString() + "," + Peter[1].ToString() + "," + Peter[2].ToString() + "," + IsPeterUnlocked.ToString();
        string gpd = GrandPa[0].ToString() + "," + GrandPa[1].ToString() + "," + GrandPa[2].ToString() + "," + IsGrandpaUnlocked.ToString();
        string gd = Goat[0].ToString() + "," + Goat[1].ToString() + "," + Goat[2].ToString() + "," + IsGoatUnlocked.ToString();

        string data = string.Empty;
        data += LastState.ToString() + "|";
        data += jd + "|"            
            + hd + "|"
            + pd + "|"
            + gpd + "|"
            + gd + "|"
            + isAfternoonLocked.ToString() + "|"
            + isEveningLocked.ToString() + "|"
            + isGoodnightLocked.ToString() + "|"
            + languageIndex.ToString() + "|"
            + SfxVolume.ToString(System.Globalization.CultureInfo.InvariantCulture) + "|"
            + MusicVolume.ToString(System.Globalization.CultureInfo.InvariantCulture) + "|"
            + isHeidiIntroPlayed.ToString();

        PlayerPrefs.SetString("GameData", data);
		PlayerPrefs.SetInt("GameNewChallenge", -1);

		// The final stored value is 1 when the good-night game has been completed and 0 otherwise.
		if (GoodNightGameOnceComplete == true)
		{
			PlayerPrefs.SetInt("GameNewChallenge", 1);
		}
		else
		{
			PlayerPrefs.SetInt("GameNewChallenge", 0);
		}

        PlayerPrefs.SetInt("AfterNoonImgIndex", _AfterNoonImgIndex);
        PlayerPrefs.SetInt("NightImgIndex", _NightImgIndex);
        PlayerPrefs.SetFloat("TrialTimer", TrialTimer);
        PlayerPrefs.Save();
    }

    public bool HeidiIntroPlayed
    {
        get { return isHeidiIntroPlayed; }
        set { isHeidiIntroPlayed = value; }
    }

    private void GotoHUB()
    {
        Instance.LoadLevel(1);
    }

    void OnApplicationQuit()
    {       
        SaveData();        
    }

    /// <summary>
    /// Time_Played is rounded to two decimals, so for example 12.3456 seconds becomes 1234.56,
    /// rounds to 1235 and is sent as 12.35.
    /// </summary>
    public void GetLevelAnalyticsEvent(string eventName)
    {
        var levelNum = currentLevelNumber.ToString();
        Analytics.CustomEvent(eventName, new Dictionary<string, object>
        {
           { "Platform", GetCurrentPlatform()},
           { "Stage", GetLevelStageName()},
           { "Level_Character", CurrentPlayingCharacterName},
           { "Level_Number", levelNum},
           { "Time_Played", Mathf.Round(_timeSinceLevelLoad*100)/100f}  
        });
    }

    /// <summary>
    /// Logs the win, restarts the level clock, shows the win animation if one is given, then raises
    /// the current character's counter at LastState and saves.
    /// </summary>
    public void GamePlayOver(GameObject WinAnimationObject)
    {
        GetLevelAnalyticsEvent("GameWon");

        _timeSinceLevelLoad = 0;
        
        if (WinAnimationObject)
        {
            WinAnimationObject.SetActive(true);
        }

        //no state level only 3 levels
        if (currentCharacterPlaying.Length != 0)
        {
            // The counter is capped at 4; for example a value of 3 becomes 4 and stays 4 on later
            // wins.
            currentCharacterPlaying[LastState] = Mathf.Min(currentCharacterPlaying[LastState] + 1, 4);
        }
        
        SaveData();
    }

    public static string GetCurrentPlatform()
    {
        return "Android";
    }
    
    /// <summary>
    /// Uses the number last passed to LoadLevelAsync: 2 to 6 give Morning, 7 to 11 Afternoon and 12
    /// to 16 Evening, while anything else, including 0, 1 and 17 or more, gives Music_Box.
    /// </summary>
    public string GetLevelStageName()
    {
        if (_loadLevelNumber >= 2 &&  _loadLevelNumber < 7) {
            return "Morning";
        } else if (_loadLevelNumber >= 7 && _loadLevelNumber < 12) {
            return "Afternoon";
        }else if (_loadLevelNumber >= 12 && _loadLevelNumber < 17) {
            return "Evening";
        }else {
            return "Music_Box";
        }
    }

    /// <summary>
    /// The first name test that matches wins, so a name containing both "Heidi" and another
    /// character name selects Heidi.
    /// </summary>
    public void CharacterSelected(string characterName)
    {
        //0 is easy
        //1 is medium
        //2 is high

        if (characterName.Contains("Heidi"))
        {
            currentLevelNumber = Mathf.Min(Heidi[LastState] + 1, 3);
            // currentLevelNumber is capped at 3 but actualLevelNumber is not; a stored counter of
            // 3 gives 3 and 4, and a counter of 4 gives 3 and 5.
            actualLevelNumber = (Heidi[LastState] + 1);
            currentCharacterPlaying = Heidi;
            CurrentPlayingCharacterName = "Heidi";
        }
        else if (characterName.Contains("Goat"))
        {
            currentLevelNumber = Mathf.Min(Goat[LastState] + 1, 3);
            actualLevelNumber = (Goat[LastState] + 1);
            currentCharacterPlaying = Goat;
            CurrentPlayingCharacterName = "Goat";
        }
        else if (characterName.Contains("Grandpa"))
        {
            //only one at a time
            currentLevelNumber = Mathf.Min(GrandPa[LastState] + 1, 3);
            actualLevelNumber = (GrandPa[LastState] + 1);
            currentCharacterPlaying = GrandPa;
            CurrentPlayingCharacterName = "Grandpa";

        }
        else if (characterName.Contains("Peter"))
        {
            //only one at a time
            currentLevelNumber = Mathf.Min(Peter[LastState] + 1, 3);
            actualLevelNumber = (Peter[LastState] + 1);
            currentCharacterPlaying = Peter;
            CurrentPlayingCharacterName = "Peter";
        }
        else if (characterName.Contains("Joseph"))
        {
            currentLevelNumber = Mathf.Min(Joseph[LastState] + 1, 3);
            actualLevelNumber = (Joseph[LastState] + 1);
            currentCharacterPlaying = Joseph;
            CurrentPlayingCharacterName = "Joseph";
        }
    }

    /// <summary>
    /// Clears both level-3 flags, then sets CharacterAlreadyCompletedLevel3 when any character's
    /// counter at LastState has reached 3; it returns nothing, so callers read the flags
    /// afterwards.
    /// </summary>
    public void IsLevel3AlreadyCompleted()
    {
        Instance.CharacterCompletedLevel3FirstTime = false;
        Instance.CharacterAlreadyCompletedLevel3 = false;

        if ((Heidi[LastState] >= 3 || Goat[LastState] >= 3 || Peter[LastState] >= 3 || Joseph[LastState] >= 3 || GrandPa[LastState] >= 3))
        {            
            Instance.CharacterCompletedLevel3FirstTime = false;
            Instance.CharacterAlreadyCompletedLevel3 = true;
        }
    }

    public void SaveLast()
    {
        Joseph_LastState = Joseph;
        Heidi_LastState = Heidi;
        Peter_LastState = Peter;
        GrandPa_LastState = GrandPa;
        Goat_LastState = Goat;
    }

    public bool IntroPlaying
    {
        get { return isIntroPlaying; }
        set { isIntroPlaying = value; }
    }

    public bool CharacterCompletedLevel3FirstTime
    {
        get { return isTheChracterCompeltedLevel3FirstTime; }
        set { isTheChracterCompeltedLevel3FirstTime = value; }
    }

    public bool GoodNightFirstTime
    {
        get { return isGoodNightFirstTime; }
        set { isGoodNightFirstTime = value; }
    }

    public bool GoodNightGameOnceComplete
    {
        get { return isGoodNightGameOnceComplete; }
        set { isGoodNightGameOnceComplete = value; }
    }

    public bool CharacterAlreadyCompletedLevel3
    {
        get { return isTheChracterAlreadyCompeltedLevel3; }
        set { isTheChracterAlreadyCompeltedLevel3 = value; }
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Scene indices are shifted by one, so LoadLevel(1), as GotoHUB uses it, opens build scene 2;
    /// this call leaves _loadLevelNumber and the level clock unchanged.
    /// </summary>
    public void LoadLevel(int lvl)
    {
        Application.LoadLevel(lvl + 1);
    }


    /// <summary>
    /// Unlike LoadLevel, this records the level number for GetLevelStageName and restarts the level
    /// clock used for analytics.
    /// </summary>
    public AsyncOperation LoadLevelAsync(int lvl)
    {
        _timeSinceLevelLoad = 0;
        _loadLevelNumber = lvl;
        return Application.LoadLevelAsync(lvl + 1);
    }

	// Update is called once per frame
	void Update()
    {
        _timeSinceLevelLoad += Time.deltaTime;
        // Trial time advances only once it is above zero, so a stored 0 stays 0 until another
        // caller sets it higher; it stops when the game is purchased or the limit is reached.
        if (!IsGamePurchased() && !TimeTrialOver() && trialTimer > 0)
        {
            TrialTimer += 1f * Time.deltaTime;
        }

        // Applied every frame, this keeps any value assigned through TrialTimer within 0 and
        // TOTALTRIALTIME.
        TrialTimer = Mathf.Clamp(trialTimer, 0, TOTALTRIALTIME);
	}

    public bool TimeTrialOver()
    {
        if (TrialTimer >= TOTALTRIALTIME)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Maps the system language to an index from 0 to 6, with English as 0 for unlisted languages,
    /// then lets the region setting override it before saving.
    /// </summary>
    void SetGameLanguageBasedOnSystem()
    {
       SystemLanguage sysLanguage = Application.systemLanguage;
        
        

        switch(sysLanguage)
        {
            case SystemLanguage.English:
                    languageIndex = 0;
                break;            
                
            case SystemLanguage.Dutch:
                    languageIndex = 1;
                break;
                
            case SystemLanguage.French:
                    languageIndex = 2;
                break;
                
            case SystemLanguage.German:
                    languageIndex = 3;
                break;
                
            case SystemLanguage.Spanish:
                    languageIndex = 4;
                break;
            
            case SystemLanguage.Portuguese:
                    languageIndex = 5;
                break;

            case SystemLanguage.Russian:
                    languageIndex = 6;
                break;
            
            default :
                languageIndex = 0;
                break;
        }

        // Region 0 turns Portuguese or Russian into English, region 1 forces Portuguese, region 2
        // forces Russian, and region 3 keeps only English or French, otherwise English; any other
        // region value leaves the index as chosen.
        if (_RegionType == 0)
        {
            if (languageIndex == 5 || languageIndex == 6)
            {
                languageIndex = 0;
            }
        }
        else if (_RegionType == 1)
        {
            if (languageIndex != 5)
            {
                languageIndex = 5;
            }
        }
        else if (_RegionType == 2)
        {
            if (languageIndex != 6)
            {
                languageIndex = 6;
            }
        }
        else if (_RegionType == 3)
        {
            if (languageIndex != 0 && languageIndex != 2)
            {
                languageIndex = 0;
            }
        }


        SaveData();
        
    }

}
