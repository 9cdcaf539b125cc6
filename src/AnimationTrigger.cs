/*
 * Runs one tappable character. While idle, it fires an idle animation trigger every IdleTime
 * seconds. A tap plays the tap animation and voice line, then loads a level or ends play.
 * _CurrentState picks the entry used from each parallel array: TriggerName, InstantTriggerName,
 * ExtraTriggerName, OnTapTriggerName, OnTapSound and LoadLevel. The static _IsTapped flag is
 * shared by every character, so one tap freezes idling and tap handling on all of them until the
 * transition finishes.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;

public class AnimationTrigger : MonoBehaviour {

	/// <summary>
	/// Static, so one character's tap blocks every AnimationTrigger instance.
	/// </summary>
	public static bool _IsTapped = false;

	public GameObject	_HUB;
	public Animator		_Animator;
	public GameObject	_Tappable;
	public string[]		InstantTriggerName;
	public string[]		TriggerName;
	public string[]		OnTapTriggerName;
	public string[]		ExtraTriggerName;
	public int[] 		LoadLevel;
	public AudioClip[]	OnTapSound;
	public GameObject	Loader;
	public GameObject	PreloaderFX;
	public GameObject	OnTapFX;
	public GameObject	WinAnimationGameObject;

	private AudioSource	_Audio;
	private GameObject	_Renderer;
	/// <summary>
	/// Index into every per-state array. It starts at 0 and changes only through UpdateState or
	/// UpdateInstantState.
	/// </summary>
	private int			_CurrentState;
	public	float		IdleTime = 3.0f;
	private float		_LastTime;
    private InputController InputControl;

    /// <summary>
    /// Finds the object tagged InputController on first access and caches its component.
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
    private Localization _Localization;

	// Use this for initialization
	void Start () {
		Loader.SetActive(false);
		PreloaderFX.SetActive(false);
	
		_Audio = GetComponent<AudioSource>();
		// Taps are hit-tested against the object that holds the first SkinnedMeshRenderer under
		// the animator.
		_Renderer = _Animator.gameObject.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
		_Localization = GetComponent<Localization>();

		if (_Localization)
		{
			SetLocalization ();
		}

		// always reset the tap flag to the default game state
		_IsTapped = false;
	}

	void OnEnable ()
	{
	}
	
	// Update is called once per frame
	void Update () {

		// don't do anything while we're paused.
		if (GameManager.Instance.GameIsPaused)
			return;
		
		if ( _IsTapped)
		{
			return;
		}

		// code that is activated when the idle time has elapsed
		if (Time.time - _LastTime > IdleTime) {
			// When ExtraTriggerName has entries, it must have one for _CurrentState. An empty
			// string skips the trigger. With IdleTime 3 and _LastTime 10.0, this fires on the
			// first frame after 13.0.
			if (ExtraTriggerName.Length > 0)
			{
				string trigger = ExtraTriggerName[_CurrentState];

				if (trigger.Length > 0)
					_Animator.SetTrigger (trigger);
			}

			// The timer restarts even when no trigger fired.
			_LastTime = Time.time;
		}

		if (_InputControl.OnTapped (_Renderer))
		{
			PlayThis ();
		}
	}
	
	void UpdateState (int State)
	{
		_CurrentState = State;

		string trigger = TriggerName [_CurrentState];
		_Animator.SetTrigger (trigger);
		
		_LastTime = Time.time;
	}

	void UpdateInstantState (int State)
	{
		_CurrentState = State;

		string trigger = InstantTriggerName [_CurrentState];
		_Animator.SetTrigger (trigger);
		
		_LastTime = Time.time;
	}
	
	void SetLocalization ()
	{
		if (!GameManager.Instance) {
			return;
		}

		string folder	= _Localization.GetFolder(GameManager.Instance.languageIndex);
		
		// An empty folder keeps the clips assigned in the inspector.
		if (folder.Length > 0)
		{
			for (int i = 0; i < OnTapSound.Length; i ++)
			{
				// Only clips whose names contain "voc_" are swapped for the clip of the same name
				// in the language folder. If Resources.Load finds nothing, the slot becomes null,
				// and PlayLevel then skips the sound.
				if (OnTapSound[i].name.Contains("voc_"))
				{
					string path		= folder + "/" + OnTapSound[i].name;
					OnTapSound[i]	= Resources.Load<AudioClip>(path);
				}
			}
		}
	}


	IEnumerator DoFixedState ()
	{
		yield return new WaitForSeconds(0);
		
		_Renderer.GetComponent<Renderer>().enabled = true;
	}

	void PlayThis ()
	{
		if (GameManager.Instance.IntroPlaying || GameManager.Instance.GameIsPaused)
			return;

		
		// This branch never sets _IsTapped, so later taps arrive here again.
		if (GameManager.Instance.TimeTrialOver () && !GameManager.Instance.IsGamePurchased ())
		{
			// load exit level prompt
			GameManager.Instance.LoadLevel(21);
			return;
		}

		StartCoroutine(PlayLevel());
	}

	IEnumerator PlayLevel ()
	{
		// Set first so Update stops idling and ignores taps on every character during the
		// transition.
		_IsTapped = true;
		_HUB.SendMessage ("Transitioning");

		var eventName = "InitialStartUp";
		var parameters = new Dictionary<string, object> {
			{ "CharPlayed", gameObject.name }
		};

		Analytics.CustomEvent(eventName, parameters);

		OnTapFX.SetActive (true);
		PreloaderFX.SetActive (true);


		// I've added this conditional since the trigger may not be setup.
		if (_Animator && OnTapTriggerName.Length > 0)
		{
			_Animator.SetTrigger (OnTapTriggerName [_CurrentState]);
		}

		// One second when there is no clip; otherwise the clip length. One more second is added
		// below, so a 2.5 s clip waits 3.5 s.
		float WaitTime = 1.0f;

		if (_Audio && OnTapSound[_CurrentState])
		{
			_Audio.clip	= OnTapSound[_CurrentState];
			WaitTime	= _Audio.clip.length;
			_Audio.Play ();
		}

		if (GameManager.Instance)
		{
			GameManager.Instance.CharacterSelected (gameObject.name);
		}

		WaitTime ++;

		yield return new WaitForSeconds(WaitTime);

		// A positive entry is a level to load. Zero or below ends play through GamePlayOver
		// instead.
		if (LoadLevel[_CurrentState] > 0)
		{
			Loader.SetActive(true);
			GameManager.Instance.SaveLast ();
			AsyncOperation async = GameManager.Instance.LoadLevelAsync(LoadLevel[_CurrentState]);
			yield return async;		// don't remove this since it's important that the loading completes
			// Taps resume only after the scene load has completed.
			_IsTapped = false;
		}
		else {
			GameManager.Instance.GamePlayOver(WinAnimationGameObject);
			_IsTapped = false;
		}
	}

	void TappedOn () {
		// Blocks idling and taps for all characters. Only PlayLevel finishing or a new Start
		// clears the flag.
		_IsTapped = true;
	}

}
