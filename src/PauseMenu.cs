/*
 * Drives the in-game pause menu and its volume controls. Toggle opens or closes the submenu, swaps
 * which of the second and third children is shown, and sets GameManager.Instance.GameIsPaused,
 * which the game's Update methods check before acting. Escape on Android or the macOS editor
 * toggles the menu outside the Splash, HUB_Main and SceneLoader scenes, and leaving the app opens
 * it. The sliders write their values to GameManager and the AudioMixer. GotoHUB shows Loader and
 * loads level 1 once.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour 
{
    public GameObject Submenu;
    public Image PauseMenuRenderer;
    public Sprite PauseSprite;
    public Sprite PlaySprite;
    public GameObject MusicVolume;
    public GameObject MusicClose; //as in the button to tweak the volume, eh?
    public GameObject SfxVolume;
    public GameObject SfxClose; //as in the button close
    public Animator _Animator;
    public string OnTrigger;
    public string OffTrigger;
    public GameObject Loader;

    private GameManager _GameManager;
    private AudioMixer _AudioMixer;
    private Slider MusicSlider;
    private Slider SfxSlider;
    private bool SubMenuActive;
    private float MusicVolumeNow;
    private float SfxVolumeNow;
    private bool IsBusy;
    private bool BreakLoop;

    // Use this for initialization
    void Start()
    {
        if (Loader)
        {
            Loader.SetActive(false);
        }
        MusicSlider = MusicVolume.GetComponent<Slider>();
        SfxSlider = SfxVolume.GetComponent<Slider>();
        // Each scene starts unpaused, even if the previous scene was left paused.
        if(GameManager.Instance)
        {
            GameManager.Instance.GameIsPaused = false;
        }
        _AudioMixer = GameObject.FindWithTag("AudioMixer").GetComponent<AudioMixer>();
        if (GameManager.Instance)
        {
            MusicVolumeNow = GameManager.Instance.MusicVolume;
            SfxVolumeNow = GameManager.Instance.SfxVolume;
        }else
        {
            // Without a GameManager the volumes default to full, but the sliders keep their scene
            // values because UpdateSoundLevels needs GameManager too.
            MusicVolumeNow = 1.0f;
            SfxVolumeNow = 1.0f;
        }
        UpdateSoundLevels();
        MusicVolume.SetActive(false);
        SfxVolume.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor)
        {
            string sceneName = Application.loadedLevelName;
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // CompareTo returns 0 on a match, so these three scenes never open the menu from
                // Escape.
                if (sceneName.CompareTo("Splash") != 0 && sceneName.CompareTo("HUB_Main") != 0 && sceneName.CompareTo("SceneLoader") != 0)
                {
                    Toggle();
                    return;
                }
            }
        }

        // A close button shows only when its slider is at zero and its panel is open; a nonzero
        // slider hides it, and a zero slider with a closed panel leaves it unchanged.
        if (MusicSlider.value == 0)            {
            if (MusicVolume.activeSelf)
            {
                MusicClose.SetActive(true);
            }
        }else
        {
            MusicClose.SetActive(false);
        }
        
        if (SfxSlider.value == 0)
        {
            if (SfxVolume.activeSelf)
            {
                SfxClose.SetActive(true);
            }
        }else
        {
            SfxClose.SetActive(false);
        }
    }

    void Toggle()
    {
        // Closing unpauses before the Off animation plays, while opening pauses after the On
        // trigger is set.
        if (SubMenuActive)
        {
            SubMenuActive = false;
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(2).gameObject.SetActive(false);
            if(GameManager.Instance)
            {
                GameManager.Instance.GameIsPaused = false;
            }
            SfxVolume.SetActive(false);
            MusicVolume.SetActive(false);
            // With no Animator, the submenu object is hidden or shown directly instead of
            // animated.
            if (_Animator)
            {
                _Animator.SetTrigger(OffTrigger);
            }else
            {
                Submenu.SetActive(false);
            }
        }
        else
        {
            SubMenuActive = true;
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(true);
            if (_Animator)
            {
                _Animator.SetTrigger(OnTrigger);
            }else
            {
                Submenu.SetActive(true);
            }
            if (GameManager.Instance)
            {
                GameManager.Instance.GameIsPaused = true;
            }
        }
    }

    /// <summary>
    /// Leaving the app opens the menu, so the game is paused when the player comes back.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        // The menu is opened only when it is closed, so coming back never finds it shut by the
        // same call.
        if (pauseStatus && !SubMenuActive)
            Toggle();
    }

    void ToggleMusic()
    {
        if (MusicVolume.activeSelf)
        {
            MusicVolume.SetActive(false);
        }else
        {
            MusicVolume.SetActive(true);
        }
    }

    void ToggleSfx()
    {
        if (SfxVolume.activeSelf)
        {
            SfxVolume.SetActive(false);
        }else
        {
            SfxVolume.SetActive(true);
        }
    }

    void UpdateMusicLevel()
    {
        // The slider value goes into GameManager, which keeps it for the next scene's Start, and
        // into the AudioMixer, which applies it now.
        MusicVolumeNow = MusicSlider.value;
        if (GameManager.Instance)
        {
            GameManager.Instance.MusicVolume = MusicVolumeNow;
        }
        if (_AudioMixer)
        {
            _AudioMixer.SetMusicVolume(MusicVolumeNow);
        }
    }

    void UpdateSfxLevel()
    {
        SfxVolumeNow = SfxSlider.value;
        if (GameManager.Instance)
        {
            GameManager.Instance.SfxVolume = SfxVolumeNow;
        }
        if (_AudioMixer)
        {
            _AudioMixer.SetSfxVolume(SfxVolumeNow);
        }
    }

    void UpdateSoundLevels()
    {
        if (GameManager.Instance)
        {
            // The stored volumes go back into the sliders on scene start.
            MusicSlider.value = MusicVolumeNow;
            SfxSlider.value = SfxVolumeNow;
        }
    }

    void LoadIntro()
    {
        // Level 0 is loaded asynchronously, unlike GotoHUB's load of level 1.
        GameManager.Instance.LoadLevelAsync(0);
    }

    void GotoHUB()
    {
        // A load already underway is not started again.
        if (IsBusy)
        {
            BreakLoop = true;
            return;
        }
        if (Loader)
        {
            Loader.SetActive(true);
        }
        // The cancel event is logged before the load starts.
        GameManager.Instance.GetLevelAnalyticsEvent("GameCanceled");
        StartCoroutine(LoadHUB());
    }

    System.Collections.IEnumerator LoadHUB()
    {
        // IsBusy is set before the first yield, so a second GotoHUB in the same frame already
        // finds it set.
        IsBusy = true;
        // A zero wait still resumes on a later frame, so the load starts after Loader has been
        // activated.
        yield return new WaitForSeconds(0.0f);
        if (GameManager.Instance)
        {
            GameManager.Instance.LoadLevel(1);
        }
    }
}
