/*
 * Runs the bird-tapping round: Start picks this level's hit target and speed and starts PlayIntro,
 * which plays intro and tutorial audio and then starts NextTarget. NextTarget waits, picks a
 * random path and launches the bird from it. Update moves this object toward TargetPos. State 0
 * means the bird is approaching the target and 1 means it is leaving toward the away point. A tap
 * or an arrival switches it to leaving. Each tap goes through UpdateHUD, which fills the bar and,
 * once the hit count reaches MaxHits, starts PlayWin, which ends in the hub scene.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class BirdController : MonoBehaviour {

	public Transform[] Paths;
	public float WaitInterval;
	public float TravelSpeed;
	public float[] LevelSpeeds;
	public int MaxHits;
	public int[] LevelHits;

	public Transform HUDObject;
	public Sprite ChangeSprite;
	public Transform Bird;

	public Image ProgressBar;

	public Animator _Chirpy;
	public string Chirpy_Idle;
	public string Chirpy_Scare;
	public GameObject VictoryScreen;

	private int State = 0;
	private bool Flying = false;
 
	private float StartTime;
	private Vector3 TargetPos;

	private Vector3[] PathNow = new Vector3[3];
	private int NoOfHits = 0;

	private bool Touched;

	//level number default
	public int levelNumber = 1;

	Transform Starter;
	Transform Target;
	Transform Away;

	GameObject BirdRenderer;
	Animator _Animator;

	private bool Active = true;
	InputController _InputControl;

	AudioController _AudioController;

	public InputController InputControl {
		get {
			if (_InputControl == null) {
				_InputControl = GameObject.FindWithTag ("InputController").GetComponent<InputController> ();
			}
			return _InputControl;
		}
	}

	private bool IsActive = false;
	GameManager gameManager;
	private bool gameOver = false;

	// Use this for initialization
	void Start () {
		correctTapCounter = 0;
		IsActive = false;
		BirdRenderer = Bird.GetComponentInChildren<SkinnedMeshRenderer> ().gameObject;
		_Animator = Bird.GetComponent<Animator> ();

		_AudioController = GameObject.Find ("AudioController").GetComponent<AudioController> ();

		audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();

		levelNumber = GameManager.Instance.currentLevelNumber;

		gameOver = false;
		isTutorialPlaying = false;

		if(levelNumber == 1) isTutorialPlaying = true;

		if (levelNumber == 0) {
			levelNumber = 1;
		}

		// Arrays are indexed by level minus one, so level 2 reads LevelHits[1]; level 0 was mapped
		// to 1 above so it reads index 0.
		MaxHits = LevelHits [levelNumber - 1];
		TravelSpeed = LevelSpeeds [levelNumber - 1];
		_Chirpy.SetTrigger(Chirpy_Idle);
		StartCoroutine ("PlayIntro");

	}

	AudioMixer audioMixer;

	bool isTutorialPlaying = false;

	public GameObject tutorialGO;

	private bool isBirdAttacking = false;

	public bool localRun = false;

	// Update is called once per frame
	void Update () {

		// Input stays blocked until NextTarget first sets IsActive, and again once the game is
		// over.
		if (!IsActive || gameOver) {

			if (InputControl.IsInputAllowed) {
				InputControl.IsInputAllowed = false;
			}

			return;
		}

		if (!InputControl.IsInputAllowed) {
			InputControl.IsInputAllowed = true;
		}

		if (GameManager.Instance.GameIsPaused) {
				return;
			}
		
		

		if (Flying) {

			// A tap only counts while the bird is approaching and not already in the half-second
			// tap reaction, so one flight gives at most one hit.
			if (InputControl.OnTapped (BirdRenderer) && !Touched == true && State == 0) {
				StartCoroutine ("OnTappedMe");
				isTutorialPlaying = true;
				State = 1;
				TargetPos = Away.position;
				NoOfHits++;
				UpdateHUD ();

			}

			// Only the Bird child is turned; the whole object is moved.
			Bird.LookAt (TargetPos);

			transform.position = Vector3.MoveTowards (transform.position, TargetPos, Time.deltaTime * TravelSpeed);

			float dist = Vector3.Distance (transform.position, TargetPos);

			if(isTutorialPlaying && dist > 0 && isBirdAttacking) {
			
				tutorialGO.SetActive (true);
				tutorialGO.transform.position = Bird.transform.position;

			}


			// MoveTowards lands exactly on TargetPos, so an exact zero test is enough to detect
			// arrival.
			if (dist == 0) {

				isBirdAttacking = false;

				// After the winning hit, the bird stays at the away point and no new path starts.
				if (NoOfHits >= MaxHits) {
					return;
				}

				if(isTutorialPlaying) tutorialGO.SetActive (false);

				// NextTarget clears Flying at once, so this arrival branch runs only once per
				// flight.
				if (State == 1) {
					StartCoroutine ("NextTarget");

				}

				// The bird reached the target untapped: it scares Chirpy and turns away without
				// scoring a hit.
				if (State == 0) {
					
					State = 1;
					_Chirpy.SetTrigger(Chirpy_Scare);
                    audioMixer.PlaySfx(20);
					TargetPos = Away.position;
				}

			}


		}


	}

	IEnumerator NextTarget () {
		
		IsActive = true;
		isBirdAttacking = true;
		Flying = false;
		yield return new WaitForSeconds (WaitInterval);
		
		System.Random RandomGen = new System.Random();
		int Path = RandomGen.Next(0, Paths.Length);

		// Each path needs children in the order start, target, away.
		Starter = Paths [Path].GetChild (0);
		Target = Paths [Path].GetChild (1);
		Away = Paths [Path].GetChild (2);

		TargetPos = Target.position;
		transform.position = Starter.position;
		_Animator.SetTrigger ("Fly");
		State = 0;
		Flying = true;
		Touched = false;
	}

	IEnumerator OnTappedMe () {
		Touched = true;
		_Animator.SetTrigger ("OnTapped");
        audioMixer.PlaySfx(21);
        yield return new WaitForSeconds (0.5f);
		_Animator.SetTrigger ("Fly");
		Touched = false;

		correctTapCounter++;
		// Praise plays on every third tap; the counter resets only after the praise clip ends.
		if (correctTapCounter >= 3) {
			yield return new WaitForSeconds (_AudioController.PlayCongrats ());
			correctTapCounter = 0;
		}
	}


	IEnumerator PlayIntro() {

		DecreaseMusicVolume ();

		// The intro clip plays only on level 1.
		if (levelNumber == 1) {
			IsActive = false;
			yield return new WaitForSeconds (_AudioController.PlayIntro ());
		}

		audioMixer.PlayMusic (0);
		yield return new WaitForSeconds (1f);
		yield return new WaitForSeconds (_AudioController.PlayTutorial ());
		StartCoroutine ("NextTarget");

		IncreaseMusicVolume ();
	}

	int correctTapCounter = 0;

	void UpdateHUD () {
		
		// Integer division gives whole percent: with 2 hits of 3 it is 200 / 3 = 66, so the fill
		// is 0.66.
		float val = (NoOfHits * 100) / MaxHits / 100f;
		ProgressBar.fillAmount = val;
		if (NoOfHits >= MaxHits) {

			//update the status for the game

			if(GameManager.Instance){
				GameManager.Instance.IsLevel3AlreadyCompleted();
				GameManager.Instance.GamePlayOver(WinAnimationGameObject);
			}

			StartCoroutine ("PlayWin");
		} 
		isTutorialPlaying = false;
		tutorialGO.SetActive (false);

	}

	public GameObject WinAnimationGameObject;

	IEnumerator PlayWin() {
		DecreaseMusicVolume ();
		// Update keeps running for these 4 seconds before gameOver blocks input.
		yield return new WaitForSeconds (4f);
		gameOver = true;
		yield return new WaitForSeconds (_AudioController.PlayWin (levelNumber));
		Application.LoadLevel ("HUB_Main");

		IncreaseMusicVolume ();
	}

	/// <summary>
	/// Doubles the volume back, undoing one DecreaseMusicVolume call.
	/// </summary>
	void IncreaseMusicVolume() {
		audioMixer.MusicVolume = audioMixer.MusicVolume * 2;
	}

	void DecreaseMusicVolume() {
		audioMixer.MusicVolume = audioMixer.MusicVolume / 2;
	}


}
