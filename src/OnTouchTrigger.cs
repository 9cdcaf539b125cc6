/*
 * Plays a touch animation and sound on a soundboard object when it is tapped. Update reads taps
 * only while SoundBoardController.Active is set and the game is not paused. A tap starts
 * TriggerTouch, which fires TouchTrigger, waits SoundDelayTime, plays the clip, waits for the time
 * PlaySfx2 returns and then fires DefaultTrigger again. IsPlaying blocks new taps for the whole
 * sequence; for example, a delay of 0.5 and a returned 2 ignore taps for 2.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class OnTouchTrigger : MonoBehaviour 
{
    public string		DefaultTrigger	; // trigger when idle / play
    public string		TouchTrigger	; // trigger when touched / pressed
    public GameObject _Renderer;
    public float		SoundDelayTime	; // how long before the sound starts playing from if there is animation that does certain action to trigger the sound, eh?
    public int			indexToClipInAudioMixer;
    private bool		IsPlaying;
    private Animator	_Animator;
    private AudioMixer audioMixer;
    private InputController InputControl;
    private GameManager gameManager;

    /// <summary>
    /// Looks up the InputController by tag on first use and caches it, so Update works even if it
    /// runs before anything else sets the field.
    /// </summary>
    public InputController _InputControl
    {
        get {
            if (InputControl == null)
                InputControl = GameObject.FindWithTag("InputController").GetComponent<InputController>();
            return InputControl;
        }
    }
    void Start ()
    {
        _Animator = GetComponent<Animator>();
        audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();

        // Objects without an Animator still play their sound; only the triggers are skipped.
        if (_Animator)
        {
            _Animator.SetTrigger(DefaultTrigger);
        }
    }
    void Update ()
    {
        if (!SoundBoardController.Active)
            return;

        if (GameManager.Instance && GameManager.Instance.GameIsPaused)
            return;

		if(_InputControl.OnTapped(_Renderer))
		{
			if(!IsPlaying)
			{
				StartCoroutine(TriggerTouch ());
			}
		}
    }

    IEnumerator TriggerTouch()
    {
        IsPlaying = true;
        if (_Animator)
            _Animator.SetTrigger(TouchTrigger);
        yield return new WaitForSeconds(SoundDelayTime);
        // The sound starts only after SoundDelayTime, so it can line up with a moment in the touch
        // animation.
        yield return new WaitForSeconds(audioMixer.PlaySfx2(indexToClipInAudioMixer));
        if (_Animator)
            _Animator.SetTrigger(DefaultTrigger);
        IsPlaying = false;
    }
}
