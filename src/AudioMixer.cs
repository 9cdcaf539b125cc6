/*
 * Mixes music on two AudioSources on this object and sound effects on the AudioSources of three
 * child objects, each scaled by a global level. CollectAudioSources binds the channels and must
 * run before any play or fade call. Awake does this in play mode after swapping voice clips for
 * the current language, and OnEnable does it in the editor. Each frame, Update copies the music
 * and effect levels from GameManager.Instance and, unless a fade has set Fading, resets both music
 * channels to MusicLevel * MusicVolume. The effect methods use the first idle channel of the
 * three.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Runs OnEnable in the editor, so the channels are bound outside play mode too.
/// </summary>
[ExecuteInEditMode]

public class AudioMixer : MonoBehaviour
{
    
    /// <summary>
    /// Global music level, copied from GameManager each frame; multiplied by MusicVolume it gives
    /// each music channel's volume.
    /// </summary>
    public float MusicLevel;
    /// <summary>
    /// Global effect level; each effect plays at VolumeLevels[TrackNo] times this.
    /// </summary>
    public float SfxLevel;

    public GameObject PlayerObject;
    public float PlayerVolume;



    /// <summary>
    /// MusicTracks, MusicLoops and MusicAtStart are parallel arrays indexed by track number; the
    /// other two must be at least as long as MusicTracks.
    /// </summary>
    public AudioClip[] MusicTracks;
    public bool[] MusicLoops;
    public bool[] MusicAtStart;
    public float MusicVolume;

    public GameObject SfxObject01;
    public GameObject SfxObject02;
    public GameObject SfxObject03;

    /// <summary>
    /// AudioObjects and VolumeLevels are parallel: one track number indexes both.
    /// </summary>
    public AudioClip[] AudioObjects;
    public float[] VolumeLevels;

    GameObject GameControl;
    AudioSource MusicChannel01;
    AudioSource MusicChannel02;
    AudioSource SfxChannel01;
    AudioSource SfxChannel02;
    AudioSource SfxChannel03;

    /// <summary>
    /// Levels captured in CollectAudioSources; MusicOn and SfxOn restore these values.
    /// </summary>
    float ActMusicVolume;
    float ActSfxVolume;

    int AudioCount;
    /// <summary>
    /// True while a fade coroutine runs, so that UpdateMusicVolumes does not overwrite the channel
    /// volumes during the fade.
    /// </summary>
    bool Fading;
    int currentTrackNo = -1;

	Localization _Localization;

    private static bool defaultLanguageGer = true;

    void OnEnable()
    {
        if (Application.isEditor && !Application.isPlaying)
        {
            CollectAudioSources();
        }
    }

    void Awake()
    {
		// Voice clips are swapped before the channels are bound and the start music begins.
		if (Application.isPlaying) 
		{
			_Localization = GetComponent<Localization>();
			if(_Localization)
			{
				SetLocalization();
			}
			

			CollectAudioSources();
			SetPlayerVolume();
		}
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
		if(GameManager.Instance) 
		{
            UpdateMusicVolumes();
			UpdateSfxVolumes();
		}
    }

    void SetLocalization()
    {
		if(GameManager.Instance == null) return;

        string s = _Localization.GetFolder(GameManager.Instance.languageIndex);
        // An empty folder leaves every clip as assigned.
        if (s.Length > 0)
        {
            for (int i = 0; i < AudioObjects.Length; i++)
            {
                // Only clips whose name contains voc_ are replaced. Each is replaced by a
                // Resources asset of the same name in the language folder, for example folder F
                // and clip voc_hello load F/voc_hello. If no such clip exists, the slot becomes
                // null.
                if (AudioObjects[i].name.Contains("voc_"))
                {
                    string path = s + "/" + AudioObjects[i].name;
                    AudioObjects[i] = Resources.Load(path) as AudioClip;
                }
            }
        }
    }

    void SetPlayerVolume()
    {
        if (PlayerObject != null)
        {
            PlayerObject = GameObject.FindWithTag("Player");
            PlayerObject.SendMessage("SetVolume", PlayerVolume);
        }
    }

    /// <summary>
    /// Restarts the first channel with the track at the mixed volume, replacing whatever was
    /// playing; an index outside MusicTracks throws.
    /// </summary>
    public void PlayMusic(int Clip)
    {
        MusicChannel01.Stop();
        MusicChannel01.clip = MusicTracks[Clip];
        MusicChannel01.loop = MusicLoops[Clip];
        MusicChannel01.volume = MusicLevel * MusicVolume;
        MusicChannel01.Play();
    }

    /// <summary>
    /// The new track starts silent on the second channel, and FadeTo brings it up while lowering
    /// the first.
    /// </summary>
    public void CrossFade(int Clip, float Duration)
    {
        MusicChannel02.Stop();
        MusicChannel02.clip = MusicTracks[Clip];
        MusicChannel02.loop = MusicLoops[Clip];
        MusicChannel02.volume = 0;
        MusicChannel02.Play();

        StartCoroutine(FadeTo(Duration));
    }

    public void SetMusicPitch(float value)
    {
        MusicChannel01.pitch = value;
    }

    public float GetMusicPitch()
    {
        return MusicChannel01.pitch;
    }

    IEnumerator FadeTo(float Duration)
    {
        Fading = true;
        float StartTime = Time.time;
        float EndTime = StartTime + Duration;

        while (Time.time < EndTime)
        {
            // i runs from 0 toward 1 over Duration seconds. The second channel follows i, capped
            // at MusicLevel * MusicVolume, so with level 0.8 and volume 0.5 it stops rising at
            // 0.4. The first channel is lowered by i on each frame.
            float i = (Time.time - StartTime) / Duration;

            MusicChannel01.volume -= i;
            MusicChannel02.volume = i;

            if (MusicChannel02.volume >= MusicLevel * MusicVolume)
                MusicChannel02.volume = MusicLevel * MusicVolume;


            yield return 0;
        }

        // After the fade the first channel is stopped and emptied, so the new track plays on the
        // second channel only, while PlayMusic and the pitch methods still act on the first.
        MusicChannel01.Stop();
        MusicChannel01.clip = null;
        StopCoroutine("FadeTo");
        Fading = false;
    }

    public void FadeOut(float Duration)
    {
        StartCoroutine(FadeOutMe(Duration));
    }

    /// <summary>
    /// Lowers whichever channels are playing over Duration seconds, then stops both.
    /// </summary>
    IEnumerator FadeOutMe(float Duration)
    {
        Fading = true;
        float StartTime = Time.time;
        float EndTime = StartTime + Duration;

        while (Time.time < EndTime)
        {
            float i = (Time.time - StartTime) / Duration;

            if (MusicChannel01.isPlaying)
            {
                MusicChannel01.volume -= i;
            }
            if (MusicChannel02.isPlaying)
            {
                MusicChannel02.volume -= i;
            }


            yield return 0;
        }

        MusicChannel01.Stop();
        MusicChannel02.Stop();
        StopCoroutine("FadeOutMe");
        Fading = false;
    }

    public void FadeMusic(float Speed)
    {
        StartCoroutine(FadeOutMusic(Speed));
    }

    /// <summary>
    /// Loops until the playing channels reach zero, lowering them by Speed per second, then stops
    /// both; for example, Speed 0.5 takes 0.4 to zero in 0.8 seconds.
    /// </summary>
    IEnumerator FadeOutMusic(float Speed)
    {
        Fading = true;
        while ((MusicChannel01.isPlaying && MusicChannel01.volume > 0) || (MusicChannel02.isPlaying && MusicChannel02.volume > 0))
        {

            if (MusicChannel01.isPlaying)
            {
                MusicChannel01.volume -= Speed * Time.deltaTime;
            }

            if (MusicChannel02.isPlaying)
            {
                MusicChannel02.volume -= Speed * Time.deltaTime;
            }
            yield return 0;
        }

        MusicChannel01.Stop();
        MusicChannel02.Stop();
        Fading = false;
    }

    public void FadeMusicIn(float Speed)
    {
        StartCoroutine(FadeInMusic(Speed));
    }

    IEnumerator FadeInMusic(float Speed)
    {
        Fading = true;
        // Ends once every playing channel has been raised to 0.5.
        while ((MusicChannel01.isPlaying && MusicChannel01.volume < 0.5f) || (MusicChannel02.isPlaying && MusicChannel02.volume < 0.5f))
        {

            if (MusicChannel01.isPlaying && MusicChannel01.volume < 0.5f)
            {
                MusicChannel01.volume += Speed * Time.deltaTime;
            }

            if (MusicChannel02.isPlaying && MusicChannel02.volume < 0.5f)
            {
                MusicChannel02.volume += Speed * Time.deltaTime;
            }

            yield return 0;
        }

        Fading = false;
    }

    /// <summary>
    /// Plays the clip as a one-shot from the first idle effect object, moved to ObjTransform, with
    /// the channel's maxDistance set to Range; if all three are busy, the sound is dropped.
    /// </summary>
    public void PlaySfx3D(int TrackNo, Transform ObjTransform, float Range)
    {
        if (!SfxObject01.GetComponent<AudioSource>().isPlaying)
        {
            SfxObject01.transform.position = ObjTransform.position;
            SfxChannel01.maxDistance = Range;
            SfxChannel01.PlayOneShot(AudioObjects[TrackNo], VolumeLevels[TrackNo] * SfxLevel);
            return;
        }

        if (!SfxObject02.GetComponent<AudioSource>().isPlaying)
        {
            SfxObject02.transform.position = ObjTransform.position;
            SfxChannel02.maxDistance = Range;
            SfxChannel02.PlayOneShot(AudioObjects[TrackNo], VolumeLevels[TrackNo] * SfxLevel);
            return;
        }

        if (!SfxObject03.GetComponent<AudioSource>().isPlaying)
        {
            SfxObject03.transform.position = ObjTransform.position;
            SfxChannel03.maxDistance = Range;
            SfxChannel03.PlayOneShot(AudioObjects[TrackNo], VolumeLevels[TrackNo] * SfxLevel);
            return;
        }
    }

    //Same as PlaySfx2, but sets the position and overlapping sound instead of waiting till sound has finished
    public float PlaySfx2Overlap(int TrackNo)
    {
        if (TrackNo >= AudioObjects.Length)
            return 0f;

        currentTrackNo = TrackNo;

        if (!SfxChannel01.isPlaying)
        {
            // Effect objects are moved to the mixer's own position, so these sounds play where the
            // mixer is.
            SfxObject01.transform.position = transform.position;
            SfxChannel01.clip = AudioObjects[TrackNo];
            SfxChannel01.volume = VolumeLevels[TrackNo] * SfxLevel;
            SfxChannel01.Play();
            return AudioObjects[TrackNo].length;
        }

        if (!SfxChannel02.isPlaying)
        {
            SfxObject02.transform.position = transform.position;
            SfxChannel02.clip = AudioObjects[TrackNo];
            SfxChannel02.volume = VolumeLevels[TrackNo] * SfxLevel;
            SfxChannel02.Play();
            return AudioObjects[TrackNo].length;
        }

        if (!SfxChannel03.isPlaying)
        {
            SfxObject03.transform.position = transform.position;
            SfxChannel03.clip = AudioObjects[TrackNo];
            SfxChannel03.volume = VolumeLevels[TrackNo] * SfxLevel;
            SfxChannel03.Play();
            return AudioObjects[TrackNo].length;
        }

        return 0f;
    }

    // Same as PlaySfx, just retuns length of sound
    public float PlaySfx2(int TrackNo)
    {
        currentTrackNo = TrackNo;

        if (TrackNo >= AudioObjects.Length)
            return 0f;

        // If the same clip is already playing on any channel, it is not restarted and 0 is
        // returned.
        if ( AudioObjects[TrackNo] == SfxChannel01.clip && SfxChannel01.isPlaying )
            return 0f;

        if (AudioObjects[TrackNo] == SfxChannel02.clip && SfxChannel02.isPlaying)
            return 0f;

        if (AudioObjects[TrackNo] == SfxChannel03.clip && SfxChannel03.isPlaying)
            return 0f;

        if (!SfxChannel01.isPlaying)
        {
            SfxObject01.transform.position = transform.position;
            SfxChannel01.clip = AudioObjects[TrackNo];
            SfxChannel01.volume = VolumeLevels[TrackNo] * SfxLevel;
            SfxChannel01.Play();
            return AudioObjects[TrackNo].length;
        }

        if (!SfxChannel02.isPlaying)
        {
            SfxObject02.transform.position = transform.position;
            SfxChannel02.clip = AudioObjects[TrackNo];
            SfxChannel02.volume = VolumeLevels[TrackNo] * SfxLevel;
            SfxChannel02.Play();
            return AudioObjects[TrackNo].length;
        }

        if (!SfxChannel03.isPlaying)
        {
            SfxObject03.transform.position = transform.position;
            SfxChannel03.clip = AudioObjects[TrackNo];
            SfxChannel03.volume = VolumeLevels[TrackNo] * SfxLevel;
            SfxChannel03.Play();
            return AudioObjects[TrackNo].length;
        }

        return 0f;
    }

    /// <summary>
    /// Picks a channel the same way as PlaySfx2, without the return value.
    /// </summary>
    public void PlaySfx(int TrackNo)
    {
        currentTrackNo = TrackNo;

        // Only indices past the end are rejected; a negative index throws.
        if (TrackNo >= AudioObjects.Length)
            return;

        if (AudioObjects[TrackNo] == SfxChannel01.clip && SfxChannel01.isPlaying)
            return;

        if (AudioObjects[TrackNo] == SfxChannel02.clip && SfxChannel02.isPlaying)
            return;

        if (AudioObjects[TrackNo] == SfxChannel03.clip && SfxChannel03.isPlaying)
            return;


        if (!SfxChannel01.isPlaying)
        {
            SfxObject01.transform.position = transform.position;
            SfxChannel01.clip = AudioObjects[TrackNo];
            SfxChannel01.volume = VolumeLevels[TrackNo] * SfxLevel;
            SfxChannel01.Play();
            return;
        }

        if (!SfxChannel02.isPlaying)
        {
            SfxObject02.transform.position = transform.position;
            SfxChannel02.clip = AudioObjects[TrackNo];
            SfxChannel02.volume = VolumeLevels[TrackNo] * SfxLevel;
            SfxChannel02.Play();
            return;
        }

        if (!SfxChannel03.isPlaying)
        {
            SfxObject03.transform.position = transform.position;
            SfxChannel03.clip = AudioObjects[TrackNo];
            SfxChannel03.volume = VolumeLevels[TrackNo] * SfxLevel;
            SfxChannel03.Play();
            return;
        }
    }

    /// <summary>
    /// Works as a toggle: starts the track on the first channel if that channel is idle, otherwise
    /// stops it, and leaves the volume unchanged.
    /// </summary>
    private void PlayMusicDemo(int ClipNo)
    {
        if (MusicTracks[ClipNo] == null)
            return;

        if (!MusicChannel01.isPlaying)
        {
            if (MusicLoops[ClipNo])
            {
                MusicChannel01.loop = true;
            }
            else
            {
                MusicChannel01.loop = false;
            }
            MusicChannel01.clip = MusicTracks[ClipNo];
            MusicChannel01.Play();
        }
        else
        {
            MusicChannel01.Stop();
        }
    }

    
    /// <summary>
    /// Copies GameManager's music level, then, unless fading, sets both channels to it times
    /// MusicVolume, for example 0.8 * 0.5 = 0.4.
    /// </summary>
    private void UpdateMusicVolumes()
    {
        if (GameManager.Instance  && GameManager.Instance.MusicVolume != MusicLevel)
            MusicLevel = GameManager.Instance.MusicVolume;

        if (!Fading)
        {
            MusicChannel01.volume = MusicLevel * MusicVolume;
            MusicChannel02.volume = MusicLevel * MusicVolume;
        }
    }

    private void UpdateSfxVolumes()
    {
        if (GameManager.Instance && GameManager.Instance.SfxVolume != SfxLevel)
            SfxLevel = GameManager.Instance.SfxVolume;
    }

    /// <summary>
    /// The level holds only while GameManager.Instance is absent or already has the same value,
    /// because Update copies GameManager's level over it each frame.
    /// </summary>
    public void SetMusicVolume(float Level)
    {
        MusicLevel = Level;
        UpdateMusicVolumes();
    }

    public void SetSfxVolume(float Level)
    {
        SfxLevel = Level;
        UpdateSfxVolumes();

    }

    private void PlaySfxDemo(int TrackNo)
    {
        if (AudioObjects[TrackNo] == null)
            return;

        SfxChannel01.Stop();
        SfxChannel01.volume = VolumeLevels[TrackNo];
        SfxChannel01.clip = AudioObjects[TrackNo];
        SfxChannel01.Play();
    }

    /// <summary>
    /// Needs at least two AudioSources on this object, and the first two in component order become
    /// the music channels. Effect objects left empty are looked up as children named SfxObject01 to
    /// SfxObject03; a missing child throws, and each object must carry an AudioSource.
    /// </summary>
    private void CollectAudioSources()
    {
        AudioSource[] sources = GetComponents<AudioSource>();
        MusicChannel01 = sources[0];
        MusicChannel02 = sources[1];


        if(!SfxObject01)
        SfxObject01 = transform.FindChild("SfxObject01").gameObject;
        
        if (!SfxObject02)
        SfxObject02 = transform.FindChild("SfxObject02").gameObject;
        
        if (!SfxObject03)
        SfxObject03 = transform.FindChild("SfxObject03").gameObject;

        SfxChannel01 = SfxObject01.GetComponent<AudioSource>();
        SfxChannel02 = SfxObject02.GetComponent<AudioSource>();
        SfxChannel03 = SfxObject03.GetComponent<AudioSource>();

        ActMusicVolume = MusicLevel;
        ActSfxVolume = SfxLevel;
        UpdateMusicVolumes();

        // In play mode the first track flagged in MusicAtStart starts on the first channel, and
        // later flags are ignored.
        if (Application.isPlaying)
        {
            for (int i = 0; i < MusicTracks.Length; i++)
            {
                if (MusicAtStart[i])
                {
                    MusicChannel01.clip = MusicTracks[i];
                    MusicChannel01.loop = MusicLoops[i];
                    MusicChannel01.Play();
                    break;
                }

            }
        }
    }

    /// <summary>
    /// Returns the clip length of the first busy effect channel, checked in order 01 to 03, or 0
    /// when none is playing.
    /// </summary>
    public float SFXClipLength()
    {
        if (SfxChannel01.isPlaying)
        {
            return SfxChannel01.GetComponent<AudioSource>().clip.length;
        }

        if (SfxChannel02.isPlaying)
        {
            return SfxChannel02.GetComponent<AudioSource>().clip.length;
        }

        if (SfxChannel03.isPlaying)
        {
            return SfxChannel03.GetComponent<AudioSource>().clip.length;
        }

        return 0.0f;
    }

    public void MusicOff()
    {
        MusicChannel01.volume = 0;
        MusicChannel02.volume = 0;
        // Update sets MusicLevel back from GameManager on the next frame whenever GameManager's
        // level is non-zero.
        MusicLevel = 0;
    }

    public void MusicOn()
    {
        // Restores the level captured in CollectAudioSources, not the level in use before
        // MusicOff.
        MusicLevel = ActMusicVolume;
        MusicChannel01.volume = MusicLevel * MusicVolume;
        MusicChannel02.volume = MusicLevel * MusicVolume;
    }

    public void SfxOff()
    {
        // Effects started after this play at volume 0; ones already playing keep their volume.
        SfxLevel = 0;
    }

    public void SfxOn()
    {
        SfxLevel = ActSfxVolume;
    }
}
