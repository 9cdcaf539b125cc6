using UnityEngine;
using System.Collections;

public class SleepingScripts : MonoBehaviour {

	//This will be toggles so that the objects using this script can decide which objects should be sleeping and which should be awake
	public GameObject[] objectsEnabledToSleep;
	public GameObject[] objectsDisabledToSleep;

	//there are some objects that aren't visible and just dissapear after the game has ended
	public bool willSleepVisible;
	private Animator animator;
	public string sleepTrigger;
	public float animationSpeed = 0.25f;
	public Vector3 SleepPos;
	public Vector3 sleepRotation;
	public Vector3 sleepScale;
	public bool willAnimatorSpeedChange;

	public AudioClip goodNightClip;
	public int soundIndexIntoMixer = -1; //just to gice the option of passing it with the inspector
	AudioController audioController;
	AudioMixer audioMixer;

	// Use this for initialization
	void Start () {
		if(willSleepVisible){
			animator = gameObject.GetComponent<Animator>();
		} 
		audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Sleep is only reached by name, through a message or an inspector hook; playGoodnight is
	/// never read, so the clip always plays. Random.Range with ints excludes the upper bound, so
	/// the random pick is mixer index 5 or 6.
	/// </summary>
	void Sleep(bool playGoodnight){

		if(soundIndexIntoMixer != -1){
			StartCoroutine(PlayGoodNight(soundIndexIntoMixer));
		}
		else{
			//pick a random sleep noise
			StartCoroutine(PlayGoodNight(Random.Range(5,7)));
		}
		
	}

	
	/// <summary>
	/// The character is hidden now, but it is only deactivated after the 0.5 second wait, because
	/// deactivating it first would stop this coroutine.
	/// </summary>
	IEnumerator PlayGoodNight(int Index){
		
		//hide the character
		if(willSleepVisible && sleepTrigger != string.Empty){
			//do nothing yet
		}else{
			// A visible sleeper with a trigger keeps its renderer and animates instead, so this
			// path needs a SkinnedMeshRenderer in a child.
			gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
		}
	
		foreach(GameObject enableObject in objectsEnabledToSleep){
			enableObject.SetActive(true);
		}

		foreach(GameObject disableObject in objectsDisabledToSleep){
			disableObject.SetActive(false);
		}
				
		// Vector3.zero in SleepPos, sleepScale or sleepRotation means leave that value unchanged,
		// so an exact zero can never be set through these fields.
		if(willSleepVisible && sleepTrigger != string.Empty){
			animator.SetTrigger(sleepTrigger);
			if(SleepPos!=Vector3.zero){
				transform.position = SleepPos;
			}
			if(sleepScale!=Vector3.zero){
				transform.localScale = sleepScale;
			}
			if(sleepRotation !=Vector3.zero){
				transform.eulerAngles = sleepRotation;
			}
			if(willAnimatorSpeedChange){
				animator.speed = animationSpeed;
			}
		}
		yield return new WaitForSeconds(0.5f);
		audioMixer.PlaySfx2(Index);
		if(willSleepVisible && sleepTrigger != string.Empty){
			
		}else{
			// The counter below still runs in the same frame, since SetActive(false) only halts
			// the coroutine at its next yield.
			gameObject.SetActive(false);
		}	


		// Every sleeper counts once toward the shared static total, whether it hides or stays
		// visible.
		GoodnightGamecontroller.objectsSlept++;
		
	}

}
