/*
 * Each frame, sets an AudioSource's volume to its base level times the GameManager music or sfx
 * setting, chosen by IsMusic. MuteMe and UnMuteMe switch the base between 0 and Level.
 */
using UnityEngine;

public class AudioLevelManager : MonoBehaviour {

	public float Level;
	public bool	IsMusic;

	private float _CurrentLevel;
	private AudioSource	_Audio;
	private GameManager _GameManager;

	// Use this for initialization
	void Start () {

		_Audio	= GetComponent<AudioSource>();

		if (_Audio)
		{
			_Audio.volume = Level;
		}

		_CurrentLevel = Level;
	}

	//Update is called once per frame
	void Update () {



		if (GameManager.Instance && _Audio)
		{
			if (IsMusic)
			{
				// Level 0.5 with MusicVolume 0.8 gives 0.4.
				_Audio.volume = _CurrentLevel * GameManager.Instance.MusicVolume;
			}
			else 
			{
				_Audio.volume = _CurrentLevel * GameManager.Instance.SfxVolume;
			}

		}
	}

	void MuteMe ()
	{
		_CurrentLevel = 0.0f;
	}

	void UnMuteMe ()
	{
		_CurrentLevel = Level;
	}

	void OnEnable ()
	{
		// Re-enabling restores the base level, which undoes any earlier MuteMe.
		_Audio	= GetComponent<AudioSource>();
		
		if (_Audio)
		{
			_Audio.volume = Level;
		}
		
		_CurrentLevel = Level;
	}
}
