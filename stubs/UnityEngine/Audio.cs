// Stand-in for Unity's audio, Animator and ParticleSystem: plain state that keeps time, so isPlaying lasts
// for the clip's length, and every play is reported to the host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples;
		public int frequency = 44100;
		public int channels = 1;

		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		/// <summary>
		/// Stream is ignored and no sample data is kept, so the clip only carries its length,
		/// channels and frequency.
		/// </summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}

		// Reads the length from a RIFF/WAVE header: frames = data bytes / (channels * bytes per sample).
		internal static AudioClip FromWav(string path)
		{
			using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
			{
				reader.ReadBytes(12);
				int channels = 1, frequency = 44100, bits = 16, dataSize = 0;
				while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
				{
					string id = new string(reader.ReadChars(4));
					int size = reader.ReadInt32();
					long next = reader.BaseStream.Position + size + (size & 1);
					if (id == "fmt ")
					{
						reader.ReadInt16();
						channels = reader.ReadInt16();
						frequency = reader.ReadInt32();
						reader.ReadInt32();
						reader.ReadInt16();
						bits = reader.ReadInt16();
					}
					else if (id == "data") dataSize = size;
					reader.BaseStream.Position = Math.Min(next, reader.BaseStream.Length);
				}
				int frameBytes = Math.Max(1, channels * bits / 8);
				return Create(Path.GetFileNameWithoutExtension(path), dataSize / frameBytes, channels, frequency, false);
			}
		}
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float pitch = 1f;
		public float spatialBlend;
		public float maxDistance = 500f;
		public int priority = 128;
		public AudioRolloffMode rolloffMode;
		float volumeValue = 1f;
		bool playing;
		double playStart;
		double oneShotEnd;

		public float volume { get { return volumeValue; } set { volumeValue = Mathf.Clamp01(value); } }

		public bool isPlaying
		{
			get
			{
				if (Time.now < oneShotEnd) return true;
				if (!playing || clip == null) return false;
				return loop || Time.now < playStart + clip.length / Math.Max(Math.Abs(pitch), 0.01f);
			}
		}

		public float time
		{
			get { return playing && clip != null && clip.length > 0f ? (float)((Time.now - playStart) * Math.Abs(pitch)) % clip.length : 0f; }
			set { playStart = Time.now - value / Math.Max(Math.Abs(pitch), 0.01f); }
		}

		public void Play()
		{
			playing = true;
			playStart = Time.now;
			Runtime.Report("clip played: " + (clip != null ? clip.name : "(none)") + " on " + name + (loop ? " (loop)" : ""));
		}
		/// <summary>
		/// The delay is ignored and play starts at once, while Unity holds it back by that many
		/// samples of a 44.1 kHz clock.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { Play(); playStart += delay; }
		public void PlayOneShot(AudioClip shot) { PlayOneShot(shot, 1f); }
		/// <summary>
		/// VolumeScale is ignored here; Unity scales the shot's volume by it.
		/// </summary>
		public void PlayOneShot(AudioClip shot, float volumeScale)
		{
			if (shot == null) return;
			oneShotEnd = Math.Max(oneShotEnd, Time.now + shot.length);
			Runtime.Report("clip played: " + shot.name + " on " + name + " (one shot)");
		}
		public void Stop() { playing = false; oneShotEnd = 0; }
		public void Pause() { playing = false; }
		public void UnPause() { playing = true; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public struct AnimatorStateInfo
	{
		public float length;
		public float normalizedTime;
		internal string stateName;
		public bool IsName(string name) { return stateName == name; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public float stateLength = 1f;
		public string lastTrigger = "";
		public string currentState = "";
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public readonly List<string> triggers = new List<string>();
		double stateStart;

		public void SetTrigger(string name)
		{
			lastTrigger = name;
			triggers.Add(name);
			stateStart = Time.now;
		}
		/// <summary>
		/// This does nothing, so a trigger stays in the triggers list, while Unity clears a trigger
		/// that is still set.
		/// </summary>
		public void ResetTrigger(string name) { }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		/// <summary>
		/// The value is set at once and the damping arguments are ignored, where Unity moves the
		/// value toward it over time.
		/// </summary>
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { parameters[name] = value; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) ? (float)v : 0f; }
		public void Play(string stateName) { Play(stateName, 0); }
		public void Play(string stateName, int layer)
		{
			currentState = stateName;
			stateStart = Time.now;
		}
		public void Rebind() { }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			float elapsed = (float)(Time.now - stateStart) * speed;
			return new AnimatorStateInfo { length = stateLength, normalizedTime = stateLength > 0f ? elapsed / stateLength : 1f, stateName = currentState };
		}
	}

	// The legacy particle emitter: only cleared by the scripts.
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public void ClearParticles() { }
	}

	public class ParticleSystem : Component, IEngineTick
	{
		public float duration = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float playbackSpeed = 1f;
		public bool enableEmission = true;
		bool playing;
		bool woken;
		double playStart;

		public bool isPlaying { get { return playing && (loop || Time.now < playStart + duration / Math.Max(playbackSpeed, 0.01f)); } }

		void IEngineTick.Tick()
		{
			if (woken || !gameObject.activeInHierarchy) return;
			woken = true;
			if (playOnAwake) Play();
		}

		public void Play()
		{
			woken = true;
			playing = true;
			playStart = Time.now;
		}
		public void Stop() { playing = false; }
		/// <summary>
		/// This removes nothing, unlike Unity, which removes all live particles.
		/// </summary>
		public void Clear() { }
	}
}
