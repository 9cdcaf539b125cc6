/*
 * Plays a sound effect through the tagged AudioMixer whenever the attached Button is clicked, with
 * toggle buttons alternating between two clips. InitMe runs on both Start and OnEnable and uses
 * null checks so the mixer is looked up and the listener added only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSounds : MonoBehaviour {
	
	public bool IsToggle;
	public int OnTouchClip;
	public int OnToggledClip;
	
	private bool Toggled;
	
	private GameManager _GameManager;
	private AudioMixer _Audio;
	
	private Button _Button;
	
	void Start () {
		InitMe();	
	}


	void OnEnable() {
		InitMe();
	}

	void Update () {
		
	}
	
	void OnClick() {
		if(IsToggle == true) {
			if(_Audio) {
				// Toggled starts false, so the first click plays OnTouchClip, the second
				// OnToggledClip, and so on.
				if(Toggled== true) {
					_Audio.PlaySfx(OnToggledClip);
				} else {
					_Audio.PlaySfx(OnTouchClip);
				}
				
				Toggled=!Toggled;
			}
		} else {
			if(_Audio) {
				Toggled =! Toggled;
				_Audio.PlaySfx(OnTouchClip);
			}
		}
	}
	
	void InitMe() {
		if(!_Audio) {
			GameObject AudioControl = GameObject.FindWithTag("AudioMixer");
			if(AudioControl) {
				_Audio = AudioControl.GetComponent<AudioMixer>();
			}
		}
		
		if(!_Button) {
			_Button = GetComponent<Button>();
			_Button.onClick.AddListener(()=>{OnClick();});
		}
	}
}
