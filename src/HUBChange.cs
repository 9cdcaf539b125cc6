/*
 * Runs a hub scene with three states, 0 to 2, each firing the morning, afternoon or night
 * animators. Swipes and taps step StateNow down or up, and each accepted step runs ChangeState.
 * ChangeState fires the sky, cloud and light triggers, swaps lamps and music boxes through
 * ChangeLamps, cross-fades the per-state music and broadcasts the state to the characters. Start
 * runs InitMe once, which restores the saved state instantly through FixedState, replays character
 * unlocks and checks whether earned stars now lift the next lock. Input is refused while paused,
 * while a voice line plays, and while TransitionOn is set.
 */
#region Namespaces

using UnityEngine;

using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#endregion Namespaces

public class HUBChange : MonoBehaviour
{
    #region Declarations
    public GameObject Morning;
    public GameObject Afternoon;
    public GameObject Night;
    public GameObject Clouds;
    public GameObject SunMoon;
    public GameObject SceneLight;
    public GameObject Characters;
    public GameObject StarsFall;
    public GameObject FlyingDandelines;
    public GameObject SwipeArea;
    public GameObject TapAreaRight;
    public GameObject TapAreaLeft;
    public GameObject TapRightArrow;
    public GameObject TapLeftArrow;

    /// <summary>
    /// ChangeLamps reads indices 0 to 3 here: index 3 replaces index 2 once the good night lock is
    /// lifted, so four entries are needed.
    /// </summary>
    public GameObject[] Lamps;

    /// <summary>
    /// Indices 0 to 2 follow the three states and index 3 mirrors index 2 in ActivateMusicBoxes;
    /// the first child of each of the first three holds a particle object that ChangeLamps toggles.
    /// </summary>
    public GameObject[] MusicBoxes;
    /// <summary>
    /// Index 0 is shown for lamps 0 and 1, index 1 for the night lamp.
    /// </summary>
    public GameObject[] Effects;
    public GameObject[] Overlays;
    /// <summary>
    /// One source per state, indexed by state number; _MusicLevels is read at the same index for
    /// the target volume before the global music volume is applied.
    /// </summary>
    public AudioSource[] _MusicSource;
    public float[] _MusicLevels;
    /// <summary>
    /// Volume change per second used by both fades; at 0.3 a rise from 0 to 0.6 takes about two
    /// seconds.
    /// </summary>
    public float AudioFadeSpeed = 0.3f;

    private Transform M_SunTransform, A_SunTransform, N_MoonTransform;
    /// <summary>
    /// While true, Update returns before reading any input; InitMe and FixedState raise and clear
    /// it, and ChangeState holds it for one second.
    /// </summary>
    private bool TransitionOn;
    /// <summary>
    /// CheckState keeps StateNow within 0..2. SwipeDirection is -1 for a step down, 1 for a step up
    /// and 0 until the first step; CheckState and ChangeLamps use it to tell which state was left.
    /// </summary>
    private int StateNow, SwipeDirection;

    private Animator _Animator_Morning, _Animator_Afternoon, _Animator_Night;
    private Animator _Animator_Clouds, _Animator_SunMoon, _Animator_Light;
    private Animator _Animator_Stars, _Animator_Dandeline;

    /// <summary>
    /// Set only through IsControls; while true, swipes and taps change nothing.
    /// </summary>
    private bool ControlsOn;
    private GameManager _GameManager;

    private InputController InputControl;
    public GameObject tutorialGO;

    private AudioMixer audioMixer;
    /// <summary>
    /// While true, ChangeLamps skips the music box fade-out and outline; ChangeLamps clears it at
    /// its end, so only its first call after Start or after the good night unlock skips them.
    /// </summary>
    private bool isJustSceneLoaded = true;
    private bool isTutPlaying;
    public Vector3 tutFromPos;
    public Vector3 tutToPos;
    public GameObject lampParticleEffect;
    public GameObject lampUnlockEffect;
    private bool isTransitionOn;
    public Transform NotAllowedImage;
    private float _notAllowedInActionTime;
    private float _showNotAllowedDurationTime = 1.0f;
    /// <summary>
    /// True while an unlock voice line plays, making IsInputBlocked turn input off.
    /// </summary>
    private bool _isPlayingSkyUnlockTutorial;

    //character unlock
    public SkinnedMeshRenderer[] IntroductionChars;
    /// <summary>
    /// Indices 0 to 3 belong to Grandpa, Joseph, Peter and Goat as mapped in GetCharOutlineByName;
    /// index 4 is the music box outline and index 5 is shown on the night lamp while the good night
    /// lock is set.
    /// </summary>
    public GameObject[] CharsOutline;
    public LevelFlowersController[] CharacterFlowersObjects;
    public GameObject UnlockEffect;
    public GameObject UnlockUIEffect;
    int _unlockCharPos;

    /// <summary>
    /// Name of the last character handled by UnlockCharacter; PlayThisCharacter moves its hint to
    /// this character's outline, and while it is "Heidi" the hint keeps its scene position because
    /// no outline is looked up.
    /// </summary>
    string _lastUnlockedChar = "Heidi";
    /// <summary>
    /// Seconds counted toward the next hint; PlayIntro sets it to 100 so the hint shows on the
    /// first unblocked morning frame after the intro.
    /// </summary>
    float _hintTimeStamp;
    public GameObject HintPlayThisCharEffect;

    private float duration = 1.0f;
    private float smoothness = 0.02f;
    private Color currentColor = Color.black;
    #endregion Declarations

    #region Properties
    /// <summary>
    /// Finds the object tagged InputController on first use and caches its component; later reads
    /// reuse the cache until Unity's null comparison reports it destroyed.
    /// </summary>
    public InputController _InputControl
    {
        get
        {
            if (InputControl == null)
            {
                InputControl = GameObject.FindWithTag("InputController").GetComponent<InputController>();
            }
            return InputControl;
        }
    }
    #endregion Properties

