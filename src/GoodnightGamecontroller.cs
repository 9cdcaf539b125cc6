/*
 * Runs one round of the goodnight mini game. On start it resets the shared sleep count and plays
 * the intro voice-over with the music halved. It then enables input, starts the tutorial and sets
 * the static startGame flag that MatchObjects waits for. Each frame it keeps InputController's
 * IsInputAllowed in step with IsActive and gameOver. When objectsSlept reaches the length of
 * mainObjects, it records completion, hides the HUD and settings, plays the win clip and loads
 * level 0. Analytics events are sent when the game starts and when it is won.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class GoodnightGamecontroller : MonoBehaviour
{
    public GameObject[] mainObjects;
    private AudioController audioController;
    /// <summary>
    /// Static so that MatchObjects can read it without a reference. PlayIntroVO sets it once the
    /// intro finishes.
    /// </summary>
    public static bool startGame;
    /// <summary>
    /// Static fields keep their values across scene loads, so Init sets this back to 0 at the start
    /// of every round.
    /// </summary>
    public static int objectsSlept = 0;
    private AudioSource audioSource;
    private bool gameOver;
    public AudioClip winMusic;
    private AudioMixer audioMixer;
    private GameManager gameManager;
    public Animator blackImage;
    public GameObject hud;
    public GameObject SettingsGameObject;

    private GoodnightGameTutorial tutScript;

    public bool IsActive;

    private InputController _InputControl;
    public InputController InputControl
    {
        get
        {
            if (_InputControl == null)
            {
                // Looked up by tag on first access and cached for later calls.
                _InputControl = GameObject.FindWithTag("InputController").GetComponent<InputController>();
            }

            return _InputControl;
        }
    }


    // Use this for initialization
    void Start()
    {
        IsActive = false;
        Init();
        StartCoroutine(PlayIntroVO());

        Analytics.CustomEvent("Game started",
            new System.Collections.Generic.Dictionary<string, object>
            {
                {"mini_game", Application.loadedLevelName}
            });
    }

    private void Init()
    {
        objectsSlept = 0;
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
        audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();
        audioSource = gameObject.GetComponent<AudioSource>();
        gameManager = GameManager.Instance;
        gameOver = false;
        tutScript = gameObject.GetComponent<GoodnightGameTutorial>();
    }

    private System.Collections.IEnumerator PlayIntroVO()
    {
        IsActive = false;
        // Halving here and doubling later restores the level. For example, 0.8 becomes 0.4 during
        // the intro and 0.8 again afterwards.
        DecreaseMusicVolume();
        yield return new WaitForSeconds(audioController.PlayIntro());
        audioMixer.PlayMusic(0);
        yield return new WaitForSeconds(1.0F);

        // While the game is paused the intro waits here.
        if (gameManager)
        {
            // A zero-second wait resumes on the next frame, so the intro is held here for as long
            // as the game is paused.
            while (gameManager.GameIsPaused)
            {
                yield return new WaitForSeconds(0.0F);
            }
        }
        yield return new WaitForSeconds(audioMixer.PlaySfx2(1));

        System.Random rand = new System.Random();
        int randomIndex = rand.Next(0, mainObjects.Length);

        // Update reads IsActive to enable input. It is set only after the intro audio, so nothing
        // can be dragged during the voice-over.
        IsActive = true;
        tutScript.PlayTutorial();
        startGame = true;

        IncreaseMusicVolume();
    }

    // Update is called once per frame
    void Update()
    {
        // Input is switched off every frame while inactive or over, so presses during the intro or
        // after the win are ignored.
        if (!IsActive || gameOver)
        {
            if(InputControl.IsInputAllowed)
            {
                InputControl.IsInputAllowed = false;
            }
            return;
        }
        else
        {
            if (!InputControl.IsInputAllowed)
            {
                InputControl.IsInputAllowed = true;
            }
        }

        //If mainObjects sleeps, the game end
        if (objectsSlept == mainObjects.Length)
        {
            // Setting gameOver first makes later Update calls return early, so PlayEndOfGame
            // starts only once.
            gameOver = true;
            StartCoroutine(PlayEndOfGame());
        }
    }

    private System.Collections.IEnumerator PlayEndOfGame()
    {
        GameManager.Instance.GoodNightGameOnceComplete = true;

        Analytics.CustomEvent("Game Won",
            new System.Collections.Generic.Dictionary<string, object>
            {
                {"mini_game", Application.loadedLevelName}
            });

        IsActive = false;
        DecreaseMusicVolume();
        hud.SetActive(false);
        SettingsGameObject.SetActive(false);
        yield return new WaitForSeconds(2.0F);
        // Waits two seconds, then the duration PlayWin returns, before loading level 0. The music
        // volume is doubled back only after the load call.
        yield return new WaitForSeconds(audioController.PlayWin(1));
        GameManager.Instance.LoadLevel(0);
        IncreaseMusicVolume();
    }

    private void IncreaseMusicVolume()
    {
        audioMixer.MusicVolume *= 2.0F;
    }

    private void DecreaseMusicVolume()
    {
        audioMixer.MusicVolume /= 2.0F;
    }
}
