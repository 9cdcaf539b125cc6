/*
 * Moves a pointer object to a given position for each tutorial step. While the pointer shows, it
 * replays an encouragement clip every 17 seconds. It plays correct and wrong audio and returns
 * durations that callers wait on.
 */
using UnityEngine;
using System.Collections;
using System;

public class MemoryGameTutorial : MonoBehaviour
{
	public GameObject tutorialGO;
	bool  isTutorialPlaying=false;

	public int correctSfxIndexRangeMin;
	public int correctSfxIndexRangeMax;

	public int encourage1AudioIndex;
	public int encourage3AudioIndex;
	
	public int tutorial3AudioIndex;
	
	AudioMixer audioMixer;
	System.Random random;

	float waitTimer=0;


	void Start ()
	{
		isTutorialPlaying=false;
		tutorialGO.SetActive(false);
		random = new System.Random();
		audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();
	}
	
	void Update ()
	{
		if (!isTutorialPlaying)
		{
			return;
		}

		//Play the tutorial voice over after every Nsec, if player doesnt respond
		if(waitTimer > 17)
		{
			waitTimer=0;
			audioMixer.PlaySfx(encourage1AudioIndex);
		}
		// The timer only runs while the pointer shows. ShowTutorialAt and HideTutorial do not
		// reset it, so time carries over between steps.
		waitTimer += Time.deltaTime;
	}

	public void ShowTutorialAt(Vector3 tutPosition)
	{
		isTutorialPlaying = true;
		tutorialGO.SetActive(true);
		tutorialGO.transform.position = tutPosition;
	}

	public void HideTutorial()
	{
		isTutorialPlaying = false;
		tutorialGO.SetActive(false);
	}
		

	
	//this fucntion will play the correct sound effect followed by the tutorial voice
	public float PlayTutorialCorrectSfx()
	{
		StartCoroutine(TutorialCorrectSfx());
		
		// The returned wait adds the clip at correctSfxIndexRangeMax, not the one picked at
		// random, to the tutorial3 clip and one second.
		return audioMixer.AudioObjects[correctSfxIndexRangeMax].length + audioMixer.AudioObjects[tutorial3AudioIndex].length + 1;
	}

	IEnumerator TutorialCorrectSfx()
	{
		// Next excludes its upper bound, so the +1 lets the max be picked; min 4 and max 6 can
		// yield 4, 5 or 6.
		int correctIndex = random.Next(correctSfxIndexRangeMin,correctSfxIndexRangeMax+1);
		yield return new WaitForSeconds(audioMixer.PlaySfx2(correctIndex));
		
		audioMixer.PlaySfx(tutorial3AudioIndex);
	}

	public float PlayTutorialWrongSfx()
	{
		return audioMixer.PlaySfx2(encourage3AudioIndex);
	}


	public float PlayTapCorrectSfx()
	{
		int correctIndex = random.Next(correctSfxIndexRangeMin,correctSfxIndexRangeMax+1);
		return audioMixer.PlaySfx2(correctIndex);
	}
}
