/*
 * Plays voice clips by index from the AudioMixer's AudioObjects. The layout is intro at 0,
 * tutorial at 1, then contiguous wrong, right, follow-up and level-win blocks sized by the
 * inspector counts. The public Play methods return how long the caller should wait, and they start
 * coroutines that chain clips using the length that PlaySfx2 returns.
 */
using UnityEngine;
using System.Collections;

public class AudioController : MonoBehaviour {


	public float		MusicVolume;
	public float		SoundVolume;
	public bool			MusicOnStart;
	public bool			IntroOnStart;
	public bool			IgnoreIntro;
	private System.Random RandomGenerator;
	private AudioMixer	audioMixer;
	public int			WrongClipsCount;
	public int			RightClipsCount;
	public int			FollowupClipsCount;
	public int			LevelWinClipsCount;
	public int			WinMusicIndex;
	private int			introClipIndex;
	private int			tutorialClipIndex = 1;
	private int			wrongClipsIndexStart;
	private int			rightClipsIndexStart;
	private int			followUpClipsIndexStart;
	private int			levelWinClipsIndexStart;
	public GameObject	Loader;
	private Coroutine	congratsFollowup;


	void Awake()
	{
		introClipIndex = 0;
		tutorialClipIndex = 1;
		audioMixer		= GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();

		if (MusicOnStart)
		{
			PlayMusic ();
		}

		if (IntroOnStart)
		{
			PlayIntro ();
		}

		// Wrong clips start at 2. For example, counts 3, 4 and 2 give wrong 2–4, right 5–8,
		// follow-up 9–10 and level-win from 11.
		wrongClipsIndexStart	= introClipIndex + tutorialClipIndex + 1;
		rightClipsIndexStart	= wrongClipsIndexStart + WrongClipsCount;
		followUpClipsIndexStart	= rightClipsIndexStart + RightClipsCount;
		levelWinClipsIndexStart	= followUpClipsIndexStart + FollowupClipsCount;
		
		RandomGenerator		= new System.Random();                         // initalize random number generator

		Loader.SetActive (false);
	}


	public void PlayMusic ()
	{
	}

	public float PlayIntro ()
	{
		// In the editor with IgnoreIntro set, nothing plays and the caller waits 0.
		if (IgnoreIntro && Application.isEditor)
		{
			return 0;
		}

		float Length = audioMixer.AudioObjects[introClipIndex].length;
		StartCoroutine (IntroTutorial ());

		// The intro length plus one second of padding.
		return Length + 1;
	}

	public float PlayWin (int levelNumber)
	{
		// The music fades out at 0.2 a second and stops here. WinLevel sets MusicVolume back to full
		// after the win clip.
		audioMixer.FadeMusic (0.2f);

		float length = 0.0f;

		if (LevelWinClipsCount > 0)
		{
			// levelNumber is 1-based, so level 2 reads levelWinClipsIndexStart + 1.
			length = audioMixer.AudioObjects[levelWinClipsIndexStart + levelNumber - 1].length;
		}

		length += audioMixer.AudioObjects [WinMusicIndex].length;

		StartCoroutine (WinLevel (levelNumber));

		// The extra 2 covers the initial wait in WinLevel.
		return length + 2;
	}

	IEnumerator WinLevel (int levelNumber)
	{
		yield return new WaitForSeconds (2);

		int levelCompletionSFXno = levelWinClipsIndexStart + (levelNumber - 1);


		// The first level-3 completion sets the game flag and plays fixed index 34 instead of the
		// level's win clip.
		if (levelNumber == 3) {
			if (!GameManager.Instance.CharacterAlreadyCompletedLevel3) {
				GameManager.Instance.CharacterCompletedLevel3FirstTime = true;
				levelCompletionSFXno = 34;
			}

		}
		
		// Waits for the win clip, then restores music, shows Loader and plays the win music.
		yield return new WaitForSeconds(audioMixer.PlaySfx2Overlap(levelCompletionSFXno));

		audioMixer.MusicVolume = 1.0f;
		Loader.SetActive (true);

		yield return new WaitForSeconds(audioMixer.PlaySfx2(WinMusicIndex));
	}

	IEnumerator IntroTutorial ()
	{
		yield return new WaitForSeconds(audioMixer.PlaySfx2(introClipIndex));
	}

	public float PlayTutorial ()
	{
		return audioMixer.PlaySfx2(tutorialClipIndex);
	}

	public float PlayWrong ()
	{
		if (WrongClipsCount == 0)
		{
			return 0.0f;
		}

		// System.Random.Next excludes the upper bound, so the result is 0 to WrongClipsCount - 1.
		int ClipNo				= RandomGenerator.Next (0, WrongClipsCount);

		return audioMixer.PlaySfx2(wrongClipsIndexStart + ClipNo);
	}

	public float PlayCongratsFollowup ()
	{
		RandomGenerator = new System.Random();
		if (RightClipsCount == 0)
		{
			return 0.0f;
		}

		int FollowupClipNo		= 0;
		int RightClipNo			= RandomGenerator.Next (0, RightClipsCount);
		// The returned length covers the right clip plus the follow-up, matching the chain in
		// CongratsFollowup.
		float Length			= audioMixer.AudioObjects[rightClipsIndexStart + RightClipNo].length;

		if (FollowupClipsCount > 0)
		{
			FollowupClipNo		= RandomGenerator.Next (0, FollowupClipsCount);
			Length				+= audioMixer.AudioObjects[followUpClipsIndexStart + FollowupClipNo].length;
		}

		if (congratsFollowup != null)
			StopCoroutine (congratsFollowup);
		congratsFollowup = StartCoroutine (CongratsFollowup (RightClipNo, FollowupClipNo));

		return Length;
	}

	public float PlayCongrats ()
	{
		if (RightClipsCount == 0)
		{
			return 0.0f;
		}
		
		int RightClipNo			= RandomGenerator.Next (0, RightClipsCount);
		float Length			= audioMixer.AudioObjects[rightClipsIndexStart + RightClipNo].length;

		StopCoroutine ("Congrats");
		StartCoroutine (Congrats (RightClipNo));

		return Length;
	}

	IEnumerator CongratsFollowup(int Right, int Follow)
	{
		// The follow-up starts only after the right clip's length has elapsed.
		yield return new WaitForSeconds(audioMixer.PlaySfx2(rightClipsIndexStart + Right));
		audioMixer.PlaySfx2(followUpClipsIndexStart + Follow);
	}
	
	IEnumerator Congrats (int Right)
	{
		yield return new WaitForSeconds(audioMixer.PlaySfx2(rightClipsIndexStart + Right));
	}

	public float PlayTry ()
	{
		// The integer Random.Range excludes its maximum. With FollowupClipsCount 0 it returns 0,
		// the check fails, and nothing plays.
		int rint		= Random.Range(0, FollowupClipsCount);

		if (rint < FollowupClipsCount)
		{
			return audioMixer.PlaySfx2(followUpClipsIndexStart + rint);
		}
		return 0;
	}

	public void StopSound ()
	{
	}

}
