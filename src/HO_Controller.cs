/*
 * Runs a hidden-object round. Startup reads easy and hard counts for the level, picks random easy
 * objects, collects hard ones and orders them in HiddenObjects by HO_Hit.Index. Taps reach
 * CheckIndex, and only Index == IndexNow counts. A match runs PlayRight, which moves the animator
 * state forward twice, plays feedback and opens the next prompt. IsActive and isFeedbackVOplaying
 * gate input and the idle hint. When every object is found, PlayWin logs analytics, passes control
 * to GameManager and loads the hub scene. Music is halved during the intro and the win and doubled
 * after, so the two calls must stay paired.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class HO_Controller : MonoBehaviour 
{
	public float PromptTime=3f;
	public Transform HOObjects;

	public Transform EasyObjects;
	public Transform HardObjects;

	public Vector2[] Levels;
	public int EasyCount = 0;
	public int HardCount = 0;
	private int levelNumber = 1;

	public GameObject[] HiddenObjects;
	public GameObject[]  PromptObjects;
	public GameObject[]  ActionObjects;
	public GameObject[]  ThumbNailObjects;
	public Transform ActionTrans;

	public Animator _Animator;
	public string HOStateName;
	public string HOState;

	public float[] Triggers;
	public float[] WaitTimes;
	public Image ProgressBar;

	public bool SkipIntro;

	private int IndexNow = 0;
	private float StateIndex = 0;
	private bool IsActive =false;

	private float _Time;
	private bool IsHiliting = false;

	AudioController _AudioController;
    AudioMixer audioMixer;

    int nrOfObjectsFound = 0;
    bool gameOver;
    public int[] actionsSFXIndex;
    int actionSFXCount = 0;
	public GameObject tutorialGO;
    public bool isTutorialPlaying = false;
    HOTutorials tutScript;
    public GameObject _puffParticle;
    public GameObject FirstHighlightFX;
	public int CurrentLevel = 0;
	public bool localScene=false;
	private bool isFeedbackVOplaying = false;
    float TimeSinceLastAction = 0;


	public GameObject WinAnimationGameObject; //serialised
	
	private InputController _InputControl;
	public InputController InputControl{
		get{
			if(_InputControl==null){
				_InputControl=GameObject.FindWithTag("InputController").GetComponent<InputController>();
			}
			return _InputControl;
		}
	}

	// Use this for initialization
	void Start () 
	{
		Dictionary<string, object> properties = new Dictionary<string, object>();
        properties.Add("mini_game", Application.loadedLevelName);
        Analytics.CustomEvent("Game started", properties);
		
		isFeedbackVOplaying=false;
		
		InitializeMe();

	}
	
	// Update is called once per frame
	void Update () 
	{
      
		// Nothing moves forward while GameManager reports a pause.
		if(GameManager.Instance && GameManager.Instance.GameIsPaused){
			return;
		}

		// Input is turned off during the intro, during feedback and after the last object, and
		// turned back on otherwise.
		if(!IsActive || isFeedbackVOplaying){
			if(InputControl.IsInputAllowed){
				InputControl.IsInputAllowed=false;
			}
			return;
		}else{
			if(!InputControl.IsInputAllowed){
				InputControl.IsInputAllowed=true;
			}
		}
       // The idle hint starts only after the first find. After 20 seconds it plays clip 2 or 3
       // (the int maximum of Random.Range is exclusive) and highlights the current target.
       if (IndexNow > 0) {
            TimeSinceLastAction += Time.deltaTime;
            if (TimeSinceLastAction > 20) {
                audioMixer.PlaySfx(Random.Range(2, 4));
                if (FirstHighlightFX != null && IndexNow < HiddenObjects.Length) {
                    ShowHiddenObjectFx(HiddenObjects[IndexNow]);
                }
                TimeSinceLastAction = 0;
            }
        }
    }
	
	void InitializeMe()
	{
		if(_puffParticle != null){
			_puffParticle.SetActive(false);
		}
		
		levelNumber =GameManager.Instance.currentLevelNumber;
		
        // levelNumber starts at 1; a value of 0 or less is clamped, so it uses Levels[0].
        CurrentLevel = levelNumber - 1;
        if (CurrentLevel < 0) {
            CurrentLevel = 0;
        }

        if (levelNumber == 1) {
            isTutorialPlaying = true;
        }

        gameOver = false;
        // x is the easy count and y the hard count; (3,2) gives a round of 5 objects.
        EasyCount = (int)Levels[CurrentLevel].x;
		HardCount = (int)Levels[CurrentLevel].y;
		
		for(int A=0;A<PromptObjects.Length;A++)
		{
			PromptObjects[A].SetActive(false);
		}
		
		for(int A=0;A<ThumbNailObjects.Length;A++)
		{
			ThumbNailObjects[A].SetActive(false);
		}
		
		// Every candidate starts off; MakeHiddenObjects turns on the ones it picks.
		for(int A=0;A<EasyObjects.childCount;A++)
		{
			EasyObjects.GetChild(A).gameObject.SetActive(false);
		}
		
		for(int A=0;A<HardObjects.childCount;A++)
		{
			HardObjects.GetChild(A).gameObject.SetActive(false);
		}

        GameObject go = GameObject.Find("AudioController");
        if(go){
			 _AudioController = go.GetComponent<AudioController>();
		}
		
        audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();

		// Must run after the counts are set and before PlayIntro, which reads HiddenObjects[0].
		MakeHiddenObjects();
		
		tutScript = gameObject.GetComponent<HOTutorials>();
		
		StartCoroutine(PlayIntro());
		
		IndexNow = 0;
		StateIndex = 0;
		ShowIndex();
		
		_Time = Time.time;
        GameManager.Instance.IsLevel3AlreadyCompleted();
	}
	
	IEnumerator PlayIntro()
	{   //decrease music while intro is playing
		DecreaseMusicVolume();
        // With no AudioController, the intro, the pause wait and the tutorial are skipped, and
        // play starts at once.
        if (_AudioController) {
            if (levelNumber == 1) {
                float WaitTime = _AudioController.PlayIntro();
                yield return new WaitForSeconds(WaitTime);//play intro VO            
                yield return new WaitForSeconds(1);//keep skething and reward picture up a bit longer
            }
            audioMixer.PlayMusic(0);
			
            if(GameManager.Instance){
				// Waiting zero seconds checks once per frame until the pause ends.
				while(GameManager.Instance.GameIsPaused)
				{
					yield return new WaitForSeconds(0);
				}
			}

            if (isTutorialPlaying) {
                tutScript.ShowTutorialAt(HiddenObjects[0].transform.position);
            }

            // Input stays off until the clip whose length PlaySfx2 returns has played.
            yield return new WaitForSeconds(audioMixer.PlaySfx2(1));
        }
		IsActive=true;
		IncreaseMusicVolume();
	}
	
	void ShowIndex()
	{
		if(_Animator)
		{
			PromptObjects[IndexNow].SetActive(true);
			ThumbNailObjects[IndexNow].SetActive(true);
			
			_Animator.SetInteger(HOState,(int)StateIndex);
		}
	}
	
	IEnumerator PlayWrong()
	{   if(isTutorialPlaying){		
			yield return new WaitForSeconds(tutScript.PlayTutorialWrongSfx());
        }else if(_AudioController){
			yield return new WaitForSeconds(_AudioController.PlayWrong());
		}
    }

    IEnumerator PlayRight() {
        // Input stays blocked through the whole feedback; UpdateNext turns it back on.
        IsActive = false;
        float waitTime;
        if (isTutorialPlaying) {
            // The tutorial ends on the first correct find.
            isTutorialPlaying = false;
            tutScript.HideTutorial();
            waitTime = tutScript.PlayTutorialCorrectSfx();//play all Audio from here
        }else{
			waitTime=_AudioController.PlayCongrats();
		}
        // These three checks reshape the voice time against WaitTimes[StateIndex]. With an entry
        // of 2, a voice of 5 becomes 3. A voice of 1 is raised to 2, then matches and becomes 0.
        if (waitTime < WaitTimes[(int)StateIndex]) {
            waitTime = WaitTimes[(int)StateIndex];
        }
        if (waitTime > WaitTimes[(int)StateIndex]) {
            waitTime = waitTime - WaitTimes[(int)StateIndex];
        }
        if (waitTime == WaitTimes[(int)StateIndex]) {
            waitTime = 0;
        }
		
		// UpdateHUD uses IndexNow+1 and may start PlayWin on the last find.
		UpdateHUD();
        // StateIndex moves forward twice per find, so WaitTimes is read at 2k and 2k+1 and needs
        // two entries per object.
        StateIndex++;
        if (_Animator) {
            _Animator.SetInteger(HOState, (int)StateIndex);
        }
        int index;
        // One entry is used up per correct find; -1 means no sound for that step.
        if ((index=actionsSFXIndex[actionSFXCount++])!=-1) {
            audioMixer.PlaySfx(index);
        }
        // The puff appears where the object just found was.
        if (_puffParticle) {
            _puffParticle.transform.position = HiddenObjects[IndexNow].transform.position;
            _puffParticle.SetActive(true);
        }
        yield return new WaitForSeconds(WaitTimes[(int)StateIndex]);
        StateIndex++;
        if (_Animator)
        {
            _Animator.SetInteger(HOState, (int)StateIndex);
        }
		
		// The voice time left from the checks above is waited out before the next target.
		yield return new WaitForSeconds(waitTime);
		
       
        UpdateNext();
    }
	
	void MakeHiddenObjects()
	{

		var HO_Count = EasyCount + HardCount;
		GameObject[] inActiveHOObjects = new GameObject[HO_Count];

		int Count = 0;
		int maxCount = EasyObjects.childCount;

		//Collect easy HO objects, delete them from the parent object and store them in inActiveHOObjects
		for (int A=0; A<EasyCount; A++){

			Count = A;
			System.Random rnd = new System.Random();
			// Each picked child is moved to HOObjects, so the rest shift down and maxCount shrinks
			// with them. With 5 children, the first pick is 0..4 and the next 0..3.
			int randValue =rnd.Next(0,maxCount);
			GameObject GO = EasyObjects.GetChild(randValue).gameObject;
			GO.SetActive(true);
            int GO_Index = GO.GetComponent<HO_Hit>().Index;
			inActiveHOObjects[Count] = GO;
			GO.transform.parent = HOObjects;
            maxCount--;
			// A hard object with the same Index is moved out of HardObjects, so it is not also
			// collected.
			DestroyIndex(GO_Index);
		}

		// The hard objects take the slots after the easy ones.
		Count = EasyCount;
		//Collect Hard HO Objects and also store them in inActiveHOObjects
		for(int B=0;B<HardObjects.childCount;B++){  
			GameObject GO = HardObjects.GetChild(B).gameObject;
			GO.SetActive(true);
			// Hard children past the free slots are turned on but not stored.
			if(Count<inActiveHOObjects.Length){
				inActiveHOObjects[Count] = GO;
				Count++;
			}
		}

		//Place the h.o objects with new indecies
		Count =0;
		// For each slot C, finds the object whose Index equals C, so HiddenObjects follows Index,
		// not pick order. A slot with no matching Index keeps its old value.
		for(int C=0;C<inActiveHOObjects.Length;C++){
			Count = C;
			for(int D=0;D<inActiveHOObjects.Length;D++){
				GameObject GO = inActiveHOObjects[D];
				if(GO == null)
					continue;
				if(!(GO.GetComponent<HO_Hit>().Index == Count) )
					continue;
				HiddenObjects[Count] = GO;
				GO.SetActive(true);

				// The first target is highlighted at the start.
				if(FirstHighlightFX!=null && Count ==0)
				{
					ShowHiddenObjectFx(GO);
				}

				break;
			}
		}

	}

    void ShowHiddenObjectFx(GameObject Go) {
        // Sharing the parent and copying localPosition puts the effect on the object.
        FirstHighlightFX.transform.parent = Go.transform.parent;
        FirstHighlightFX.transform.localPosition = Go.transform.localPosition;
        FirstHighlightFX.SetActive(true);
    }

    void DestroyIndex(int Index) {
        for (int i=0; i<HardObjects.childCount; i++) {
            GameObject GO = HardObjects.GetChild(i).gameObject;
            if (GO.GetComponent<HO_Hit>().Index == Index) {
                // Moving it under the controller takes it out of HardObjects, so the later loops
                // skip it.
                HardObjects.GetChild(i).parent = transform;
                break;
            }
        }
    }
	
	public void CheckIndex(int Index)
    {
        // A wrong tap only plays feedback; IndexNow and the counters stay the same.
        if (Index != IndexNow) {
            if (!isFeedbackVOplaying) {
				isFeedbackVOplaying=true;
                StartCoroutine(PlayWrong());
				isFeedbackVOplaying=false;
            }
            return;
        }

        // Compared with the length in UpdateHUD to decide the win.
        nrOfObjectsFound++;
		
		HiddenObjects[IndexNow].SetActive(false);
		PromptObjects[IndexNow].SetActive(false);
		ThumbNailObjects[IndexNow].SetActive(false);

        // The highlight goes away once any target is found.
        if (FirstHighlightFX!=null && FirstHighlightFX.activeSelf) {
            FirstHighlightFX.SetActive(false);
        }

        if (!isFeedbackVOplaying) {
            isFeedbackVOplaying = true;
            StartCoroutine(PlayRight());
            isFeedbackVOplaying = false;
        }
	}
	
	void UpdateNext()
	{
		IndexNow++;
		if(IndexNow>=HiddenObjects.Length)
		{
			// Past the last object, input stays off; PlayWin was already started from UpdateHUD.
			IsActive=false;
		}
		else
		{
			_Time = Time.time;
			IsHiliting=false;
			PromptObjects[IndexNow].SetActive(true);
			ThumbNailObjects[IndexNow].SetActive(true);
			IsActive=true;
		}

        // Each step, including the last, restarts the idle-hint timer.
        TimeSinceLastAction = 0;
	}
	
	void UpdateHUD()
	{
		// Integer percent first: finding the second of 3 gives 2*100/3 = 66, so 0.66.
		float progress =(IndexNow+1)*100/HiddenObjects.Length/100f;
		ProgressBar.fillAmount = progress;
       
        if (nrOfObjectsFound == HiddenObjects.Length) {
            StartCoroutine(PlayWin());
        }
		
	}

    IEnumerator PlayWin() {
		
        // Hides the object that holds the thumbnails.
        ThumbNailObjects[0].transform.parent.gameObject.SetActive(false);
		Dictionary<string, object> properties = new Dictionary<string, object>();
        properties.Add("mini_game", Application.loadedLevelName);
		Analytics.CustomEvent("Game Won", properties);

		DecreaseMusicVolume();

        yield return new WaitForSeconds(5f);
        gameOver = false;
        if(GameManager.Instance){
			GameManager.Instance.GamePlayOver(WinAnimationGameObject);
        }
        // Waits for the time PlayWin returns before going back to the hub.
        yield return new WaitForSeconds(_AudioController.PlayWin(levelNumber));
        //go back to the cabin
        Application.LoadLevel("HUB_Main");
		
		IncreaseMusicVolume();
	}	
	
	void IncreaseMusicVolume()
	{
		// Undoes DecreaseMusicVolume; unpaired calls would leave the volume off.
		audioMixer.MusicVolume*=2.0f;
	}
	
	void DecreaseMusicVolume()
	{
		audioMixer.MusicVolume/=2.0f;
	}
}