    #region Unity Methods

    /// <summary>
    /// Runs before Start: when the time trial is over and the game is not purchased, the scene
    /// leaves for level 21 at once; InitMe repeats the same check.
    /// </summary>
    void OnEnable()
    {
        if (GameManager.Instance.TimeTrialOver() && !GameManager.Instance.IsGamePurchased())
        {
            GameManager.Instance.LoadLevel(21);
            return;
        }
    }

    void Start()
    {
        isTransitionOn = false;
        audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();
        // The intro plays only until HeidiIntroPlayed is set, which PlayIntro does when the line
        // ends.
        if (!GameManager.Instance.HeidiIntroPlayed)
        {
            StartCoroutine(PlayIntro());
        }
        lampParticleEffect.SetActive(false);
        lampUnlockEffect.SetActive(false);
        // Hides every character except Heidi and the music box; CheckForCharacterUnlock, called
        // later from InitMe, re-shows the ones already earned, so this must come first.
        ShowAllCharacters(false);
        isJustSceneLoaded = true;

        InitMe();
        TapArrowHide();
    }


    /// <summary>
    /// Passes its argument straight to SetActive for each direct child of Characters other than
    /// Heidi and MusicBox, so false hides them; their flower objects are switched off either way. A
    /// child whose name is not one of the four mapped characters gets a warning from
    /// GetCharFlowersByName and no flowers change.
    /// </summary>
    private void ShowAllCharacters(bool hide)
    {
        IEnumerable<Transform> characterTransforms = from Transform child in Characters.transform
                                                     where child.name != "Heidi" && child.name != "MusicBox"
                                                     select child;
        foreach (Transform item in characterTransforms)
        {
            item.gameObject.SetActive(hide);
            LevelFlowersController flowersController = GetCharFlowersByName(item.name);
            if (flowersController)
            {
                flowersController.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Lowers music to 35% while the intro voice plays and waits for the duration PlaySfx2 returns;
    /// multiplying by 1/0.35, about 2.857, afterwards brings the volume back. IntroPlaying stays
    /// true for the whole wait, so IsInputBlocked keeps input off until it ends.
    /// </summary>
    IEnumerator PlayIntro()
    {
        GameManager.Instance.IntroPlaying = true;
        float volumeMultiplier = 0.35f;
        float restoreVolumeMultiplier = 1 / volumeMultiplier;

        audioMixer.MusicVolume *= volumeMultiplier;
        // Must be a wait for seconds on the number of seconds of the longest line

        yield return new WaitForSeconds(audioMixer.PlaySfx2(0));

        _hintTimeStamp = 100f;

        audioMixer.MusicVolume *= restoreVolumeMultiplier;
        audioMixer.FadeMusicIn(0.1f);
        GameManager.Instance.HeidiIntroPlayed = true;
        GameManager.Instance.IntroPlaying = false;
    }

    /// <summary>
    /// Waits 0.5 s, then parents the world particle to the character's introduction model and the
    /// UI particle to its outline, playing them at half and double speed. After another 0.5 s it
    /// shows the character and its flowers, syncs it to the current state and hides its outline. It
    /// then waits frame by frame until the world particle stops before hiding both effects. Every
    /// shown caller passes one of the four mapped names, which these lookups need.
    /// </summary>
    IEnumerator CharachterIntroduction(GameObject charToUnlock)
    {
        yield return new WaitForSeconds(0.5f);
        UnlockEffect.transform.parent = GetCharacterByName(charToUnlock.name).transform;
        UnlockEffect.transform.localPosition = Vector3.zero;
        UnlockEffect.GetComponent<ParticleSystem>().playbackSpeed = 0.5f;

        UnlockUIEffect.transform.parent = GetCharOutlineByName(charToUnlock.name).transform;
        UnlockUIEffect.transform.localPosition = Vector3.zero;
        UnlockUIEffect.GetComponent<ParticleSystem>().playbackSpeed = 2f;

        UnlockEffect.SetActive(true);
        UnlockUIEffect.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        charToUnlock.SetActive(true);
        LevelFlowersController flowersController = GetCharFlowersByName(charToUnlock.name);
        if (flowersController)
        {
            flowersController.gameObject.SetActive(true);
        }

        // UpdateInstantState lets the newly shown character jump to the current state without a
        // transition.
        charToUnlock.BroadcastMessage("UpdateInstantState", StateNow, SendMessageOptions.DontRequireReceiver);

        DisableOutlineIfUnlocked(charToUnlock.name);

        while (UnlockEffect.GetComponent<ParticleSystem>().isPlaying)
        {
            yield return 0;
        }

        UnlockEffect.SetActive(false);
        UnlockUIEffect.SetActive(false);
    }
    

    /// <summary>
    /// Shows the hint effect every 5 seconds, in state 0 only. At 60 fps deltaTime is about 0.0167,
    /// so the timer passes 5 after roughly 300 frames; the effect is then placed and shown and the
    /// timer restarts at 0. Once Peter is the last unlocked character and has at least one morning
    /// star, the hint is no longer triggered.
    /// </summary>
    void PlayThisCharacter()
    {
        //Only display in Morning
        if (StateNow > 0)
            return;

        if (_lastUnlockedChar == "Peter")
        {
            if (GameManager.Instance.Peter[0] >= 1)//Morning Score is greater or equal to 1 star
                return;
        }
        
        _hintTimeStamp += Time.deltaTime;
        if (_hintTimeStamp > 5f)
        {
            if (_lastUnlockedChar != "Heidi")
                HintPlayThisCharEffect.transform.position = GetCharOutlineByName(_lastUnlockedChar).transform.position;
            HintPlayThisCharEffect.SetActive(true);
            
            _hintTimeStamp = 0f;
        }
    }

    /// <summary>
    /// Syncs the pause flag to the input controller every frame, even during transitions, then
    /// reads swipes and taps only when no transition runs and input is not blocked.
    /// </summary>
    void Update()
    {
        _InputControl.IsGamePaused = GameManager.Instance.GameIsPaused;
        if (TransitionOn)
            return;

        if (IsInputBlocked())
        {
            return;
        }
        // Turns input back on after IsInputBlocked had switched it off for an intro or voice line.
        if (!_InputControl.IsInputAllowed)
        {
            _InputControl.IsInputAllowed = true;
        }
        float delta = Mathf.Abs(_InputControl.SwipeDelta.x);

        // A right swipe or a right-area tap steps back, and a left swipe or a left-area tap steps
        // forward, matching the arrows TapArrowHide shows; CheckState decides whether the step
        // stands.
        if (_InputControl.IsSwipedRight(SwipeArea) && !_InputControl.Tapped)
        {
            if (delta > 0 && !ControlsOn && !isTransitionOn)
            {
                isTransitionOn = true;
                StateNow--;
                SwipeDirection = -1;
                CheckState();
                TapArrowHide();
                isTransitionOn = false;
            }
        }
        if (_InputControl.IsSwipedLeft(SwipeArea) && !_InputControl.Tapped)
        {
            if (delta > 0 && !ControlsOn && !isTransitionOn)
            {
                isTransitionOn = true;
                StateNow++;
                SwipeDirection = 1;
                CheckState();
                TapArrowHide();
                isTransitionOn = false;
            }
        }
        if (_InputControl.OnTapped(TapAreaRight))
        {
            if (!isTransitionOn)
            {
                if (!ControlsOn)
                {
                    isTransitionOn = true;
                    StateNow--;
                    SwipeDirection = -1;
                    CheckState();
                    TapArrowHide();
                    isTransitionOn = false;
                }
            }
        }
        if (_InputControl.OnTapped(TapAreaLeft))
        {
            if (!isTransitionOn)
            {
                if (!ControlsOn)
                {
                    isTransitionOn = true;
                    StateNow++;
                    SwipeDirection = 1;
                    CheckState();
                    TapArrowHide();
                    isTransitionOn = false;
                }
            }
        }
        PlayThisCharacter();
    }

    /// <summary>
    /// Shows only arrows toward an open state: the left arrow at 0, the right arrow at 2, and both
    /// at 1 unless the evening lock hides the left one. While the afternoon lock is set, no arrow
    /// is shown.
    /// </summary>
    void TapArrowHide()
    {
        TapRightArrow.SetActive(false);
        TapLeftArrow.SetActive(false);

        if (StateNow == 0)
        {
            TapLeftArrow.SetActive(true);
        }
        else if (StateNow == 2)
        {
            TapRightArrow.SetActive(true);
        }
        else if (StateNow == 1)
        {
            TapRightArrow.SetActive(true);
            TapLeftArrow.SetActive(true);
            if (GameManager.Instance.isEveningLocked)
            {
                TapLeftArrow.SetActive(false);
            }
        }

        if (GameManager.Instance.isAfternoonLocked)
        {
            TapRightArrow.SetActive(false);
            TapLeftArrow.SetActive(false);
        }
    }
    #endregion Unity methods

    #region PublicMethods
    /// <summary>
    /// A pause refuses input without touching IsInputAllowed; during the intro or an unlock voice
    /// line the controller is also switched off, and Update switches it back on once neither is
    /// playing.
    /// </summary>
    bool IsInputBlocked()
    {
        if (GameManager.Instance.GameIsPaused)
        {
            return true;
        }
        if (GameManager.Instance.IntroPlaying || _isPlayingSkyUnlockTutorial)
        {
            if (_InputControl.IsInputAllowed)
            {
                _InputControl.IsInputAllowed = false;
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Order matters: the saved state is read before the music starts and before FixedState lays
    /// out the scene, and CheckForLocks runs before the arrows so they reflect any lock it has just
    /// lifted.
    /// </summary>
    void InitMe()
    {
        if (GameManager.Instance.TimeTrialOver() && !GameManager.Instance.IsGamePurchased())
        {
            GameManager.Instance.LoadLevel(21);
            return;
        }
        isTutPlaying = false;
        // Raised so Update ignores input until FixedState, further down, clears it.
        TransitionOn = true;
        _Animator_Morning = Morning.GetComponent<Animator>();
        _Animator_Afternoon = Afternoon.GetComponent<Animator>();
        _Animator_Night = Night.GetComponent<Animator>();
        _Animator_Clouds = Clouds.GetComponent<Animator>();
        _Animator_SunMoon = SunMoon.GetComponent<Animator>();
        _Animator_Light = SceneLight.GetComponent<Animator>();
        _Animator_Stars = StarsFall.GetComponent<Animator>();
        _Animator_Dandeline = FlyingDandelines.GetComponent<Animator>();
        if (GameManager.Instance)
        {
            // Only the source whose index equals the saved state is started and faded in; all
            // others stay at volume 0.
            StateNow = GameManager.Instance.LastState;
            if (_MusicSource.Length > 0)
            {
                for (int i = 0; i < _MusicSource.Length; i++)
                {
                    _MusicSource[i].volume = 0.0f;
                    if (i == StateNow)
                    {
                        _MusicSource[i].Play();
                        StartCoroutine(FadeInMusic(_MusicSource[i], _MusicLevels[i]));
                    }
                }
            }
        }
        // In state 0 characters unlock along a chain; in any other state all four appear at once.
        CheckForCharacterUnlock(GameManager.Instance.LastState);
        ActivateMusicBoxes();
        FixedState();
        GameManager.Instance.GameIsPaused = false;
        CheckForLocks();
        TapRightArrow.SetActive(false);
        TapLeftArrow.SetActive(false);
        // Same arrow rules as TapArrowHide, applied after CheckForLocks may have changed the lock
        // flags.
        if (StateNow == 0)
        {
            TapLeftArrow.SetActive(true);
        }
        else if (StateNow == 2)
        {
            TapRightArrow.SetActive(true);
        }
        else if (StateNow == 1)
        {
            TapRightArrow.SetActive(true);
            TapLeftArrow.SetActive(true);
        }
        if (GameManager.Instance.isAfternoonLocked)
        {
            TapRightArrow.SetActive(false);
            TapLeftArrow.SetActive(false);
        }

        if (GameManager.Instance.isEveningLocked && StateNow == 1)
        {
            TapLeftArrow.SetActive(false);
        }
    }
    #endregion

    #region PrivateMethods

    /// <summary>
    /// In state 0 unlocks form a chain: one or more morning stars for Heidi reveal the Goat, the
    /// Goat's reveal Joseph, Joseph's reveal Grandpa, and Grandpa's reveal Peter. The saved unlock
    /// flag is passed as withoutAnimation, so a known character appears instantly and a new one
    /// plays CharachterIntroduction. Example: Heidi at 2 stars and the Goat at 0 shows the Goat,
    /// animated on the first visit, while Joseph stays hidden.
    /// </summary>
    void CheckForCharacterUnlock(int stage)
    {
        if (stage == 0)
        {
            if (GameManager.Instance.Heidi[stage] >= 1)
            {
                UnlockCharacter("Goat", GameManager.Instance.IsGoatUnlocked);
            }

            if (GameManager.Instance.Goat[stage] >= 1)
            {
                UnlockCharacter("Joseph", GameManager.Instance.IsJosephUnlocked);
            }

            if (GameManager.Instance.Joseph[stage] >= 1)
            {
                UnlockCharacter("Grandpa", GameManager.Instance.IsGrandpaUnlocked);
            }

            if (GameManager.Instance.GrandPa[stage] >= 1)
            {
                UnlockCharacter("Peter", GameManager.Instance.IsPeterUnlocked);
            }
        }
        else
        {
            UnlockCharacter("Goat", true);
            UnlockCharacter("Joseph", true);
            UnlockCharacter("Grandpa", true);
            UnlockCharacter("Peter", true);
        }
    }

    /// <summary>
    /// Looks among the direct children of Characters for ones named nameToUnlock; each match is
    /// handled, and no match does nothing. The animated path saves the unlock first, so the next
    /// load shows the character without animation.
    /// </summary>
    void UnlockCharacter(string nameToUnlock, bool withoutAnimation = false)
    {
        IEnumerable<Transform> characterTransforms = from Transform child in Characters.transform
                                                     where child.name == nameToUnlock
                                                     select child;
        foreach (Transform item in characterTransforms)
        {
            if (withoutAnimation)
            {
                item.gameObject.SetActive(true);
                _lastUnlockedChar = nameToUnlock;
                LevelFlowersController flowersController = GetCharFlowersByName(item.name);
                if (flowersController)
                {
                    flowersController.gameObject.SetActive(true);
                }
                DisableOutlineIfUnlocked(nameToUnlock);
            }
            else
            {
                SetCharacterUnlockState(nameToUnlock);
                StartCoroutine(CharachterIntroduction(item.gameObject));
                _lastUnlockedChar = nameToUnlock;
            }
        }
    }
    /// <summary>
    /// Maps the four unlockable names to their models in IntroductionChars, indices 1 to 4; any
    /// other name gives null.
    /// </summary>
    GameObject GetCharacterByName(string charName)
    {
        switch (charName)
        {
            case "Goat":
                return IntroductionChars[4].gameObject;
            case "Joseph":
                return IntroductionChars[2].gameObject;
            case "Grandpa":
                return IntroductionChars[1].gameObject;
            case "Peter":
                return IntroductionChars[3].gameObject;
            default:
                return null;
        }
    }
    /// <summary>
    /// Only the four mapped names have an outline to hide.
    /// </summary>
    void DisableOutlineIfUnlocked(string charName)
    {
        GetCharOutlineByName(charName).SetActive(false);
    }

    /// <summary>
    /// Outline order differs from IntroductionChars: Grandpa 0, Joseph 1, Peter 2, Goat 3; any
    /// other name logs a warning and returns null.
    /// </summary>
    GameObject GetCharOutlineByName(string charName)
    {
        switch (charName)
        {
            case "Goat":
                return CharsOutline[3];
            case "Joseph":
                return CharsOutline[1];
            case "Grandpa":
                return CharsOutline[0];
            case "Peter":
                return CharsOutline[2];
            default:
                Debug.LogWarning("No char found with the name " + charName);
                return null;
        }
    }
    /// <summary>
    /// Flower objects use the same index order as the outlines.
    /// </summary>
    LevelFlowersController GetCharFlowersByName(string charName)
    {
        switch (charName)
        {
            case "Goat":
                return CharacterFlowersObjects[3];
            case "Joseph":
                return CharacterFlowersObjects[1];
            case "Grandpa":
                return CharacterFlowersObjects[0];
            case "Peter":
                return CharacterFlowersObjects[2];
            default:
                Debug.LogWarning("No char found with the name " + charName);
                return null;
        }
    }

    /// <summary>
    /// Sets the saved unlock flag for a mapped name and saves; an unknown name changes no flag but
    /// still saves.
    /// </summary>
    void SetCharacterUnlockState(string charName)
    {
        switch (charName)
        {
            case "Goat":
                GameManager.Instance.IsGoatUnlocked = true;
                break;
            case "Joseph":
                GameManager.Instance.IsJosephUnlocked = true;
                break;
            case "Grandpa":
                GameManager.Instance.IsGrandpaUnlocked = true;
                break;
            case "Peter":
                GameManager.Instance.IsPeterUnlocked = true;
                break;
            default:
                break;
        }
        GameManager.Instance.SaveData();
    }

    /// <summary>
    /// Only the first lock still set is examined per call, so locks lift in order. Afternoon needs
    /// all five characters at one or more stars at index 0, evening the same at index 1, and good
    /// night at index 2. Example: four characters at one morning star and Joseph at zero leave the
    /// afternoon lock set and nothing further is checked.
    /// </summary>
    void CheckForLocks()
    {
        if (GameManager.Instance.isAfternoonLocked)
        {
            if (GameManager.Instance.Heidi[0] < 1 || GameManager.Instance.Goat[0] < 1 || GameManager.Instance.Peter[0] < 1 || GameManager.Instance.Joseph[0] < 1 || GameManager.Instance.GrandPa[0] < 1)
                return;

            GameManager.Instance.isAfternoonLocked = false;
            GameManager.Instance.SaveData();
            PlayHubTutorial(4);
        }
        else if (GameManager.Instance.isEveningLocked)
        {
            if (GameManager.Instance.Heidi[1] < 1 || GameManager.Instance.Goat[1] < 1 || GameManager.Instance.Peter[1] < 1 || GameManager.Instance.Joseph[1] < 1 || GameManager.Instance.GrandPa[1] < 1)
                return;

            GameManager.Instance.isEveningLocked = false;


            GameManager.Instance.SaveData();
            PlayHubTutorial(5);
        }
        else if (GameManager.Instance.isGoodnightLocked)
        {
            if (GameManager.Instance.Heidi[2] < 1 || GameManager.Instance.Goat[2] < 1 || GameManager.Instance.Peter[2] < 1 || GameManager.Instance.Joseph[2] < 1 || GameManager.Instance.GrandPa[2] < 1)
                return;

            GameManager.Instance.isGoodnightLocked = false;

            GameManager.Instance.SaveData();
            // Raised again because FixedState's ChangeLamps has already cleared it, so this redraw
            // also skips the music box fade-out.
            isJustSceneLoaded = true;
            ChangeLamps(true);
            StartCoroutine(PlayGoodNightGameUnlockVO(20));
        }
    }

    /// <summary>
    /// The final state depends only on GoodNightGameOnceComplete: hidden once the good night game
    /// has been completed, shown before that.
    /// </summary>
    void ShowMusicBoxOutline(bool show)
    {
        CharsOutline[4].SetActive(show);
        if (GameManager.Instance.GoodNightGameOnceComplete)
            CharsOutline[4].SetActive(false);
        else
            CharsOutline[4].SetActive(true);
    }
    void ActivateMusicBoxes()
    {
        // Boxes 0..2 are shown only after the good night game has been completed once. Box 3
        // copies box 2. Until then the good night voice line plays once.
        if (!GameManager.Instance.isGoodnightLocked && !GameManager.Instance.GoodNightGameOnceComplete)
        {
            audioMixer.PlaySfx2Overlap(11);
            GameManager.Instance.GoodNightFirstTime = true;
        }
        for (int i = 0; i < 3; i++)
        {
            MusicBoxes[i].SetActive(false);
            if (!GameManager.Instance.isGoodnightLocked)
            {
                if (GameManager.Instance.GoodNightGameOnceComplete)
                {
                    MusicBoxes[i].SetActive(true);
                }
            }
            else
            {
                MusicBoxes[i].SetActive(false);
            }
        }
        // activeInHierarchy also reads the parents, so box 3 stays hidden when box 2 is hidden
        // through an inactive parent.
        MusicBoxes[3].SetActive(MusicBoxes[2].activeInHierarchy);
    }
    /// <summary>
    /// Waits for the returned length of the voice line, then clears both level-3 completion flags.
    /// </summary>
    IEnumerator PlayMusicBoxVO(int sfxIndex)
    {
        yield return new WaitForSeconds(audioMixer.PlaySfx2Overlap(sfxIndex));
        GameManager.Instance.CharacterCompletedLevel3FirstTime = false;
        GameManager.Instance.CharacterAlreadyCompletedLevel3 = false;
    }
    /// <summary>
    /// Blocks input while sound 10 plays with the unlock effect shown, then stops emission on it
    /// and its first child, so particles already out finish on their own, and shows the steady lamp
    /// effect.
    /// </summary>
    IEnumerator PlayGoodNightGameUnlockVO(int sfxIndex)
    {
        _isPlayingSkyUnlockTutorial = true;
        lampUnlockEffect.SetActive(true);
        yield return new WaitForSeconds(audioMixer.PlaySfx2Overlap(10));
        lampUnlockEffect.GetComponent<ParticleSystem>().enableEmission = false;
        lampUnlockEffect.transform.GetChild(0).GetComponent<ParticleSystem>().enableEmission = false;
        lampParticleEffect.SetActive(true);
        _isPlayingSkyUnlockTutorial = false;
    }

    /// <summary>
    /// Random.Range with ints excludes the top, so a star falls every 12, 13 or 14 seconds until
    /// ChangeLamps stops the coroutine by name.
    /// </summary>
    IEnumerator FallingStars()
    {
        while (true)
        {
            int Value = Random.Range(12, 15);
            yield return new WaitForSeconds(Value);
            RandomStar();
        }
    }

    /// <summary>
    /// Every 20 to 24 whole seconds fires one random dandelion or leaf animation; FixedState stops
    /// and starts it by name.
    /// </summary>
    IEnumerator FlyingItems()
    {
        while (true)
        {
            int Value = Random.Range(20, 25);
            yield return new WaitForSeconds(Value);
            RandomFlyingItems();
        }
    }

    /// <summary>
    /// The string form of StartCoroutine carries a single argument, here the voice line index.
    /// </summary>
    void PlayHubTutorial(int sfxIndex)
    {
        StartCoroutine("PlaySkyUnlockSwipeSfx", sfxIndex);
    }

    /// <summary>
    /// Plays the voice line with input blocked, then sound 7 and a looping swipe hint: tutorialGO
    /// moves 0.1 units toward tutToPos each step, pauses 0.5 s on arrival and jumps back to
    /// tutFromPos. Each step waits at least a frame, so a 3-unit path takes 30 steps. The loop ends
    /// once isTutPlaying is cleared, which CheckState does on any in-range step.
    /// </summary>
    IEnumerator PlaySkyUnlockSwipeSfx(int sfxIndex)
    {
        _isPlayingSkyUnlockTutorial = true;
        yield return new WaitForSeconds(audioMixer.PlaySfx2Overlap(sfxIndex));
        audioMixer.PlaySfx2Overlap(7);
        tutorialGO.SetActive(true);
        isTutPlaying = true;
        tutorialGO.transform.position = tutFromPos;
        _isPlayingSkyUnlockTutorial = false;

        while (isTutPlaying)
        {
            // MoveTowards returns the target exactly once within 0.1 units, so the equality test
            // below is met on arrival.
            tutorialGO.transform.position = Vector3.MoveTowards(tutorialGO.transform.position, tutToPos, 0.1f);
            if (tutorialGO.transform.position == tutToPos)
            {
                yield return new WaitForSeconds(0.5f);
                tutorialGO.transform.position = tutFromPos;
            }
            else
            {
                yield return new WaitForSeconds(0.01f);
            }

            if (!isTutPlaying)
            {
                if (!_InputControl.IsInputAllowed)
                {
                    _InputControl.IsInputAllowed = true;
                }
                break;
            }
        }
    }
    /// <summary>
    /// Random.Range(0, 3) gives 0, 1 or 2, so FallStar1 fires two times in three and FallStar2 one
    /// time in three.
    /// </summary>
    void RandomStar()
    {
        int Random_Star = Random.Range(0, 3);
        if (Random_Star < 2 && _Animator_Stars)
        {
            _Animator_Stars.SetTrigger("FallStar1");
        }
        else
        {
            _Animator_Stars.SetTrigger("FallStar2");
        }
    }
    void RandomFlyingItems()
    {
        // Random.Range with integers excludes the upper bound, so 0..5 covers all six triggers.
        int _Dandeline = Random.Range(0, 6);
        if (_Dandeline == 0)
        {
            _Animator_Dandeline.SetTrigger("DandelineLeft1");
        }
        else if (_Dandeline == 1)
        {
            _Animator_Dandeline.SetTrigger("DandelineLeft2");
        }
        else if (_Dandeline == 2)
        {
            _Animator_Dandeline.SetTrigger("DandelineRight1");
        }
        else if (_Dandeline == 3)
        {
            _Animator_Dandeline.SetTrigger("DandelineRight2");
        }
        else if (_Dandeline == 4)
        {
            _Animator_Dandeline.SetTrigger("LeftLeaf");
        }
        else
        {
            _Animator_Dandeline.SetTrigger("RightLeafs");
        }
    }

    /// <summary>
    /// Keeps Update from reading input until ChangeState or FixedState clears TransitionOn.
    /// </summary>
    void Transitioning()
    {
        TransitionOn = true;
    }

    /// <summary>
    /// While ControlsOn is true, Update ignores swipes and taps.
    /// </summary>
    void IsControls(bool Value)
    {
        ControlsOn = Value;
    }

    /// <summary>
    /// Scales Level by the global music volume and rises at AudioFadeSpeed per second, then sets it
    /// exactly to drop any overshoot. Example: Level 0.8, music volume 0.5 and speed 0.3 give a
    /// target of 0.4, reached after about 1.33 s.
    /// </summary>
    private IEnumerator FadeInMusic(AudioSource _Audio, float Level)
    {
        Level *= GameManager.Instance.MusicVolume;
        _Audio.volume = 0.0f;
        _Audio.Play();
        while (_Audio.volume < Level)
        {
            _Audio.volume += AudioFadeSpeed * Time.deltaTime;
            yield return 0;
        }
        _Audio.volume = Level;
    }

    /// <summary>
    /// Lowers from the current volume at AudioFadeSpeed per second and stops the source at zero; a
    /// source already at zero is stopped within the same call.
    /// </summary>
    private IEnumerator FadeOutMusic(AudioSource _Audio)
    {
        _Audio.Play();
        while (_Audio.volume > 0f)
        {
            _Audio.volume -= AudioFadeSpeed * Time.deltaTime;
            yield return 0;
        }
        _Audio.volume = 0.0f;
        _Audio.Stop();
    }

    /// <summary>
    /// Reapplies level times global music volume to each playing source and silences the rest.
    /// </summary>
    private void UpdateHUBVolumes()
    {
        for (int i = 0; i < _MusicSource.Length; i++)
        {
            if (_MusicSource[i].isPlaying)
            {
                _MusicSource[i].volume = _MusicLevels[i] * GameManager.Instance.MusicVolume;
            }
            else
            {
                _MusicSource[i].volume = 0.0f;
            }
        }
    }

    /// <summary>
    /// All volumes are zeroed first, so the fade-out coroutine finds zero at once and stops the
    /// outgoing source in this call, and only the incoming one ramps up. When In and Out are the
    /// same index, the stop comes first and the fade-in then restarts that source.
    /// </summary>
    void FadeInOut(int In, int Out)
    {
        StopCoroutine(FadeOutMusic(_MusicSource[Out]));
        StopCoroutine(FadeInMusic(_MusicSource[In], _MusicLevels[In]));

        for (int i = 0; i < _MusicSource.Length; i++)
        {
            _MusicSource[i].volume = 0.0f;
        }
        StartCoroutine(FadeOutMusic(_MusicSource[Out]));
        StartCoroutine(FadeInMusic(_MusicSource[In], _MusicLevels[In]));
    }

    /// <summary>
    /// A step below 0 or above 2 is undone and nothing else happens. Inside that range, a step into
    /// a locked state is reverted using SwipeDirection. Example: at 0 with the afternoon lock set,
    /// a forward step makes StateNow 1, canEnableUI stays false, and direction 1 returns it to 0.
    /// The tutorial is hidden before the lock test, so even a refused step ends it.
    /// </summary>
    void CheckState()
    {
        bool canEnableUI = false;
        if (StateNow < 0)
        {
            StateNow = 0;
            return;
        }
        if (StateNow > 2)
        {
            StateNow = 2;
            return;
        }

        isTutPlaying = false;
        tutorialGO.SetActive(false);

        if (StateNow == 0)
        {
            canEnableUI = true;
        }
        if (GameManager.Instance)
        {
            if (StateNow == 1 && !GameManager.Instance.isAfternoonLocked)
            {
                canEnableUI = true;
            }
            if (StateNow == 2 && !GameManager.Instance.isEveningLocked)
            {
                canEnableUI = true;
            }
        }
        else
        {
            if (StateNow == 1)
            {
                canEnableUI = true;
            }
            if (StateNow == 2)
            {
                canEnableUI = true;
            }
        }

        if (canEnableUI)
        {
            StartCoroutine(ChangeState());
        }
        else
        {
            if (SwipeDirection == -1)
            {
                StateNow = StateNow + 1;
            }
            else
            {
                StateNow = StateNow - 1;
            }
        }
    }

    /// <summary>
    /// Hides the particle child of the three state music boxes; ChangeLamps re-enables the current
    /// one when its condition holds.
    /// </summary>
    void DisableMusicBoxParticle()
    {
        for (int i = 0; i < 3; i++)
        {
            MusicBoxes[i].transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// iNextLamp is the lamp of the state just left, found by undoing the step. After a step up to
    /// 2 (direction 1) it is 1, and after a step down to 1 (direction -1) it is 2. Index 2 becomes
    /// 3 once the good night lock is lifted, and the music index clamps that back to 2.
    /// </summary>
    void ChangeLamps(bool willAnimate)
    {
        DisableMusicBoxParticle();

        int iNextLamp = StateNow;
        if (SwipeDirection == -1)
        {
            iNextLamp = Mathf.Min(iNextLamp + 1, 2);
        }
        else
        {
            iNextLamp = Mathf.Max(iNextLamp - 1, 0);
        }

        int iCurrentLamp = StateNow;
        if (GameManager.Instance)
        {
            if (iCurrentLamp == 2 && !GameManager.Instance.isGoodnightLocked)
            {
                iCurrentLamp = 3;
            }
            if (iNextLamp == 2 && !GameManager.Instance.isGoodnightLocked)
            {
                iNextLamp = 3;
            }
        }
        else
        {
            if (iCurrentLamp == 2)
            {
                iCurrentLamp = 3;
            }
            if (iNextLamp == 2)
            {
                iNextLamp = 3;
            }
        }

        int iBackgroundMusic = iNextLamp;
        if (iBackgroundMusic < 0)
            iBackgroundMusic = 0;
        if (iBackgroundMusic > 2)
            iBackgroundMusic = 2;

        // Fades in the current state's music and fades out the music of the state just left.
        FadeInOut(StateNow, iBackgroundMusic);

        // Every call shown passes true, so the else branch below is not reached from this code.
        if (willAnimate)
        {
            if (iNextLamp != iCurrentLamp)
            {
                // The lamp of the state just left fades out, and its music box too unless this is
                // the first redraw after loading.
                Lamps[iNextLamp].GetComponent<Animator>().SetTrigger("fadeOut");
                
                if (!isJustSceneLoaded)
                {
                    // Mathf.Min maps lamp index 3 back to music box 2.
                    MusicBoxes[Mathf.Min(iNextLamp, 2)].GetComponent<Animator>().SetTrigger("fadeOut");
                    ShowMusicBoxOutline(true);
                }

            }
            Lamps[iCurrentLamp].GetComponent<Animator>().SetTrigger("fadeIn");

            // if any level has 3 stars or the good night game was completed
            if (GameManager.Instance.Heidi[StateNow] >= 3 || GameManager.Instance.GrandPa[StateNow] >= 3 || GameManager.Instance.Peter[StateNow] >= 3
                || GameManager.Instance.Joseph[StateNow] >= 3 || GameManager.Instance.Goat[StateNow] >= 3 || GameManager.Instance.GoodNightGameOnceComplete)
            {
                // The current state's box fades in with its particle child, and the music box
                // outline is hidden.
                MusicBoxes[StateNow].GetComponent<Animator>().SetTrigger("fadeIn");
                MusicBoxes[StateNow].transform.GetChild(0).gameObject.SetActive(true);
                ShowMusicBoxOutline(false);
            }
        }
        else
        {
            Lamps[iCurrentLamp].GetComponent<Animator>().SetTrigger("On");
            MusicBoxes[iCurrentLamp].GetComponent<Animator>().SetTrigger("On");
            ShowMusicBoxOutline(false);
            CharsOutline[5].SetActive(false);
        }



        StopCoroutine("FallingStars");
        // Lamps 0 and 1 use the day effect and disable the star animator.
        if (iCurrentLamp == 0 || iCurrentLamp == 1)
        {
            lampParticleEffect.SetActive(false);
            Effects[0].SetActive(true);
            Effects[1].SetActive(false);
            _Animator_Stars.GetComponent<Animator>().enabled = false;
            CharsOutline[5].SetActive(false);
        }
        else
        {
            // On the night lamp the steady lamp effect shows only after the good night lock is
            // lifted; until then outline 5 is shown instead.
            if (!GameManager.Instance.isGoodnightLocked)
            {
                lampParticleEffect.SetActive(true);
                CharsOutline[5].SetActive(false);
            }
            else
            {
                CharsOutline[5].SetActive(true);
            }

            Effects[0].SetActive(false);
            Effects[1].SetActive(true);
            _Animator_Stars.GetComponent<Animator>().enabled = true;
            // Night's lamp starts one FallingStars loop; the one before was stopped above, so the
            // stars fall only at night.
            StartCoroutine("FallingStars");
        }
        isJustSceneLoaded = false;
    }

    /// <summary>
    /// Fires animator triggers for the state just reached. The branches for state 0 and state 2 set
    /// the same triggers for either direction, while state 1 picks its from-0 or from-2 triggers by
    /// SwipeDirection. TransitionOn is raised before the first yield, so input is blocked in the
    /// same frame, and it stays set for one second after the lamps change and LastState is saved.
    /// </summary>
    IEnumerator ChangeState()
    {
        TransitionOn = true;

        if (StateNow == 0)
        {
            if (SwipeDirection == -1)
            {
                _Animator_Night.SetTrigger("Out");
                _Animator_Afternoon.SetTrigger("FadeOut");
                _Animator_Morning.SetTrigger("FadeIn");
                _Animator_Clouds.SetTrigger("A2M");
                _Animator_SunMoon.SetTrigger("A2M");
                _Animator_Light.SetTrigger("A2M");
            }
            else if (SwipeDirection == 1)
            {
                _Animator_Night.SetTrigger("Out");
                _Animator_Afternoon.SetTrigger("FadeOut");
                _Animator_Morning.SetTrigger("FadeIn");
                _Animator_Clouds.SetTrigger("A2M");
                _Animator_SunMoon.SetTrigger("A2M");
                _Animator_Light.SetTrigger("A2M");
            }
        }

        if (StateNow == 1)
        {
            if (SwipeDirection == 1)
            {
                _Animator_Clouds.SetTrigger("M2A");
                _Animator_Light.SetTrigger("M2A");
                _Animator_SunMoon.SetTrigger("M2A");
                _Animator_Night.SetTrigger("Out");
                _Animator_Morning.SetTrigger("FadeOut");
                _Animator_Afternoon.SetTrigger("FadeIn");
            }
            else
            {
                _Animator_Clouds.SetTrigger("N2A");
                _Animator_SunMoon.SetTrigger("N2A");
                _Animator_Light.SetTrigger("N2A");
                _Animator_Morning.SetTrigger("Out");
                _Animator_Night.SetTrigger("FadeOut");
                _Animator_Afternoon.SetTrigger("FadeIn");
            }
        }

        if (StateNow == 2)
        {
            if (SwipeDirection == 1)
            {
                _Animator_Clouds.SetTrigger("A2N");
                _Animator_SunMoon.SetTrigger("A2N");
                _Animator_Light.SetTrigger("A2N");
                _Animator_Morning.SetTrigger("Out");
                _Animator_Afternoon.SetTrigger("FadeOut");
                _Animator_Night.SetTrigger("FadeIn");
            }
            else if (SwipeDirection == -1)
            {
                _Animator_Clouds.SetTrigger("A2N");
                _Animator_SunMoon.SetTrigger("A2N");
                _Animator_Light.SetTrigger("A2N");
                _Animator_Morning.SetTrigger("Out");
                _Animator_Afternoon.SetTrigger("FadeOut");
                _Animator_Night.SetTrigger("FadeIn");
            }
        }
        ChangeLamps(true);
        Characters.BroadcastMessage("UpdateState", StateNow, SendMessageOptions.DontRequireReceiver);
        if (GameManager.Instance)
        {
            // InitMe reads this value on the next load to restore the scene.
            GameManager.Instance.LastState = StateNow;
        }
        yield return new WaitForSeconds(1f);

        TransitionOn = false;
    }

    /// <summary>
    /// Lays out StateNow without transitions: characters get UpdateInstantState, the sky animators
    /// get per-state triggers, and the dandelion animator and FlyingItems run only in states 0 and
    /// 1. TransitionOn is raised and cleared within this call.
    /// </summary>
    void FixedState()
    {
        TransitionOn = true;

        Characters.BroadcastMessage("UpdateInstantState", StateNow, SendMessageOptions.DontRequireReceiver);
        StopCoroutine("FlyingItems");
        if (StateNow == 0)
        {
            _Animator_Clouds.SetTrigger("2A");
            _Animator_SunMoon.SetTrigger("Morning");
            _Animator_Light.SetTrigger("Morning");

            _Animator_Morning.SetTrigger("In");
            _Animator_Afternoon.SetTrigger("Out");
            _Animator_Night.SetTrigger("Out");

            _Animator_Dandeline.enabled = true;
            // FlyingItems is started by name so it can be stopped by name: ChangeState stops it
            // first, so night has none and each visit runs one.
            StartCoroutine("FlyingItems");
        }
        if (StateNow == 1)
        {
            _Animator_Clouds.SetTrigger("A");
            _Animator_Light.SetTrigger("Afternoon");
            _Animator_SunMoon.SetTrigger("Afternoon");

            _Animator_Morning.SetTrigger("Out");
            _Animator_Afternoon.SetTrigger("In");
            _Animator_Night.SetTrigger("Out");

            _Animator_Dandeline.enabled = true;
            StartCoroutine("FlyingItems");
        }
        if (StateNow == 2)
        {
            _Animator_Clouds.SetTrigger("NO");
            _Animator_SunMoon.SetTrigger("Night");
            _Animator_Light.SetTrigger("Night");

            _Animator_Morning.SetTrigger("Out");
            _Animator_Afternoon.SetTrigger("Out");
            _Animator_Night.SetTrigger("In");

            // In state 2 the dandelion animator is disabled and FlyingItems, stopped above, is not
            // restarted.
            _Animator_Dandeline.enabled = false;
        }
        // On load SwipeDirection is still 0, so ChangeLamps treats the lamp below StateNow as the
        // one left, or lamp 0 itself in state 0, where no lamp fades out.
        ChangeLamps(true);

        TransitionOn = false;
    }
    #endregion PrivateMethods
}
