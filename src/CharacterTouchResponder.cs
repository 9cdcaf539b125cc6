/*
 * Gives feedback on a goat or memory piece: glow highlights, animation changes and sound effects.
 * Unless the game is paused, taps and long taps on objectWithRenderer are passed to the static
 * MemoryGameController.objectTappedEvent. ChangeState is the reaction while a sequence plays back,
 * and RespondToTap is the reaction to a player's tap. Highlights use glowSprite when one is
 * assigned and fall back to the shaderGlow component otherwise.
 */
using UnityEngine;
using System.Collections;

public class CharacterTouchResponder : MonoBehaviour
{

	InputController inputController;
	public GameObject objectWithRenderer;
	GoatAnimationStateController goatAnimator;
	MemoryPieceAnimationStateController pieceController;
	AudioSource audioSource;
	AudioMixer audioMixer;

	public Color highlightFromColor;
	public Color highlightToColor;
	
	public int sfxIndexInAudioMixer = 1;
	public AudioClip[] audioClips;

	shaderGlow glow;
	GameManager gameManager;
	public GameObject glowSprite;
	public GameObject shakeParticle;

	void Start ()
	{
		inputController = GameObject.FindWithTag ("InputController").GetComponent<InputController>();
		audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();

		goatAnimator = GetComponent<GoatAnimationStateController> ();
		// A goat with no renderer object set has its taps tested against this GameObject itself.
		if (goatAnimator && objectWithRenderer == null) {
			objectWithRenderer = gameObject;
		}
		
		pieceController = GetComponent<MemoryPieceAnimationStateController>();

		glow = gameObject.GetComponent<shaderGlow> ();
		if(shakeParticle)
		{
			shakeParticle.SetActive(false);
		}
	}

	public void ChangeState ()
	{
		if (goatAnimator) {
			goatAnimator.SetState (GoatAnimationStateController.GoatAnimationState.ShakingHead, false);
			audioMixer.PlaySfx(sfxIndexInAudioMixer);
			// The glow lasts for the length of audioClips[1] plus one second, so audioClips needs
			// at least two entries; a 1.5 s clip gives 2.5 s.
			StartCoroutine (Highlight (audioClips [1].length + 1));

		} else {
			// With no goat animator, the object is treated as a memory piece: it rotates and glows
			// for two seconds.
			pieceController.Rotate ();
			audioMixer.PlaySfx(sfxIndexInAudioMixer);
			StartCoroutine (Highlight (2));
		}
	}

	public void HightlightOnTutorial()
	{
		StartCoroutine(Highlight(2.5f));
	}

	/// <summary>
	/// Unlike Highlight this has no timer, so the glow stays until it is called again with false,
	/// as the tutorial in MemoryGameController does.
	/// </summary>
	public void SetGlowState(bool on)
	{
		if (glowSprite != null) 
		{
			glowSprite.SetActive (on);
		}
		else
		{
			if(on)
				glow.lightOn();
			else
				glow.lightOff();
		}
	}

	public void RespondToTap()
	{
		if (goatAnimator) 
		{
			goatAnimator.SetState(GoatAnimationStateController.GoatAnimationState.Bleating, false);
		}
		if (pieceController) {
			pieceController.Rotate ();
			if(shakeParticle)
			{
				shakeParticle.SetActive(true);
			}
		}

		// Index 21 is fixed and ignores sfxIndexInAudioMixer.
		audioMixer.PlaySfx2Overlap(21);
	}

	IEnumerator Highlight (float length)
	{
		if (glowSprite != null) 
		{
			glowSprite.SetActive(true);
			yield return new WaitForSeconds(length);
			glowSprite.SetActive(false);
		}
		else
		{
			if(glow == null)
			{
				yield break;
			}
			glow.lightOn();
		  	yield return new WaitForSeconds (length);
			glow.lightOff();
		}
	}

	void Update ()
	{
		if (GameManager.Instance && GameManager.Instance.GameIsPaused) 
			return;

		// fire off the tapped event for the memory game
		if (inputController.OnTapped (objectWithRenderer))
		{
			if (MemoryGameController.objectTappedEvent != null) {
				MemoryGameController.objectTappedEvent (gameObject);	
			}
		}

		// A long tap raises the same event as a tap.
		if (inputController.OnLongTapped (objectWithRenderer)) {
			if (MemoryGameController.objectTappedEvent != null) {
				MemoryGameController.objectTappedEvent (gameObject);	
			}
		}
	}

}
