/*
 * Runs one round-based listening game. Start logs an analytics event, and InitMe picks a
 * level-sized set of animals from two groups, builds a shuffled playlist of their indices with
 * extra repeats, and starts the intro. Update starts the first round, and while a round is live it
 * replays the current animal sound, triggers help and steps the blurred hint bubble. Animal
 * children report taps back by message, and RightTap updates progress and, after the praise in
 * RightTapAudio, starts the next PlayObject. The static Active and gameOver flags gate both this
 * class and every Sound_Player.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;

/// <summary>
/// The main class to control miniGame
/// </summary>
public class SoundGameController : MonoBehaviour {

	/// <summary>
	/// Reset to 2 in InitMe, overriding the inspector value; it is the number of extra plays spread
	/// over the animals on top of one play each.
	/// </summary>
	public int TotalCycles;
	/// <summary>
	/// Integer bounds in seconds for the replay delay, x inclusive and y exclusive, e.g. (4, 7)
	/// gives 4, 5 or 6 seconds.
	/// </summary>
	public Vector2 RepeatInterval;
	public float HelpInterval;
	/// <summary>
	/// Only x is used: each entry is an index into activeSoundObjects, one entry per round.
	/// </summary>
	Vector3[] PlayList;
	/// <summary>
	/// Set by PlayObject and never cleared here, so Update calls PlayObject only for the first
	/// round; later rounds are started from RightTapAudio.
	/// </summary>
	bool IsPlaying;
	int PlayingIndex;
	/// <summary>
	/// Index into activeSoundObjects of the animal asked for now; it stays 0 until the first
	/// PlayObject.
	/// </summary>
	int IndexNow;
	int RemainingCycles;
	float TimeStart;
	float TimeRepeat;
	float RepeatTime;
	public Image ProgressBar;

	AudioController _AudioController;
	AudioMixer audioMixer;
	System.Random RandomGen;
	public int levelNumber = 1;

	/// <summary>
	/// Static so Sound_Player can read it, and static values survive a scene load, so Start and
	/// InitMe reset it.
	/// </summary>
	public static bool gameOver;
	public bool localScene;
	
	//To control is now any minigame is playing
	public static bool Active = false;

	/// <summary>
	/// Animals chosen for this level, group1 picks first and then group2 picks; it is filled only
	/// by ChooseRandomObjects and never cleared.
	/// </summary>
	public	List<GameObject> activeSoundObjects;
	
	public GameObject[] group1;
	public GameObject[] group2;
	
	int countToPlayCongratsFollowup;
	int countToPlayCongrats;
	
	public GameObject WinAnimationGameObject;
	/// <summary>
	/// Length in seconds of the last animal clip, written by Sound_Player each time it plays and
	/// read to time the praise.
	/// </summary>
	public static float animalSFXLength;
	
	public GameObject Bubble;
	public Image BubbleAnimalSprite;
	public GameObject CorrectFx;	
	/// <summary>
	/// Matched by GameObject name in GetAnimalSprite, so each Name must equal an animal object's
	/// name.
	/// </summary>
	public AnimalSprites[] Animals;
	
	private bool isTutorialPlaying;
	private SoundGameTutorial tutorialScript;
	
	InputController _InputControl;
	
	public InputController InputControl {
		get {
			if(_InputControl == null) {
				_InputControl = GameObject.FindWithTag("InputController").GetComponent<InputController>();
			}
			return _InputControl;
		}
	}
	
	private bool IsWrong; // To restrain multiple touch
	bool isRightTapIsPressed;
	float _timeStamp;
	
	void Start () {
		
		string EventName = "Game started";
		Dictionary<string, object> EventParam = new Dictionary<string,object>();
		EventParam.Add("mini_game",Application.loadedLevelName);
		
		// Fire Event
		Analytics.CustomEvent(EventName,EventParam);
		
		gameOver = false;
		isRightTapIsPressed = false;		
		InitMe();
	}
	
	void Update () {
		
		//chk weather active - isPaused only
	
		if (!Active || gameOver) {	
			// Input stays off while no round is live: during the intro, the praise pause after a
			// right tap, and after the win.
			if(InputControl.IsInputAllowed)
				InputControl.IsInputAllowed = false;
			return;
		}
		
		if(!InputControl.IsInputAllowed)
			InputControl.IsInputAllowed = true;
		
		if(GameManager.Instance && GameManager.Instance.GameIsPaused) return;
		
		if(activeSoundObjects.Count == 0) return;
		
		if(!Active) return;
		
		if (!IsPlaying) {
			
			PlayObject();
			
		} else {
			
			float TimeNow = Time.time - TimeStart;
			float GameRepeat = Time.time - TimeRepeat;
			
			// Replays the current animal's sound every RepeatTime seconds until it is tapped.
			if (GameRepeat > RepeatTime) {
				TimeRepeat = Time.time;
				activeSoundObjects[IndexNow].SendMessage("PlaySound");
			}
			
			if (TimeNow > HelpInterval) {
				activeSoundObjects[IndexNow].SendMessage("ShowHelp");
				TimeStart = Time.time;
			}
			
			// Step 3 is the last hint image, so the bubble stops changing there.
			if(Bubble.activeSelf && AnimalSprites.CurrentPosition != 3)
				PlayBluredImages();
		}
	}
	
	/// <summary>
	///  Choses the random object.
	/// </summary>
	
	private void ChooseRandomObjects(int numberOfObjects) {
		
		// Half the animals come from group1, rounded down, and the rest from group2, e.g. 7 gives
		// 3 and 4; each group needs at least that many entries.
		int group1Count = numberOfObjects / 2;
		int pick = 0;
		List<int> group1RandomSequence = new List<int>();		
		for(int i = 0; i < group1.Length; i++) {
			group1[i].SetActive(false);
			group1RandomSequence.Add(i);
		}
		for(int i = 0; i < group1Count; i++) {
			// Draws without replacement: the chosen index leaves the pool, so no object is picked
			// twice.
			pick = UnityEngine.Random.Range(0, group1RandomSequence.Count);
			group1[group1RandomSequence[pick]].SetActive(true);
			activeSoundObjects.Add(group1[group1RandomSequence[pick]]);
			group1RandomSequence.Remove(group1RandomSequence[pick]);
		}
		
		int group2Count = numberOfObjects - group1Count;
		List<int> group2RandomSequence = new List<int>();
		for(int i = 0; i < group2.Length; i++) {
			group2[i].SetActive(false);
			group2RandomSequence.Add(i);
		}
		for(int i = 0; i < group2Count; i++) {
			pick = UnityEngine.Random.Range(0, group2RandomSequence.Count);
			group2[group2RandomSequence[pick]].SetActive(true);
			activeSoundObjects.Add(group2[group2RandomSequence[pick]]);
			group2RandomSequence.Remove(group2RandomSequence[pick]);
		}
	}
	
	/// <summary>
	///  Initialize and Generate Playlist
	/// </summary>
	void InitMe() {
		
		// The animals are this object's children and reach it through transform.parent; with no
		// children there is nothing to play.
		if (transform.childCount == 0)
			return;
		
		Active = false;
		gameOver = false;
		_AudioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();
		
		if(GameManager.Instance) {
			levelNumber = GameManager.Instance.currentLevelNumber;
		}
		
		//Reset
		TotalCycles = 2;
		//Level 1 6 objects
		if(levelNumber == 1) 
			ChooseRandomObjects(6);
		//Level 2  7 objects
		else if(levelNumber == 2) 
			ChooseRandomObjects(7);	
		//Level 3 ++8 objects
		else 
			ChooseRandomObjects(8);

		int k = 0;
		PlayList = new Vector3[TotalCycles + activeSoundObjects.Count];
		RemainingCycles = TotalCycles;
		
		int extraPlays = 0;
		RandomGen = new System.Random((int)(DateTime.Now.Ticks));
		//here each aniaml gets play atleast once
		for (int i = 0; i < activeSoundObjects.Count; i++) {
			
			PlayList[k] = new Vector3(i, 0, 0);
			k++;
			// With TotalCycles 2, maxExtraPlays is 1 and Random.Next(1, 1) returns 1, so the first two
			// animals each get one extra play; for 6 animals PlayList becomes 0,0,1,1,2,3,4,5 and
			// RemainingCycles ends at 0, filling all 8 slots.
			if (RemainingCycles > 0) {
				//the most extra plays, taken from half the remaining cycles
				int maxExtraPlays = Mathf.Max(RemainingCycles / 2, 1);
				RandomGen = new System.Random();
				extraPlays = RandomGen.Next(1, maxExtraPlays);
				for (int j = 0; j < extraPlays; j++) {
					PlayList[k] = new Vector3(i, 0, 0);
					k++;
				}
				RemainingCycles -= extraPlays;
				
				if (activeSoundObjects[i].activeSelf)
					activeSoundObjects[i].SendMessage("UpdateCycles", extraPlays);
			}
		}
			// Any leftover budget is credited to the last animal's counter only; no PlayList
			// entries are added for it.
			if(RemainingCycles>0)
			{
				activeSoundObjects[activeSoundObjects.Count -1].SendMessage("UpdateCycles", RemainingCycles);
			}
		
		PlayingIndex = 0;
		
		// Shuffle never moves index 0, so the first round always plays activeSoundObjects[0], the
		// animal the tutorial points at.
		Shuffle(PlayList);
		
		isTutorialPlaying = false;
		tutorialScript = gameObject.GetComponent<SoundGameTutorial>();
		
		StartCoroutine(PlayIntro());
		
		if(GameManager.Instance)
			GameManager.Instance.IsLevel3AlreadyCompleted();
		
	}
	
	/// <summary>
	/// Level 1 waits for the spoken intro, then every level starts music and waits a second, and
	/// level 1 shows the tutorial pointer and glow on the first animal. Active is set only
	/// afterwards, so Update cannot start a round before then.
	/// </summary>
	IEnumerator PlayIntro() {
		if(levelNumber == 1) {
			yield return new WaitForSeconds(_AudioController.PlayIntro());
		}
		audioMixer.PlayMusic(0);
		
		yield return new WaitForSeconds(1f);
		
		Sound_Player objectSoundPlayer = activeSoundObjects[IndexNow].GetComponent<Sound_Player>();
		
		isTutorialPlaying = false; 
		if(levelNumber == 1) {
		
			tutorialScript.ShowTutorialAt(objectSoundPlayer.RenderObject.transform.position);
			isTutorialPlaying = true;
			objectSoundPlayer.SetGlowState(true);
		}
		
		_AudioController.PlayTutorial();
		
		Active = true;
		
		if(GameManager.Instance) {
			while(GameManager.Instance.GameIsPaused) {
				yield return new WaitForSeconds(0f);
			}
		}
	}
	
	/// <summary>
	/// Perform Playing Animal, next or gameOver
	/// </summary>
	void PlayObject() {
		
		if (gameOver)
			return;
		
		if(!Active) return;
		
		if (PlayingIndex >= PlayList.Length) {
			StartCoroutine(DeActivate());
			return;
		}
		
		InputControl.IsListenIconTriggertByGame = true;
		
		IsPlaying = true;
		
		gameObject.BroadcastMessage("HelperOff", SendMessageOptions.DontRequireReceiver);
		
		TimeStart = Time.time;
		TimeRepeat = Time.time;
		RepeatTime = RandomGen.Next((int)RepeatInterval.x, (int)RepeatInterval.y);
		
		IndexNow = (int)PlayList[PlayingIndex].x;
		GameObject activeItem = activeSoundObjects[IndexNow];
		
		if (activeItem.activeSelf) {
			
			//Sends message to sound object to play its audio
			activeItem.SendMessage("PlaySound");
			
			// The bubble opens once per round at step 1, sized natively and then shrunk by 1.45;
			// RightTap restores scale one, so the shrink does not compound across rounds.
			if(!Bubble.activeSelf) {
				BubbleAnimalSprite.sprite = GetAnimalSprite(1);
				BubbleAnimalSprite.SetNativeSize();
				RectTransform rect = BubbleAnimalSprite.GetComponent<RectTransform>();
				rect.localScale = rect.localScale / 1.45f;
				_timeStamp = 0;
				Bubble.SetActive(true);
			}
		}
		
		PlayingIndex++;
	}
	
	Sprite GetAnimalSprite(int pos) {
		
		AnimalSprites AnimalSprite = Animals.FirstOrDefault(animal => animal.Name == activeSoundObjects[IndexNow].name);
		switch(pos) {
			case 1 : AnimalSprites.CurrentPosition = 1;
				return AnimalSprite.SpriteStep_1;
			case 2 : AnimalSprites.CurrentPosition = 2;
				return AnimalSprite.SpriteStep_2;
			case 3 : AnimalSprites.CurrentPosition = 3;
				return AnimalSprite.SpriteStep_3;
			default: return null;
		}
	}
	
	/// <summary>
	/// Adds frame time and moves to the next step every 5 seconds: step 2 at 5 s, step 3 at 10 s,
	/// after which Update stops calling it.
	/// </summary>
	void PlayBluredImages() {
		_timeStamp += Time.deltaTime;
		if(_timeStamp >= 5) {
			BubbleAnimalSprite.sprite = GetAnimalSprite(AnimalSprites.CurrentPosition + 1);
			_timeStamp = 0;
		}
	}
	
	/// <summary>
	///     Use to prevent consequtive same animal sound play
	/// </summary>
	void Shuffle(Vector3[] Array) {
		// Walks the inner entries, and when one repeats the animal before it, swaps it with a
		// random later entry of a different animal.
		for (int i = 1; i < Array.Length - 1; i++) {
		  if (Array[i].x == Array[i - 1].x) {
			  int randomIndex = RandomGen.Next(i + 1, Array.Length);
			  while (Array[i].x == Array[randomIndex].x) {
				   // At the second-to-last entry only one later index exists, so the retry loop
				   // stops instead of drawing again.
				   if (i + 2 == Array.Length) break;
				   randomIndex = RandomGen.Next(i + 1, Array.Length);
			   }
			   Vector3 Temp = Array[randomIndex];
			   Array[randomIndex] = Array[i];
			   Array[i] = Temp;
		   }
		}
	 }
	
	void WrongTap() {
		
		if (gameOver)
			return;
	
		StartCoroutine(ShowWrong());
	}
	
	IEnumerator ShowWrong() {
		
		// Taps are ignored while the feedback from an earlier wrong tap is still playing.
		if (IsWrong)
			yield break;
		
		IsWrong = true;
		
		if(isTutorialPlaying) {
			
			yield return new WaitForSeconds(audioMixer.PlaySfx2(20));
			yield return new WaitForSeconds(tutorialScript.PlayTutorialWrongSfx()); //Speak -> 'No.....Your the best'
			
		} else {
			
			yield return new WaitForSeconds(audioMixer.PlaySfx2(20));
			yield return new WaitForSeconds(_AudioController.PlayWrong());
		
		
		}
		IsWrong = false;
	
	}
	
	void RightTap() {
		
		if (gameOver)
			return;
		
		if(isRightTapIsPressed) return;

		
		isRightTapIsPressed = true;
		Bubble.SetActive(false);
		BubbleAnimalSprite.GetComponent<RectTransform>().localScale = Vector3.one;
		StartCoroutine(RightTapAudio());
		activeSoundObjects[IndexNow].GetComponent<Sound_Player>().SetGlowState(true);
		UpdateProgress();
		isRightTapIsPressed = false;
	}
	
	/// <summary>
	/// Active false stops replays, help and input until the praise is done; it is set back just
	/// before PlayObject starts the next round.
	/// </summary>
	IEnumerator RightTapAudio() {
		
		Active = false;
		tutorialScript.HideTutorial();
		yield return new WaitForSeconds(animalSFXLength);
		
		if(isTutorialPlaying)
		{
			isTutorialPlaying = false;
			
			yield return new WaitForSeconds(tutorialScript.PlayTutorialCorrectSfx()); //Speak -> '....is a dog!'
		}
		else
		{
			
			// Tutorial taps are not counted; every third counted tap gets a congratulation, and
			// every fourth congratulation (tap 12, 24 and so on) is followed by the PlayTry clip.
			countToPlayCongrats++;
	
			if(countToPlayCongrats % 3 == 0) {		
				
				yield return new WaitForSeconds(_AudioController.PlayCongrats());			
				
				countToPlayCongratsFollowup ++;
							
				if(countToPlayCongratsFollowup % 4 == 0) {
					yield return new WaitForSeconds(_AudioController.PlayTry());
				}
			}
		}		

		yield return new WaitForSeconds(2f);
		Active = true;
	
		PlayObject();
		
	}			

	/// <summary>
	/// Update progressbar at Top
	/// </summary>
	void UpdateProgress() {
		
		if (gameOver)
			return;
		
		// PlayingIndex already counts the round just solved, e.g. after the first correct tap of 8
		// entries the bar shows 1/8 = 0.125, and it reaches 1 on the last.
		float progress = (PlayingIndex * 100f / (TotalCycles + activeSoundObjects.Count) ) / 100f;
		ProgressBar.fillAmount = progress;
		
		if (PlayingIndex == PlayList.Length)
			StartCoroutine(DeActivate());
	}
	
	/// <summary>
	/// DeActivating miniGame, spontaneously 
	/// </summary>
	IEnumerator DeActivate() {
		
		if(gameOver)yield break;
		
		string EventName = "Game Won";
		Dictionary<string, object> EventParam = new Dictionary<string,object>();
		EventParam.Add("mini_game",Application.loadedLevelName);
		
		// Fire Event
		Analytics.CustomEvent(EventName,EventParam);

		Active = false;
		
		gameOver = true;
		
		if(GameManager.Instance) {
			GameManager.Instance.GamePlayOver(WinAnimationGameObject);
		}
		yield return new WaitForSeconds(_AudioController.PlayWin(levelNumber));
			
		Application.LoadLevel("HUB_Main");
	}
}
