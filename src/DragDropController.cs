/*
 * Runs a drag-and-drop level whose pieces are children of this object, each holding a "Thumb"
 * child. In play mode, Start reads the level number from GameManager and turns on the tutorial for
 * level 1. It then keeps a random subset of pieces through RandomMatch, optionally shuffles and
 * lays out the thumbnails, and starts the intro coroutine, which ends by broadcasting Activate.
 * UpdatePieces, PlayCongrats and PlayEncourage are the public entry points during play. When
 * PieceCount reaches TotalPieces, FinishLevel plays the win audio and loads LevelOnComplete. Music
 * volume is halved and later doubled around both the intro and the finish.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Start, Update and OnDrawGizmos also run in the editor, which is why the play-only steps check
/// Application.isPlaying.
/// </summary>
[ExecuteInEditMode]
public class DragDropController : MonoBehaviour {
	
	public bool playSnapSound = false;
	
	public int levelNumber = 1;
	public GameObject StartBg;
	public GameObject EndBg;
	/// <summary>
	/// Overwritten from RandomMatch when one is attached; it is both the divisor for the progress
	/// bar and the count that ends the level.
	/// </summary>
	public int TotalPieces;
	public int PieceOrder;
	public int ThumbnailOrder;
	public bool SwitchBackgrounds;
	public GameObject TriggerObject;
	public string TriggerEvent;
	public float WaitTime;
	public GameObject DragParticle;
	public GameObject ParticleObject;
	public GameObject FinishParticle;
	public GameObject VictoryScreen;
	public GameObject ProgressBarObject;
	public int LevelOnComplete;
	public float ThumbYOffset;
	public bool AutoAlignThumbs;
	public float AutoSpacingMargin;
	public bool IsDraggingChild;
	public AudioSource ThisAudio;
	public bool RandomizeOnStart;
	public bool SnapOnRelease;
	
	
	private int PieceCount;
	private bool ProcessComplete;
	private bool Randomizing;
	private bool RandomLevelSelected;
	private Image ProgressBar;
	
	private InputController _InputControl;
	/// <summary>
	/// Finds the tagged InputController on first access. Update reads only the backing field, so it
	/// does nothing until this property has been used, as AutoArrange does.
	/// </summary>
	public InputController InputControl {
		get {
			if(_InputControl == null) {
				_InputControl = GameObject.FindWithTag("InputController").GetComponent<InputController>();
			}
			
			return _InputControl;
		}
	}

	private AudioController _AudioController;
	private GameManager gameManager;
	private AudioMixer audioMixer;

	public TutorialManager tutManager;
	private bool isTutPlaying = false;
	private int correctTapCounter = 0;
	private bool isWrongVOplaying = false;
	private bool isPlayingFinish = false;

	public GameObject WinAnimationGameObject;

	void Start () {
		correctTapCounter = 0;

		if(ProgressBarObject) {
			ProgressBar = ProgressBarObject.GetComponent<Image>();
		}
		
		if(Application.isPlaying) {
			
			_AudioController = GameObject.Find("AudioController").GetComponent<AudioController>();

			audioMixer = GameObject.FindGameObjectWithTag ("AudioMixer").GetComponent<AudioMixer>();

			if(SwitchBackgrounds) {
				BgStart();	
			}
			
			if(GameManager.Instance)
			{
				levelNumber = GameManager.Instance.currentLevelNumber;
			}
			else
			{
				// Without a GameManager, level 2 is assumed, which skips the tutorial and the
				// intro voice.
				levelNumber = 2;
			}

			isTutPlaying = false;
			if( levelNumber == 1) {
				isTutPlaying = true;
				tutManager = this.gameObject.GetComponent<TutorialManager>();
			}
			
			// Piece selection and layout finish here, synchronously, before the intro coroutine
			// later broadcasts Activate to the remaining children.
			InitAll();
			InitAudio(); // Plays INTRO audio & begin mini game once its finished
			
			
			//-- Analytics Scripting-- //
			// Tells us that a game has been played. Useful to count the number of game played.
			string analyticsEventName = "Game started";
			Dictionary<string, object> eventParameters = new Dictionary<string, object>();	
			// Fill in the custom parameters
			eventParameters.Add ("mini_game", Application.loadedLevelName);
			Analytics.CustomEvent(analyticsEventName, eventParameters);

			//-- Analytics Scripting-- //			
		}
		
	}

	void InitAll() {
		
		if(Application.isPlaying) {
			CheckRandomLevel();
			if(RandomizeOnStart) {
				RandomizeThumbs();
			}
			if(AutoAlignThumbs) {
				AutoArrange();
			}
			isWrongVOplaying = false;
		}
	}
	
	void CheckRandomLevel() {
		// Runs the selection only once, because its first run destroys the unused children.
		if(RandomLevelSelected == true) {
			return;
		}

		if(Application.isEditor && !Application.isPlaying) {
			return;
		}

		RandomMatch _RandomMatch = GetComponent<RandomMatch>();
		if(_RandomMatch == null)
			return;

		int[] randMatchGOCount = _RandomMatch.RandomLevels;

		int prevInd = -1;

		// Indexed by levelNumber - 1, so level 1 reads element 0; levelNumber must lie between 1
		// and the array length.
		TotalPieces = _RandomMatch.RandomLevels[levelNumber - 1];
		if(GameManager.Instance)
		{
			TotalPieces = _RandomMatch.RandomLevels[levelNumber - 1];
		}

		// When every child is needed, each child gets ActivateThis and nothing is hidden or
		// destroyed.
		if(TotalPieces == transform.childCount) {
			for(int i=0;i<transform.childCount;i++) {
				gameObject.SendMessage("ActivateThis", i);
			}
			return;
		}

		List<Transform> alllevelelems = new List<Transform>();
		for(int i=0;i<transform.childCount;i++) {
			// Every child is deactivated first, so that activeSelf marks which children the loops
			// below have already picked.
			transform.GetChild(i).gameObject.SetActive(false);
			alllevelelems.Add (transform.GetChild(i));
		}

		if( levelNumber == 1) {
			// Level 1 always uses children 0, 2, 4 and 6, whatever TotalPieces is, so it needs at
			// least seven children.
			for(int i=0;i<8;i=i+1) {
				if(i%2==0) {
					gameObject.SendMessage("ActivateThis", i);
					transform.GetChild(i).gameObject.SetActive(true);
					alllevelelems.Remove(transform.GetChild(i));
				}
			}
		} else {
			for(int i=0;i<TotalPieces;i++) {
				int rnd = UnityEngine.Random.Range (0, transform.childCount);
				// Retries until it lands on a child that is still inactive, so picks are distinct;
				// TotalPieces must not exceed childCount or the loop never ends.
				while(rnd == prevInd || transform.GetChild(rnd).gameObject.activeSelf == true) {
					rnd = UnityEngine.Random.Range (0, transform.childCount);
				}
				prevInd = rnd;
				gameObject.SendMessage("ActivateThis", rnd);
				transform.GetChild(rnd).gameObject.SetActive(true);
				alllevelelems.Remove(transform.GetChild(rnd));
			}
		}
			
		if(alllevelelems.Count > 0) {
			foreach(Transform t in alllevelelems) {
				// Destroy only takes effect at the end of the frame. Unparenting first drops the
				// child from childCount and GetChild at once, so the layout code that follows sees
				// only the kept pieces.
				t.parent = transform.parent;
				Destroy(t.gameObject);
			}
		}
		
		RandomLevelSelected = true;
	}
	
	void Update () {
		if(_InputControl) {
			if(isPlayingFinish) {
				_InputControl.IsInputAllowed = false;
			}
		}
	}

	public void PlayCongrats() {
		StartCoroutine(PlayCorrect());
	}

	IEnumerator PlayCorrect() {
		if(isTutPlaying) {
			if(tutManager) {
				tutManager.PlayTutorialCorrectSfx(true);
			}
		} else {
			correctTapCounter = correctTapCounter + 1;
			// Outside the tutorial, the counter rises before sfx 25 finishes. On the third correct
			// answer (counts 1, 2, 3) the congrats line plays and the counter resets to 0.
			yield return new WaitForSeconds(audioMixer.PlaySfx2Overlap(25));
			if(correctTapCounter >= 3) {
				yield return new WaitForSeconds(_AudioController.PlayCongrats());
				correctTapCounter = 0;
			}
		}
	}

	public void PlayEncourage() {
		StartCoroutine(PlayWrong());
	}

	IEnumerator PlayWrong() {
		if(isTutPlaying) {
			if(tutManager) {
				yield return new WaitForSeconds(tutManager.PlayTutorialWrongSfx());
			} else {
				gameObject.SendMessage("PlayTutorialWrongSfx");
			}
		} else {
			// Wrong-answer calls that arrive while a line is still playing are dropped rather than
			// queued.
			if(!isWrongVOplaying) {
				isWrongVOplaying = true;
				yield return new WaitForSeconds(_AudioController.PlayWrong());
				isWrongVOplaying = false;
			}
		}
	}
	
	public void UpdatePieces() {
		PieceCount = PieceCount + 1;

		// On level 1, the first placed piece ends the tutorial. PlayCorrect and PlayWrong then
		// take their normal, non-tutorial branches.
		if(isTutPlaying == true) {
			isTutPlaying = false;

			if(tutManager) {
				tutManager.StopTutorial();
				tutManager = null;
			}
			gameObject.SendMessage("StopTutorial", SendMessageOptions.DontRequireReceiver);
		}
		
		if(ProgressBar) {
			// Gives a fraction from 0 to 1; for example, 3 of 8 pieces gives 300 / 8 = 37.5, which
			// divided by 100 is 0.375.
			float fill = (PieceCount*100f/TotalPieces)/100f;
			ProgressBar.fillAmount = fill;
		}
		
		// The test is equality, so further calls past TotalPieces do not start a second finish.
		if(PieceCount == TotalPieces) {
			if(SwitchBackgrounds) {
				BgEnd();
			}
			if(TriggerObject) {
				if(TriggerEvent.Length > 0) {
					StartCoroutine(Action());
				}
			}
			
			// Last part of game play; Call the congrats		
			StartCoroutine(FinishLevel());
			
			ProcessComplete = true;
		}
	}

	IEnumerator FinishLevel() {
		// Analytics
		string analyticsEventName = "Game Won";
		Dictionary<string, object> eventParameters = new Dictionary<string, object>();	
		// Fill in the custom parameters
		eventParameters.Add ("mini_game", Application.loadedLevelName);
		Analytics.CustomEvent(analyticsEventName, eventParameters);
		
		DecreaseMusicVolume ();
		if(FinishParticle) {
			yield return new WaitForSeconds(1f);
			Instantiate(FinishParticle, Vector3.zero, Quaternion.identity);
		}
		
		if(GameManager.Instance)
		{
			GameManager.Instance.IsLevel3AlreadyCompleted();
			GameManager.Instance.GamePlayOver(WinAnimationGameObject);
		}
		// From here on, Update blocks input every frame until the next level loads.
		isPlayingFinish = true;
		
		yield return new WaitForSeconds(_AudioController.PlayWin(levelNumber));
		
		
		// The scene name chooses which image index GameManager advances before moving on.
		if(Application.loadedLevelName.Contains("Afternoon")) {
			GameManager.Instance._AfterNoonImgIndex++;
		} else if(Application.loadedLevelName.Contains("Evening")) {
			GameManager.Instance._NightImgIndex++;
		}
		
		GameManager.Instance.LoadLevel(LevelOnComplete);
		IncreaseMusicVolume ();
	}
	
	void BgStart() {
		if(EndBg) {
			EndBg.SetActive(false);
		}
		
		if(StartBg) {
			StartBg.SetActive(true);

			string lvlName = Application.loadedLevelName;
			// The snap sound is turned on only in the two jigsaw scenes, and only when StartBg is
			// assigned.
			if(lvlName.CompareTo("Afternoon_Jigsaw") == 0 || lvlName.CompareTo("Evening_Jigsaw") == 0) {
				playSnapSound = true;
			} else {
				playSnapSound = false;
			}
		}
	}
	
	void BgEnd() {
		if(EndBg) {
			EndBg.SetActive(true);
		}
		
		if(StartBg) {
			StartBg.SetActive(false);
		}
	}
	
	void InitAudio() {
		if(_AudioController) {
			StartCoroutine(PlayIntro());
		}
	}
	
	IEnumerator PlayIntro() {
		
		DecreaseMusicVolume();
		
		// Only level 1 plays the intro voice; other levels go straight to the music.
		if(levelNumber == 1) {
			yield return new WaitForSeconds(_AudioController.PlayIntro());
		}
		audioMixer.PlayMusic(0);

		yield return new WaitForSeconds(1);

		if(GameManager.Instance) {
			// A zero-second wait resumes on the next frame, so this polls once per frame while the
			// game is paused.
			while(GameManager.Instance.GameIsPaused == true) {
				yield return new WaitForSeconds(0f);
			}
		}
		
		
		if(isTutPlaying) {
			if(tutManager) {
				tutManager.ShowTutorial();
			}
			gameObject.SendMessage("StartTutorial", SendMessageOptions.DontRequireReceiver);
		}
		// Every level waits for the tutorial clip to finish; only then are the pieces activated
		// and the music volume restored.
		yield return new WaitForSeconds(_AudioController.PlayTutorial());
		
		// Call Activate Message; Now ready for tapping
		transform.BroadcastMessage("Activate"); 
		IncreaseMusicVolume ();
	}

	/// <summary>
	/// Swaps each slot i with a random slot from i to the end, since Random.Range with ints
	/// excludes the max. For three items, i = 0 picks from 0..2 and i = 1 picks from 1..2.
	/// </summary>
	void Shuffle(Vector3[] Array) {

		for (int i = 0; i < Array.Length; i++ ) {
			Vector3 tmp = Array[i];
			int r = Random.Range(i, Array.Length);

			Array[i] = Array[r];
			Array[r] = tmp;
		}
	}

	void RandomizeThumbs() {
		// Guards against re-entry while a shuffle is in progress.
		if(Randomizing == true) {
			return;
		}
		Randomizing = true;
		
		// Step I: Get all Position from active Thumbs
		Vector3[] ThumbPos = new Vector3[transform.childCount];
		int count = 0;
		for(int i=0; i< transform.childCount;i++) {
			if(transform.GetChild(i).gameObject.activeSelf) {
				Transform g = transform.GetChild(i).FindChild("Thumb");
				ThumbPos[count++] = g.localPosition;
			}
		}
		
		// Step II: Shuffle them
		System.Array.Resize(ref ThumbPos, count);
		Shuffle(ThumbPos);
		
		// Step III: Reassign Positions
		count = 0;
		// Visits the active children in the same order as the first pass, so each takes exactly
		// one shuffled position.
		for(int i=0; i< transform.childCount;i++) {
			if(transform.GetChild(i).gameObject.activeSelf) {
				Transform g = transform.GetChild(i).FindChild("Thumb");
				g.localPosition = ThumbPos[count++];
				// Update the Position for Drag and Drop
				g.SetSiblingIndex(i);
			}
		}
		
		Randomizing = false;
	}

	// AUTO ARRANGE THUMBNAILS
	void AutoArrange () {
		
		// Skip if game is not currently running/playing
		if(!Application.isPlaying) {
			return;
		}
		
		float ExtraSpacing = 0f;
		// The usable width is taken as twice the right extent.
		float SpacingMargin = InputControl.GameRightExtent*2f;
		
		// Step I: Solve for total width of all group items
		float Width = 0;
		
		List<Vector2> Pairs = new List<Vector2>();
		
		int j = 0;
		for(int i=0;i<transform.childCount;i++) {
			if(transform.GetChild(i).gameObject.activeSelf) {
				Transform g = transform.GetChild(i).FindChild("Thumb");
				Width = Width + g.GetComponent<Renderer>().bounds.size.x; // Size of this piece
				// j counts active children. It matches the child index used later only when every
				// child is active, as after CheckRandomLevel removes the unused ones.
				Pairs.Add(new Vector2(g.position.x,j));
				j++;
			}
		}
		
		
		// Sorting by current x keeps the thumbnails' left-to-right order in the new layout.
		Pairs.Sort(delegate(Vector2 c1, Vector2 c2) { return c1.x.CompareTo(c2.x); });
		
		// The leftover width is split into TotalPieces - 1 gaps. For example, a width of 20 with
		// thumbs totalling 12, a margin of 1 and 4 pieces gives (20 - 12 - 2) / 3 = 2.
		ExtraSpacing = (SpacingMargin - Width - AutoSpacingMargin*2f) / (TotalPieces - 1);
		
		
		// Step II: Find Spacing from leftmost to rightmost in 2D hori position
		float MiddleSpace = (SpacingMargin - Width - AutoSpacingMargin*2f)/2f;
		// Placement starts at the left extent plus the margin. Each thumb advances Origin by half
		// its width, is placed, then advances by the other half plus the gap.
		float Origin = InputControl.GameLeftExtent + AutoSpacingMargin;
		
		// Step III: Uniformly order then assign new positions
		foreach(Vector2 p in Pairs) {
			
			int Index = (int)p.y;
			if(!transform.GetChild(Index).gameObject.activeSelf) {
				continue;
			}
			
			Transform g = transform.GetChild(Index).FindChild("Thumb");
			
			// Add first before Offsetting; LEFT ANCHOR
			Origin = Origin + (g.GetComponent<Renderer>().bounds.size.x/2f);
			// Re-Arranged Positions
			g.position = new Vector3(Origin,ThumbYOffset,g.position.z);
			// Add last after offsetting
			Origin = Origin + (g.GetComponent<Renderer>().bounds.size.x/2f);
			// Add space
			Origin = Origin + ExtraSpacing;
			
			// Update the Position for Drag and Drop
			transform.GetChild(Index).SendMessage("UpdateThumbPoint",g.position);
		}
		
	}
	
	/// <summary>
	/// Sends TriggerEvent to TriggerObject by name after WaitTime seconds.
	/// </summary>
	IEnumerator Action() {
		if(TriggerObject) {
			yield return new WaitForSeconds(WaitTime);
			TriggerObject.SendMessage(TriggerEvent);
		}
	}
	
	
	/// <summary>
	/// Outlines each child's Thumb renderer bounds in the Scene view; every child must have a Thumb
	/// with a Renderer.
	/// </summary>
	void OnDrawGizmos() {
		
		for(int i=0;i<transform.childCount;i++) {
			Transform g = transform.GetChild(i).FindChild("Thumb");
			
			Vector2 Size = (Vector2)g.GetComponent<Renderer>().bounds.size;
			Rect _Rect = new Rect(g.position.x-(Size.x/2f),g.position.y-(Size.y/2f),g.position.x+(Size.x/2f),g.position.y+(Size.y/2f));	
			
			
			Gizmos.DrawWireCube(g.position, new Vector3(Size.x,Size.y,0));
		}
	}

	private void IncreaseMusicVolume() {
		// Undoes DecreaseMusicVolume; the intro and the finish each pair one halving with one
		// doubling.
		audioMixer.MusicVolume = audioMixer.MusicVolume * 2;
	}
	
	private void DecreaseMusicVolume() {
		audioMixer.MusicVolume = audioMixer.MusicVolume / 2;
	}
}
