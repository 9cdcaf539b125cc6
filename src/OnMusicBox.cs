/*
 * Runs a hub music box that plays a voice clip when tapped and then loads the level in Levels at
 * _CurrentState. A tap counts only when the game is not paused, no transition has set the static
 * _IsTapped, this box has not been tapped yet and LevelObj[_CurrentState] is active. PlayThis
 * loads the level asynchronously, or shows the win state when the level value is zero or less.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class OnMusicBox : MonoBehaviour
{
	public GameObject _HUB;
	public GameObject Loader;
	
	public int[] Levels;
	public GameObject[] LevelObj;
	
	/// <summary>
	/// _IsTapped is static, so one transition in progress blocks taps on every music box; a loaded
	/// hub clears it.
	/// </summary>
	public static bool _IsTapped = false;
	
	private int _CurrentState;
	
	InputController _InputControl;
	public InputController InputControl
	{
		get
		{
			if (_InputControl == null)
			{
				_InputControl = GameObject.FindWithTag("InputController").GetComponent<InputController>();
			}
			return _InputControl;
		}
	}

	GameManager gameManager;	
	bool isTapAlreadyPressed;
	private AudioMixer audioMixer;
	public GameObject WinAnimationGameObject;

	void Start()
	{
		audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();

		isTapAlreadyPressed=false;
		// Each box's Start clears the shared flag again.
		_IsTapped = false;
	}
	
	void Update()
	{
		if (GameManager.Instance && GameManager.Instance.GameIsPaused) 
			return;

		if (InputControl.OnTapped(gameObject) && _IsTapped == false && isTapAlreadyPressed==false && LevelObj[_CurrentState].activeSelf == true)
		{
			// Nothing in this class clears this flag, so each box takes one tap for its lifetime.
			isTapAlreadyPressed=true;
			Loader.SetActive(true);
			StartCoroutine(PlayMusicBoxVO());
		}
	
	}

	IEnumerator PlayMusicBoxVO()
	{
		// The wait uses the clip length returned by PlaySfx2Overlap, so the load starts after the
		// voice clip ends.
		yield return new WaitForSeconds(audioMixer.PlaySfx2Overlap(12));
		GameManager.Instance.LoadLevel(Levels[_CurrentState]);
	}
	
	void UpdateState(int State)
	{
		if (State != _CurrentState)
		{
			
			_CurrentState = State;
			
		}
		
	}
	
	void UpdateInstantState(int State)
	{
		if (State != _CurrentState)
		{
			_CurrentState = State;
		}
	}
	
	void PlayThis()
	{
		StartCoroutine(PlayLevel());
	}
	
	IEnumerator PlayLevel()
	{
		_IsTapped = true;
		
		_HUB.SendMessage("Transitioning");
		
		// Values above zero are scenes to load; zero or less leads to the win state.
		if (Levels[_CurrentState] > 0 )
		{
			Loader.SetActive (true);
			AsyncOperation async = GameManager.Instance.LoadLevelAsync(Levels[_CurrentState]);
			// Yielding the AsyncOperation waits until loading finishes before the flag clears.
			yield return async;
			_IsTapped = false;
		}
		else 
		{
			//WinState
			GameManager.Instance.GamePlayOver(WinAnimationGameObject);
			_IsTapped = false;
		}
	}
}
