using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.Analytics;

/// <summary>
/// Runs the repeat-the-sequence game. The sequence starts at 2 items and grows by one after each
/// success until it reaches maxSequenceLength. Level 1 begins with a guided round.
/// </summary>
public class MemoryGameController : MonoBehaviour {

	public List<GameObject> characterObjects;
	public bool sequencePlaying;
	int currentSeqLength;
	public List<GameObject> inSequenceCharacters;
	public List<GameObject> tutorialSequence;


	/// <summary>
	/// This is a single static delegate, so the controller started most recently is the only one
	/// that receives taps.
	/// </summary>
	public static System.Action<GameObject> objectTappedEvent;

	int tapIndex = 0;
	bool Active;

	public Image ProgressBar;

	AudioMixer audioMixer;
	AudioController _AudioController;

	System.Random randomObj;
	Coroutine triggerCoroutine;

	bool gameOver=false;

	GameManager gameManager;
	bool isTutorialPlaying=false;
	MemoryGameTutorial tutScript;
	int tutorialIndex=0;
	public GameObject WinAnimationGameObject;
	int maxSequenceLength = 5;
	public int levelNum = 1;
	public bool isGoatGame=true;

	bool _isPlayingSequence = false;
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

	void Start ()
	{
		// Send an event
		string some_event = "Game started";

		// Dictionary can contain a mix of strings and numbers
		Dictionary<string, object> event_params = new Dictionary<string, object>();

		event_params.Add("mini_game", Application.loadedLevelName);

		// Note that these are static methods.
		Analytics.CustomEvent(some_event, event_params);
	
		currentSeqLength = 2;

		inSequenceCharacters = new List<GameObject>();
		// tutorialSequence points to the same list, so the tutorial always walks through the
		// current sequence.
		tutorialSequence = inSequenceCharacters;

		_AudioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();

		if (GameManager.Instance)
		{
			levelNum = GameManager.Instance.currentLevelNumber;
		}
		//Select max num of the sequence
		if(isGoatGame)
		{
			// Goat levels 1 to 3 go up to 5, 6 and 7 items, and other games up to 6, 7 and 8. Any
			// other level keeps the default of 5.
			if(levelNum == 1)
			{
					maxSequenceLength = 5;
			}
			else if(levelNum == 2)
			{
					maxSequenceLength = 6;
			}
			else if(levelNum == 3)
			{
					maxSequenceLength = 7;
			}
		}
		else
		{
			if(levelNum == 1)
			{
					maxSequenceLength = 6;
			}
			else if(levelNum == 2)
			{
					maxSequenceLength = 7;
			}
			else if(levelNum == 3)
			{
					maxSequenceLength = 8;
			}
		}
		//subscribe to the global "object tapped" event when gameobject becomes active
		objectTappedEvent = ObjectsTapped;

		randomObj = new System.Random();

		GenASequence();
		gameOver = false;

		//show Tutorial at start of level (level 1)
		isTutorialPlaying = false;
		if(levelNum == 1)
		{
			isTutorialPlaying = true;
		}
		tutScript = gameObject.GetComponent<MemoryGameTutorial>();

		StartCoroutine(PlayIntro());

		if (GameManager.Instance)
			GameManager.Instance.IsLevel3AlreadyCompleted();
	}

	void OnDestroy()
	{
		objectTappedEvent = null;
	}

	void Update()
	{
		// Do nothing if game is paused
		if (GameManager.Instance && GameManager.Instance.GameIsPaused) return;

		if (!Active || sequencePlaying)
		{
			// Input is blocked while the sequence plays back or the game is inactive, and allowed
			// again afterwards.
			if (InputControl.IsInputAllowed)
			{
				InputControl.IsInputAllowed = false;
			}
			return;
		}

		if (!InputControl.IsInputAllowed)
		{
			InputControl.IsInputAllowed = true;
		}

	}


	void PlayTutorial()
	{
		//set glow to false
		if(tutorialIndex>0)
		{
			GameObject prevObject = tutorialSequence[tutorialIndex-1];
			prevObject.SendMessage("SetGlowState", false,SendMessageOptions.DontRequireReceiver);
		}
		//if the last sequence gets over stop
		if(tutorialIndex>=tutorialSequence.Count)
		{
			//hide Tutorial
			tutScript.HideTutorial();
			
			isTutorialPlaying = false;
			return;
		}
		//show Tutorial for a given object
		GameObject tutObject = tutorialSequence[tutorialIndex];
		if (isGoatGame)
		{
			tutScript.ShowTutorialAt(tutObject.transform.FindChild("TapObject").position);
		}
		else
		{
			tutScript.ShowTutorialAt(tutObject.transform.position);
		}
		tutObject.SendMessage("SetGlowState", true,SendMessageOptions.DontRequireReceiver);
	}

