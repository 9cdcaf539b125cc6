/*
 * Drives one tappable animal in the listening game. The controller sends it PlaySound, ShowHelp,
 * UpdateCycles and HideAllStatus by message, and Update checks taps on RenderObject and reports
 * RightTap or WrongTap to the parent controller. A tap counts as right while IsActive is set, and
 * PlaySound sets it, so the animal last sent PlaySound is the answer. MakeItRight plays the right
 * sound, the tap animation and a glowing replay of the animal sound.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Play sound on tap and do certain motion along.
/// </summary>
public class Sound_Player : MonoBehaviour {
			
	public GameObject Character;
	
	public Color32 HighLightColorFrom;
	public Color32 HighLightColorTo;
	
	public string DefaultAnimation;
       public string OnTapAnimation;

	public float HelperStayTime = 5f;
	public float WrongStatusStay = 3f;
	
	public int animalSFXIndexFromAudioMixer;
	
	public TextMesh Counter;

	public AudioClip[] Sounds;
	
	public bool RandomSelect;
	
	public GameObject Helper;
	public GameObject RightStatus;
	public GameObject WrongStatus;
	
	/// <summary>
	/// Extra-play count shown in Counter; UpdateCycles raises it, and each right tap lowers it
	/// without going below zero.
	/// </summary>
	int SoundCounter;
	int PlayCounter;
	int CurrentIndex;
	
	
	/// <summary>
	/// IsClicked blocks taps for a second after a right tap; IsActive marks this animal as the
	/// answer to the current round.
	/// </summary>
	bool IsClicked;
	bool IsActive;
	bool IsWrong;
	
	public GameObject RenderObject;
	
	InputController _InputController;
	Animator _Animator;	
	AudioController _AudioController;
	AudioMixer audioMixer;
	
	/// <summary>
	/// True while the clip started by PlaySound is still sounding; RepeatAnimalSound waits on it.
	/// </summary>
	bool isPlaying;
	
	GameManager gameManager;
	
	public shaderGlow glow;
	
	void Start ()
	{
		_InputController = GameObject.FindWithTag("InputController").GetComponent<InputController>();
	
		_AudioController = GameObject.Find("AudioController").GetComponent<AudioController>();
		_Animator = Character.GetComponent<Animator>();
		audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();
		CurrentIndex = 0;
		
		if (Helper) {
			Helper.SetActive(false);
		}
		
		if (RightStatus) {
			RightStatus.SetActive(false);
		}
		
		if (WrongStatus) {
			WrongStatus.SetActive(false);
		}
		
		// Falls back to the first SkinnedMeshRenderer under Character as the tap target.
		if(RenderObject == null) {
			RenderObject = Character.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
		}
		
		if (_Animator && DefaultAnimation != string.Empty) {
			_Animator.SetTrigger(DefaultAnimation);
		}	
		
		IsActive = false;
	}
	
	/// <summary>
	/// Static gameover bool, isPaused bool
	/// </summary>
	void Update ()
	{
		// Taps are ignored unless the controller has a live round, so nothing registers during the
		// intro or the praise.
		if (!SoundGameController.Active) {
			return;
		}
		
		if(GameManager.Instance && GameManager.Instance.GameIsPaused) return;		
	
		if (SoundGameController.gameOver) {
			IsActive = false;
			
		}
		
		if (IsClicked) {
		
			return;
		}
		
		// IsActive is cleared and IsClicked set at once, so one tap starts MakeItRight only once
		// and a tap while it runs is no wrong answer.
		if (_InputController.OnTapped(RenderObject)) {
			if (IsActive) {
				IsActive = false;
				IsClicked = true;
				HelperOff();
				StartCoroutine("MakeItRight"); //Hot fix
			} else if (!IsClicked) {
				transform.parent.SendMessage("WrongTap");
			}
		}
	}
	
	/// <summary>
	/// Sets the idle trigger again each time the animal is reactivated, because ChooseRandomObjects
	/// switches objects off and on.
	/// </summary>
	void OnEnable() {
       _Animator = Character.GetComponent<Animator>();    
		if (_Animator && DefaultAnimation != string.Empty) {
			_Animator.SetTrigger(DefaultAnimation);
		}
   }
		
   /// <summary>
   /// Makes this animal the round's answer and publishes its clip length; FinishAnimalSound clears
   /// isPlaying once that length has passed.
   /// </summary>
   void PlaySound ()
	{
		isPlaying = true;
		IsClicked = false;
		IsActive = true;
		CurrentIndex = 0;
		
		SoundGameController.animalSFXLength = audioMixer.PlaySfx2Overlap(animalSFXIndexFromAudioMixer);
		StartCoroutine(FinishAnimalSound());
	}
	
	IEnumerator FinishAnimalSound() {
		yield return new WaitForSeconds(SoundGameController.animalSFXLength);
		isPlaying = false;
	}

	IEnumerator RestoreToIdle() {
		yield return new WaitForSeconds(SoundGameController.animalSFXLength); //animalSFXLength
		_Animator.SetTrigger(DefaultAnimation);
	}
	
	void ShowHelp ()
	{
		_AudioController.PlayTutorial();
		StartCoroutine(HelperWait());
	}
	
	void ShowRight ()
	{
		audioMixer.PlaySfx(21);		
	}
	
	void ShowWrong ()
	{
		audioMixer.PlaySfx(20);
	}
	
	void HideAllStatus ()
	{
		Helper.SetActive(false);
		WrongStatus.SetActive(false);
	}
	
	void UpdateCycles (int Cycles)
	{
		SoundCounter += Cycles;
		UpdateCounter();
	}
	
	void UpdateCounter ()
	{
		Counter.text = SoundCounter.ToString();
	}
	
	IEnumerator HelperWait ()
	{				
		yield break;    
	}
	
	void HelperOff ()
	{}
	
	IEnumerator WrongWait ()
	{
		IsWrong = true;
		WrongStatus.SetActive(true);
		yield return new WaitForSeconds(WrongStatusStay);
		WrongStatus.SetActive(false);
		IsWrong = false;
	}
	
	public void SetGlowState(bool on) {
		if(on) {
			glow.lightOn();
		}
		else {
			glow.lightOff();
		}
	}	
	
	/// <summary>
	/// Waits for the right-answer clip, then starts the replay and the tap animation, reports
	/// RightTap and hides every sibling's status; IsClicked then blocks taps for one more second.
	/// </summary>
	IEnumerator MakeItRight ()
	{
		glow.lightOn();
		
		yield return new WaitForSeconds(audioMixer.PlaySfx2(21)); //This is right sound index
		
		StartCoroutine(RepeatAnimalSound());
		
		if (_Animator && OnTapAnimation != string.Empty) {
	            _Animator.SetTrigger(OnTapAnimation);
         }
         StartCoroutine(RestoreToIdle());
	
		transform.parent.gameObject.SendMessage("RightTap");
		IsActive = false;
		IsClicked = true;
		
		transform.parent.BroadcastMessage("HideAllStatus");
		
		SoundCounter--;
		if(SoundCounter < 0) {
			SoundCounter = 0;
		}
		UpdateCounter();
		
		yield return new WaitForSeconds(1);
		
		IsClicked = false;
	}
	
	/// <summary>
	/// Waits until the first play of the clip ends so the replay does not overlap it, and turns the
	/// glow off once the replay is done.
	/// </summary>
	IEnumerator RepeatAnimalSound() {
	
		while(isPlaying) {	
			yield return new WaitForSeconds(0f);
		}
	
		SoundGameController.animalSFXLength = audioMixer.PlaySfx2Overlap(animalSFXIndexFromAudioMixer);
		
		yield return new WaitForSeconds(SoundGameController.animalSFXLength); //animalSFXLength
		glow.lightOff();
		
	}
}
