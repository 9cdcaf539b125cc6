/*
 * Runs the settings drop-down: it opens and closes the submenu, pauses the game while the submenu
 * is open, and shows at most one of the music, sound-effects, credits, language and reset panels
 * at a time. Start copies the saved volumes from GameManager into the two sliders. From then on,
 * Update reads the sliders every frame and pushes their values to the AudioMixer and GameManager.
 * The back key either folds the submenu, when the current scene is HUB_Main, or flips an exit
 * prompt. While that prompt is up, the main buttons are hidden and slider polling stops.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;

public class ToggleSubmenu : MonoBehaviour 
{
/*

**** SUBMENU TOGGLE AND BUTTON FUNCTIONS ****

submenu button script

*/
	public GameObject HUBMenu;// = HUB Menu gameObject to disable upon submenu activation
	public GameObject Submenu;//= submenu intended to hang under this button
	public Sprite PauseSprite;//= optional pause button graphic
	public Sprite PlaySprite;//=  optional 'play/unpause' button graphic
	public UnityEngine.UI.Image _Renderer;//= renderer of button using Pause-Play graphics above
	public bool IsAudioController;//= set to true if you want this button to control streaming volume
	public bool IsParentInfoEnable;
	public GameObject MusicVolume;//= the Volume Level setting gameObject to enable
	public GameObject MusicClose;
	public GameObject SfxVolume;//= the Volume Level setting gameObject to enable
	public GameObject SfxClose;
	public GameObject ResetDialoge;
	public GameObject CreditsDialogue;
	public GameObject LocalDialogue;
	
	public Animator _Animator;//= quick reference of our submenu's animator
	public string OnTrigger;//= the trigger to set upon our submenu turning 'on' (if using an animator)
	public string OffTrigger;//= the trigger to set upon our submenu turning 'off' (if using an animator)
	public float AudioFadeSpeed=1f;//= speed so that our intro music fades in
	private AudioSource _Audio;//= reference to our Intro's audiosource
	private GameManager _GameManager;
	private AudioMixer _AudioMixer;

	private UnityEngine.UI.Slider MusicSlider;
	private UnityEngine.UI.Slider SfxSlider;

	/// <summary>
	/// True while the submenu is unfolded; Toggle flips it and TriggerSettingsIdleAnimation clears
	/// it.
	/// </summary>
	private bool SubMenuActive;// = our internal state to track if we are currently active
	private float MusicVolumeNow;
	private float SfxVolumeNow;
	private bool IsBusy;//= used to prevent any double-loading of our HUB
	private bool BreakLoop;//= so we can break our FadeIn Coroutine if needed (to load our HUB)

	/// <summary>
	/// Set and cleared by Update, and cleared by RemoveExitPopup; while true, Update returns before
	/// it reads the sliders.
	/// </summary>
	private bool showingExitPopup;
	public GameObject backButtonExitPopUpObj;
	private bool isHubLoading;
	public GameObject playBtnObj;
	public GameObject buttonParticleObj;
	public GameObject settingsDropDownObj;
	public GameObject ChallengeNewObj;



	void Start () 
	{
		isHubLoading = false;
		MusicSlider = MusicVolume.GetComponent<UnityEngine.UI.Slider>();
		SfxSlider = SfxVolume.GetComponent<UnityEngine.UI.Slider>();
		if (backButtonExitPopUpObj) {
			backButtonExitPopUpObj.SetActive(false);
		}
		// The scene is expected to hold an object tagged AudioMixer; every volume update writes to
		// that object.
		_AudioMixer= GameObject.FindWithTag("AudioMixer").GetComponent<AudioMixer>();

		if(GameManager.Instance)
		{
			MusicVolumeNow = GameManager.Instance.MusicVolume;
			SfxVolumeNow= GameManager.Instance.SfxVolume;
		}
		else
		{
			MusicVolumeNow = 1f;
			SfxVolumeNow = 1f;
		}

		GameManager.Instance.GameIsPaused = false;

		// The sliders must hold the saved volumes before the first Update runs, because Update
		// copies the slider values back over GameManager's volumes every frame.
		UpdateSoundLevels();
		
		MusicVolume.SetActive(false);
		SfxVolume.SetActive(false);
		if (ResetDialoge)
		{
			ResetDialoge.SetActive(false);
		}
		if (CreditsDialogue)
		{
			CreditsDialogue.SetActive(false);
		}
		// LocalDialogue is hidden first so that the ToggleLocal call below always finds it
		// inactive and opens it; Start therefore ends with the language panel showing and the
		// other panels closed.
		if (LocalDialogue.activeSelf) {
			LocalDialogue.SetActive (false);
		}
		ToggleLocal();


	}
	
	void Update()
	{

		// Only Android and the Windows editor react to the Escape key here.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				string curLevelName = Application.loadedLevelName;
				// In HUB_Main the back key folds or unfolds the settings submenu. In every other
				// scene it shows the exit prompt, or hides it if it is already showing.
				if(curLevelName.CompareTo("HUB_Main")==0)
				{
					//coming from HUB main setting drop down we call Toggle to take us out of setting 
					Toggle();
				}
				else{

					if (showingExitPopup)
					{
						showingExitPopup = false;
						RemoveExitPopup();
					}
					else
					{
						showingExitPopup = true;
						DisplayExitPopup();
					}
				}
			}
		}

		if (showingExitPopup)
		{
			return;
		}
		
		// A close indicator appears only while a volume panel is open and its slider is at 0. Any
		// value other than 0 hides it again.
		if (MusicSlider.value == 0)
	   {

			if(MusicVolume.activeSelf == true)
			{
				MusicClose.SetActive(true);
			}
		}
		else
		{
			MusicClose.SetActive (false);
		}

		if (SfxSlider.value == 0)
		{
			if(SfxVolume.activeSelf == true)
			{
				SfxClose.SetActive(true);
			}
		}
		else
		{
			SfxClose.SetActive (false);
		}

		// The slider values are pushed out every frame, not only when they change.
		UpdateSfxLevel();
		UpdateMusicLevel();
	}
	
	void Toggle () 
	{
		// While IsParentInfoEnable is set, the submenu can be neither opened nor closed.
		if (IsParentInfoEnable) {
			return;
		}
		if(SubMenuActive)
		{
			SubMenuActive=false;
			
			// In HUB_Main, closing the submenu shows the button's second child and hides its
			// third; opening it does the reverse.
			if(Application.loadedLevelName.CompareTo("HUB_Main")==0){
				this.transform.GetChild(1).gameObject.SetActive(true);
				this.transform.GetChild(2).gameObject.SetActive(false);
			}

			
			SfxVolume.SetActive(false);
			MusicVolume.SetActive(false);

			GameManager.Instance.GameIsPaused = false;

			if (ResetDialoge)
			{
				ResetDialoge.SetActive(false);
			}

			if (CreditsDialogue)
			{
				CreditsDialogue.SetActive(false);
			}

			if (LocalDialogue.activeSelf) {
				LocalDialogue.SetActive (false);
			}

			if(HUBMenu)
			{
				HUBMenu.SendMessage("IsControls", false);
			}

			// When an animator is assigned, the Off/On triggers fold the submenu. Otherwise the
			// submenu object is simply switched off or on.
			if(_Animator)
			{
				_Animator.SetTrigger(OffTrigger);
			}
			else
			{
				Submenu.SetActive(false);
			}
			
		}
		else
		{
			if(HUBMenu)
			{
				HUBMenu.SendMessage("IsControls", true);
				
			}	
			SubMenuActive=true;

			if(Application.loadedLevelName.CompareTo("HUB_Main")==0){
				this.transform.GetChild(1).gameObject.SetActive(false);
				this.transform.GetChild(2).gameObject.SetActive(true);
			}


			if(_Animator)
			{
				_Animator.SetTrigger(OnTrigger);
			}
			else
			{
				Submenu.SetActive(true);
			}
			
			GameManager.Instance.GameIsPaused=true;
		}
	}  
	
	private void DoReset()
	{

		// The reset panel is flipped shut and the submenu is closed, which also unpauses the game,
		// before the saved data is reset. Toggle does nothing while IsParentInfoEnable is set.
		ToggleReset();
		Toggle();
		if (ChallengeNewObj)
		{
			ChallengeNewObj.SendMessage("ToggleOff");
		}

		GameManager.Instance.ResetData();

	}
	
	/// <summary>
	/// Each panel toggle first closes the other panels and then flips its own, so opening one panel
	/// always closes whichever panel was open before.
	/// </summary>
	private void ToggleMusic()
	{
		SfxVolume.SetActive(false);
		
		if (ResetDialoge)
		{
			ResetDialoge.SetActive(false);
		}
		if (CreditsDialogue)
		{
			CreditsDialogue.SetActive(false);
		}
		if (LocalDialogue.activeSelf) {
			LocalDialogue.SetActive (false);
		}

		if(MusicVolume.activeSelf)
		{
			MusicVolume.SetActive(false);
		}
		else
		{
			MusicVolume.SetActive(true);
		}
	}
	

	
	private void ToggleCredits()
	{
		MusicVolume.SetActive(false);
		SfxVolume.SetActive(false);
		
		if (ResetDialoge)
		{
			ResetDialoge.SetActive(false);
		}

		if (LocalDialogue.activeSelf) {
			LocalDialogue.SetActive (false);
		}
		
		if(CreditsDialogue.activeSelf)
		{
			CreditsDialogue.SetActive(false);
		}
		else
		{
			CreditsDialogue.SetActive(true);
		}
	}
	
	
	private void ToggleLocal()
	{
		MusicVolume.SetActive(false);
		SfxVolume.SetActive(false);
		
		if (ResetDialoge)
		{
			ResetDialoge.SetActive(false);
		}

		if(CreditsDialogue.activeSelf)
		{
			CreditsDialogue.SetActive(false);
		}
		if(LocalDialogue.activeSelf)
		{
			LocalDialogue.SetActive(false);
		}
		else
		{
			LocalDialogue.SetActive(true);
		}
	}
	
	private void ToggleReset()
	{
		MusicVolume.SetActive(false);
		SfxVolume.SetActive(false);
		if (CreditsDialogue)
		{
			CreditsDialogue.SetActive(false);
		}

		if(LocalDialogue)
		{
			LocalDialogue.SetActive(false);
		}
		
		if(ResetDialoge.activeSelf)
		{
			ResetDialoge.SetActive(false);
		}
		else
		{
			ResetDialoge.SetActive(true);
		}
	}
	
	private void ToggleSfx()
	{
		MusicVolume.SetActive(false);
		
		if (ResetDialoge)
		{
			ResetDialoge.SetActive(false);
		}
		
		if (CreditsDialogue)
		{
			CreditsDialogue.SetActive(false);
		}

		if (LocalDialogue.activeSelf) {
			LocalDialogue.SetActive (false);
		}

		if(SfxVolume.activeSelf)
		{
			SfxVolume.SetActive(false);
		}
		else
		{
			SfxVolume.SetActive(true);
		}
	}
	
	void UpdateMusicLevel()
	{
		// The music slider is the source of truth: its value goes to GameManager, the audio
		// source, the mixer and the HUB menu in turn.
		MusicVolumeNow = MusicSlider.value;

		if(GameManager.Instance)
		{
			GameManager.Instance.MusicVolume=MusicVolumeNow;
		}
		if(_Audio)
		{
			_Audio.volume=MusicVolumeNow;
		}
		if(_AudioMixer)
		{
			_AudioMixer.MusicLevel=MusicVolumeNow;
		}
		if(HUBMenu)
		{
			HUBMenu.SendMessage("UpdateHUBVolumes");
		}
	}
	
	void UpdateSfxLevel()
	{
		SfxVolumeNow = SfxSlider.value;

		if(_AudioMixer)
		{
			_AudioMixer.SfxLevel=SfxVolumeNow;
		}
		if(GameManager.Instance)
		{
			GameManager.Instance.SfxVolume=SfxVolumeNow;
		}
	}
	
	
	void UpdateSoundLevels()
	{
		// Runs only when a GameManager exists; otherwise the sliders keep whatever values they
		// already have.
		if(GameManager.Instance)
		{
			MusicSlider.value=MusicVolumeNow;
			SfxSlider.value=SfxVolumeNow;
		}
	}

	void LoadIntro()
	{
		GameManager.Instance.LoadLevelAsync(0);
	}

    public void LoadBuyScreen()
    {
        // Level 21 is also the level LoadHUB requests when the trial has ended without a purchase.
        GameManager.Instance.LoadLevelAsync(21);
    }
	
	void GotoHUB()
	{		
		
		// isHubLoading is never cleared, so only the first call in a scene starts LoadHUB.
		if(isHubLoading)
		{
			return;
		}
		
		// If a coroutine has marked itself busy, BreakLoop tells FadeInMusic to leave its volume
		// loop.
		if(IsBusy)
		{
			BreakLoop=true;
		}
		isHubLoading=true;
			StartCoroutine(LoadHUB());

		
	}

	 /// <summary>
	 /// Forces the submenu back to its folded state without going through Toggle. It sets the Idle
	 /// and then FoldUp triggers while cycling the submenu object off and on, then hides every
	 /// panel.
	 /// </summary>
	 public void TriggerSettingsIdleAnimation()
	{
		_Animator.SetTrigger ("Idle");
		Submenu.SetActive (false);
		_Animator.SetTrigger ("FoldUp");
		Submenu.SetActive (true);
		SubMenuActive = false;
		GameManager.Instance.GameIsPaused = false;
		SfxVolume.SetActive (false);
		MusicVolume.SetActive (false);
		LocalDialogue.SetActive (false);
		CreditsDialogue.SetActive (false);
		ResetDialoge.SetActive (false);
	}

	void ExitGame()
	{
		GameManager.Instance.ExitGame();
	}

	private void RemoveExitPopup()
	{
		if(backButtonExitPopUpObj != null)
		{
			backButtonExitPopUpObj.SetActive(false);
		}
		playBtnObj.SetActive(true);
		buttonParticleObj.SetActive(true);
		settingsDropDownObj.SetActive(true);
		// Clearing the flag here as well keeps it in step when this is called from outside Update.
		showingExitPopup = false;

	}

	private void DisplayExitPopup()
	{
		if(backButtonExitPopUpObj != null)
		{
			backButtonExitPopUpObj.SetActive(true);
		}
		// The settings submenu is folded before the play button, its particles and the drop-down
		// are hidden behind the prompt.
		TriggerSettingsIdleAnimation();
		playBtnObj.SetActive(false);
		buttonParticleObj.SetActive(false);
		settingsDropDownObj.SetActive(false);
	}
	
	IEnumerator FadeInMusic()
	{
		IsBusy = true;
		
		if(_Audio)
		{
			// Volume rises by AudioFadeSpeed per second. For example, at speed 1 reaching a target
			// of 0.5 takes about half a second, and BreakLoop ends the loop early without snapping
			// the volume to its target.
			while(_Audio.volume<MusicVolumeNow)
			{
				_Audio.volume+=(AudioFadeSpeed*Time.deltaTime);
				yield return 0;
				
				if(BreakLoop)
				{
					break;
				}
			}
			
			if(!BreakLoop)
			{
				_Audio.volume=MusicVolumeNow;
			}
		}
		
		IsBusy = false;
		yield return 0;
	}


	
	IEnumerator LoadHUB()
	{
		IsBusy = true;
		
		// Yields once so that the scene load happens on a later frame than the call.
		for(int i=0;i<1;i++)
		{
			yield return new WaitForSeconds(0);
		}
		if(GameManager.Instance.GoodNightGameOnceComplete)
		{
			GameManager.Instance.LastState=1;//this triggers our HUB to load the shaured goodnight game arena
		}
		// When the time trial has ended and the game is not purchased, level 21 is requested;
		// after a yield, the coroutine still goes on to request level 1.
		if(GameManager.Instance.TimeTrialOver() && !GameManager.Instance.IsGamePurchased())
		{
			//launch buy now screen
			GameManager.Instance.LoadLevel(21);
			yield return new WaitForSeconds(0);
		}

		
		GameManager.Instance.LoadLevel(1);
		
		
	}    
}