	public void ObjectsTapped(GameObject tappedObject)
	{
		//kill and ignore input if the game is over
		if (Active == false)
			return;

		//if tutorial is playing then play tutorial
		if(isTutorialPlaying)
		{
			//check whether the tapped moved the correct character
			if (inSequenceCharacters[tutorialIndex].Equals(tappedObject))
			{
				tutorialIndex++;

				//hide tut irrepective
				//show next tut object 
				tutScript.HideTutorial();
				//player tapped correct object
				tappedObject.SendMessage("RespondToTap", SendMessageOptions.DontRequireReceiver);
				StartCoroutine(Congratulate(false));
				if(tutorialIndex >= tutorialSequence.Count)
				{
					// Finishing the tutorial counts as completing the first length. For example, 2
					// of 5 gives a fill of 0.4.
					float progress = currentSeqLength*1f /maxSequenceLength;
					ProgressBar.fillAmount=progress;
					currentSeqLength++;
				}


			}
			else
			{
				//player tapped incorrect object, therfore continue with tutorial
				audioMixer.PlaySfx(20);
				StartCoroutine(Encourage(false));
			}
			return;
		}

		//if player tapped the correct character
		if (inSequenceCharacters[tapIndex].Equals(tappedObject) && !sequencePlaying)
		{
			// Stopping coroutines by name only affects those that were started by name, and these
			// are.
			StopCoroutine("WaitForPlayerToFinish");
			StopCoroutine("RepeatSequence");

			tappedObject.SendMessage("RespondToTap", SendMessageOptions.DontRequireReceiver);

			tapIndex++;

			//player has successfully tapped the sequence
			if (tapIndex == currentSeqLength)
			{
				tapIndex = 0;
				float progress = currentSeqLength*1f /maxSequenceLength;
				ProgressBar.fillAmount=progress;
				if (currentSeqLength == maxSequenceLength)
				{
					gameOver = true;
				}

				// Play congrats audio and continue with the game
				StartCoroutine(Congratulate(gameOver));
				currentSeqLength++;
			}
			else
			{
				// Wait for a player to tap next character in sequence
				StartCoroutine("WaitForPlayerToFinish");		
			}
		}
		else if (!sequencePlaying)
		{
			// The replay timers stop here too, so only Encourage replays the sequence.
			StopCoroutine("WaitForPlayerToFinish");
			StopCoroutine("RepeatSequence");
			ResetSequence();
			audioMixer.PlaySfx(20);
			// Play crying audio
			StartCoroutine(Encourage(false));
		}
	}

	/// <summary>
	/// Only the tap position is reset. The sequence itself stays the same, so the player retries
	/// the same pattern.
	/// </summary>
	void ResetSequence ()
	{
		tapIndex = 0;
	}

	IEnumerator RepeatSequence () {
		yield return new WaitForSeconds(10);
		StartCoroutine("TriggerActions");
	}

	/// <summary>
	/// If the player waits 30 seconds in the middle of a sequence, the progress is cleared and the
	/// sequence is shown again.
	/// </summary>
	IEnumerator WaitForPlayerToFinish () {
		yield return new WaitForSeconds(30);
		ResetSequence();
		yield return new WaitForSeconds(_AudioController.PlayWrong());
		StartCoroutine("TriggerActions");
	}

	/// <summary>
	/// Active stays false during the audio so taps are ignored. Music is halved at the start and
	/// doubled at the end, so the two calls must stay paired.
	/// </summary>
	IEnumerator Congratulate(bool gameEnds)
	{
		Active = false;
		DecreaseMusicVolume();

		if(isTutorialPlaying){
			if(tutorialIndex >= tutorialSequence.Count)
			{
				PlayTutorial();
				yield return new WaitForSeconds(tutScript.PlayTutorialCorrectSfx());
				if(AddToSeq())
				{
					Active = true;
					StartCoroutine("TriggerActions");
				}
			}
			else
			{
				yield return new WaitForSeconds(tutScript.PlayTapCorrectSfx());
				PlayTutorial();
				Active = true;	
			}
			IncreaseMusicVolume();
			yield break;
		}
		yield return new WaitForSeconds(1.5f);
		
		if (gameEnds)
		{
			string some_event = "Game Won";
			
			// Dictionary can contain a mix of strings and numbers
			Dictionary<string, object> event_params = new Dictionary<string, object>();
			
			event_params.Add("mini_game", Application.loadedLevelName);
			
			// Note that these are static methods.
			Analytics.CustomEvent(some_event, event_params);

			StopCoroutine("TriggerActions");
			StopCoroutine("WaitForPlayerToFinish");
			StopCoroutine("RepeatSequence");

			//WinState
			if (GameManager.Instance)
			{
				GameManager.Instance.GamePlayOver(WinAnimationGameObject);
			}
			yield return new WaitForSeconds(_AudioController.PlayWin(levelNum));
			Application.LoadLevel("HUB_Main");
		}
		else
		{
			yield return new WaitForSeconds(_AudioController.PlayCongrats());
			//add a character to sequence and make it play with current set of characters sequence
			if(AddToSeq())
			{
				Active = true;
				StartCoroutine("TriggerActions");
			}
		}
		IncreaseMusicVolume();
	}

