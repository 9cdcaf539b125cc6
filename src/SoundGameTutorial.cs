/*
 * Shows and hides the first-level tutorial pointer and plays its voice clips through the
 * AudioMixer. While the pointer is shown, Update plays an encouragement clip about every 17
 * seconds. SoundGameController calls ShowTutorialAt, HideTutorial and the two play methods, and it
 * waits for the lengths they return.
 */
using UnityEngine;
using System.Collections;

public class SoundGameTutorial : MonoBehaviour {
	
	public GameObject tutorialGO;
	private bool isTutorialPlaying;
		
	public int correctSfxIndexRangeMin; //Not using currently from mini game Minigame/SoundGame/GameController.Within
	public int correctSfxIndexRangeMax;
	
	public int encourage1AudioIndex;
	public int encourage3AudioIndex;
	public int tutorial3AudioIndex;
	
	AudioMixer audioMixer;
	System.Random random;
	
	void Start () {
		
		isTutorialPlaying = false;
		
		tutorialGO.SetActive(false);
		random = new System.Random();
		audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();
	}
	
	/// <summary>
	/// Seconds since the last encouragement; ShowTutorialAt does not reset it.
	/// </summary>
	float waitTimer;
	void Update () {
		
		if(!isTutorialPlaying) return;
		
		//Use to play encourage1 wait Sound after certain period
		if(waitTimer > 17) {
			waitTimer = 0;
			audioMixer.PlaySfx(encourage1AudioIndex);
		}		
		
		waitTimer += Time.deltaTime;
	}
	
	public void ShowTutorialAt(Vector3 tutPosition) {
		
		isTutorialPlaying = true;
		
		tutorialGO.SetActive(true);
		tutorialGO.transform.position = tutPosition;
	}
	
	public void HideTutorial() {
		
		isTutorialPlaying = false;
		
		tutorialGO.SetActive(false);
	}
	
	public float PlayTutorialCorrectSfx() {
		
		StartCoroutine(TutorialCorrectSfx());
		// Returns the lengths of the correctSfxIndexRangeMax and tutorial3AudioIndex clips plus
		// one second; the coroutine plays the tutorial3 clip 0.1 s after the call.
		return audioMixer.AudioObjects[correctSfxIndexRangeMax].length + 
			audioMixer.AudioObjects[tutorial3AudioIndex].length + 1f;
	}
	IEnumerator TutorialCorrectSfx() {

		int correctIndex = correctSfxIndexRangeMax;
		
		yield return new WaitForSeconds(0.1f);
		audioMixer.PlaySfx(tutorial3AudioIndex);
	}
	
	public float PlayTutorialWrongSfx() {
		
		// The value PlaySfx2 returns is used by the caller as a wait length.
		return audioMixer.PlaySfx2(encourage3AudioIndex);
	}
}
