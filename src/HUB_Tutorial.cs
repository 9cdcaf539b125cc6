using UnityEngine;
using System.Collections;

/// <summary>
/// Displays the tutorial on the HUB level
/// </summary>
public class HUB_Tutorial : MonoBehaviour 
{
	public GameObject TutorialGO;
	
	public string RightTrigger;
	public string LeftTrigger;
	
	// Animation triggers for switching between tutorial animations
	public string HideTrigger;
	
	float CurrentTime;
	
	public float SwipeWaitTime =5f;
	public float TutorialWaitTime = 5f;
	
	Animator _Animator;
	
	bool IsAnimating;
	
	GameManager _GameManager;
	InputController _InputController;
	AudioMixer _AudioMixer;

	/// <summary>
	/// Sets the tutorial's animator component and hides the tutorial
	/// also gets the audio mixer and the input controller
	/// </summary>
	void Start () 
	{
		_Animator = TutorialGO.GetComponent<Animator>();
		
		 _AudioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();
		// The tutorial starts hidden, and this script never shows it again.
		_Animator.SetTrigger(HideTrigger);
		_InputController = GameObject.FindGameObjectWithTag("InputController").GetComponent<InputController>();
		// CurrentTime and IsAnimating are set here but are never read in this class.
		CurrentTime = Time.time;
		
		IsAnimating=false;
	}
	
	/// <summary>
	/// Called every frame, not used.
	/// </summary>
	void Update () 
	{		
	}
	
	/// <summary>
	/// Not used.
	/// </summary>
	void PlayVoice(int Index)
	{
	}
	
	/// <summary>
	/// Plays a specific tutorial voice then hides the tutorial
	/// </summary>
	IEnumerator TutorialVoice(int Index)
	{
		// Waits for the length that PlaySfx2Overlap returns for this voice, then plays clip 7 and
		// hides the tutorial.
		yield return new WaitForSeconds(_AudioMixer.PlaySfx2Overlap(Index));
		_AudioMixer.PlaySfx2Overlap(7);	// Plays the background voice of the HUB
		_Animator.SetTrigger(HideTrigger);	// Triggers the hide animation
	}
}