	IEnumerator Encourage(bool encourcage)
	{
		//start playing sequence
		Active = false;
		ResetSequence();
		if(isTutorialPlaying)
		{
			tutScript.HideTutorial();
			yield return new WaitForSeconds(tutScript.PlayTutorialWrongSfx());
			// A wrong tap in the tutorial restarts the guided round from its first item.
			tutorialIndex = 0;
			StartCoroutine("TriggerActions");
			Active = true;
			yield break;
		}
		yield return new WaitForSeconds(1);
		yield return new WaitForSeconds(_AudioController.PlayWrong());
		StartCoroutine("TriggerActions");
		Active = true;
	}

	IEnumerator PlayIntro()
	{
		DecreaseMusicVolume();
		// Play welcome audio
		if(levelNum == 1)
		{
			yield return new WaitForSeconds(_AudioController.PlayIntro());
		}
		//Sequence default audio
		audioMixer.PlayMusic(0);
		yield return new WaitForSeconds(1);
		if (GameManager.Instance)
		{
			while (GameManager.Instance.GameIsPaused)
			{
				// Waits one frame at a time until the game is unpaused.
				yield return new WaitForSeconds(0);
			}
		}
		
		yield return new WaitForSeconds(_AudioController.PlayTutorial());
		if(levelNum == 1)
		{
			isTutorialPlaying = true;
		}
		
		StartCoroutine("TriggerActions");
		IncreaseMusicVolume();
		Active = true;
	}

	/// <summary>
	/// Each item is shown for 2 seconds. In the tutorial, PlayTutorial then points to the first
	/// item. Otherwise the sequence is replayed after 10 seconds without input.
	/// </summary>
	IEnumerator TriggerActions ()
	{
		// We want to stop waiting for player input while animations are playing
		StopCoroutine("WaitForPlayerToFinish");
		StopCoroutine("RepeatSequence");

		foreach (GameObject character in inSequenceCharacters)
		{
			sequencePlaying = true;
			character.SendMessage("ChangeState", SendMessageOptions.DontRequireReceiver);
			yield return new WaitForSeconds(2);
			if (GameManager.Instance)
			{
				while (GameManager.Instance.GameIsPaused)
				{
					yield return new WaitForSeconds(0);
				}
			}
		}
		sequencePlaying = false;
		if(isTutorialPlaying)
		{
			PlayTutorial();
			yield break;
		}
		
		StartCoroutine("RepeatSequence");
	}


	bool GenASequence()
	{
		inSequenceCharacters.Clear();
		// The seed is the whole number of seconds since startup, so starts within the same second
		// give the same sequence.
		System.Random rnd = new System.Random((int)Time.time);
		int lastRandom = -1;
		try 
		{
			while (inSequenceCharacters.Count < currentSeqLength)
			{
				int sequenceObjectIndex = rnd.Next(0, characterObjects.Count);
				// Two neighbouring items are never the same. This loops forever if
				// characterObjects holds only one entry.
				if (sequenceObjectIndex != lastRandom)
				{
					lastRandom = sequenceObjectIndex;
					inSequenceCharacters.Add(characterObjects[sequenceObjectIndex]);
				}
			}
		}
		catch(Exception)
		{
			return false;
		}
		return true;
	}
	
	bool AddToSeq()
	{
		// Loops forever if every entry in characterObjects is the same object as the last item.
		while(true)
		{
			int i = randomObj.Next(0, characterObjects.Count);
			if(characterObjects[i] !=  inSequenceCharacters[inSequenceCharacters.Count-1])
			{
				inSequenceCharacters.Add(characterObjects[i]);
				break;
			}
		}
		return true;
	}

	void IncreaseMusicVolume()
	{
		audioMixer.MusicVolume *= 2;
	}
	
	void DecreaseMusicVolume()
	{
		audioMixer.MusicVolume /= 2;
	}
}
