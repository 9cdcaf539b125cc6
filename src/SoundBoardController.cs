/*
 * Runs a sound-board scene. Start logs the start, finds the audio objects, shows each character
 * whose value for the current level is still below 3, and starts PlayIntro. PlayIntro keeps the
 * static Active false and the music halved while the intro and tutorial audio play, then starts
 * the music, sets Active and restores the volume. Update copies Active into the input controller's
 * IsInputAllowed flag, except during a pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class SoundBoardController : MonoBehaviour {

    public static bool Active = false;
	public int LevelIndex;
	public GameObject[]     HC_Characters;
    public GameObject[]     SB_Characters;
    
    AudioController         audioController;
    AudioMixer              audioMixer;

    GameManager				gameManager;
	private InputController _InputControl;
	public InputController InputControl
	{
		get
		{
			// The controller is looked up by tag on first use and cached after that.
			if(_InputControl == null)
			{
				_InputControl = GameObject.FindWithTag("InputController").GetComponent<InputController>();
			}
			return _InputControl;
		}
	}

    // Use this for initialization
	void Start()
	{
		Analytics.CustomEvent("Game started", new Dictionary<string, object> {
			{ "mini_game", Application.loadedLevelName }
		} );
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();
		InitMe();
		StartCoroutine(PlayIntro());
	}

    IEnumerator PlayIntro() {
        Active = false;
        DecreaseMusicVolume();
		yield return new WaitForSeconds(audioController.PlayIntro());
		yield return new WaitForSeconds(audioController.PlayTutorial());
		
		audioMixer.PlayMusic(0);

		Active = true;
        IncreaseMusicVolume();
    }

	// Update is called once per frame
    void Update()
    {
		// The pause check comes first, so during a pause input keeps whatever state it already
		// had.
		if(GameManager.Instance && GameManager.Instance.GameIsPaused){
			return;
		}
    	
		if(!Active) {
            if (InputControl.IsInputAllowed){
                InputControl.IsInputAllowed = false;
            }
            return;
        }

        if(!InputControl.IsInputAllowed){
            InputControl.IsInputAllowed = true;
        }
    }

    void InitMe () {
		// Without a GameManager no character is changed, and each keeps its state from the scene.
		if(GameManager.Instance == null) {
			return ;
		}
		
		// HC_Characters must list Heidi, GrandPa, Peter, Joseph and Goat in that order. A value of
		// 2 at LevelIndex shows the character, while 3 or more leaves it unchanged.
		if(GameManager.Instance.Heidi[LevelIndex] < 3) {
			HC_Characters[0].SetActive(true);
		}
		if(GameManager.Instance.GrandPa[LevelIndex] < 3) {
			HC_Characters[1].SetActive(true);
		}
		if(GameManager.Instance.Peter[LevelIndex] < 3) {
			HC_Characters[2].SetActive(true);
		}
		if(GameManager.Instance.Joseph[LevelIndex] < 3) {
			HC_Characters[3].SetActive(true);
		}
		if(GameManager.Instance.Goat[LevelIndex] < 3) {
			HC_Characters[4].SetActive(true);
		}
    }

    void IncreaseMusicVolume() {
        audioMixer.MusicVolume *= 2;
    }

    void DecreaseMusicVolume() {
        audioMixer.MusicVolume /= 2;
    }

}
