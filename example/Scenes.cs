using System;
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
	/// <summary>
	/// The build scenes: index, name and a short builder that creates only what the scripts look up.
	/// Level n opens scene n + 1; indices not in the table are empty scenes.
	/// </summary>
	public static partial class Scenes
	{
		public static readonly string[] Names =
		{
			"SceneLoader", "Splash", "HUB_Main", "Morning_Memory", "Morning_Reaction", "Morning_Sound", "Morning_HiddenObjects",
			"Morning_Maze", "Afternoon_Jigsaw", "Afternoon_Birds", "Afternoon_Actions", "Afternoon_Hub", "Scene12", "Evening_Jigsaw",
			"Scene14", "Scene15", "Scene16", "Scene17", "SoundBoard", "GoatGathering", "BushSearch", "Goodnight", "Buy"
		};

		/// <summary>The voice folders, one per language index, as Localization.GetFolder names them.</summary>
		public static readonly string[] LanguageFolders = { "English", "Dutch", "French", "German", "Spanish", "Portuguese", "Russian" };

		public static void Register()
		{
			for (int i = 0; i < Names.Length; i++) Runtime.AddScene(i, Names[i], null);
			Runtime.AddScene(0, "SceneLoader", SceneLoader);
			Runtime.AddScene(1, "Splash", Splash);
		}

		static void SceneLoader()
		{
			Make("DownloadObbExample", typeof(DownloadObbExample));
		}

		/// <summary>What every scene with scripts holds: cameras, InputController, AudioMixer and "AudioController".</summary>
		static void Common(AudioClip[] music, AudioClip[] sounds)
		{
			GameObject main = Make("Main Camera", typeof(Camera));
			main.tag = "MainCamera";
			main.transform.position = new Vector3(0f, 0f, -10f);
			GameObject hud = Make("HUDCamera", typeof(Camera));
			hud.tag = "HUDCamera";
			hud.transform.position = new Vector3(0f, 0f, -10f);

			GameObject input = Make("InputController");
			input.tag = "InputController";
			InputController ic = Add<InputController>(input);
			ic.ShortTapTime = 0.3f;
			ic.LongTapTime = 1f;
			ic.ListenIcon.SetActive(false);
			ic.InputNotAllowedSprite.SetActive(false);

			GameObject mixerObject = Make("AudioMixer", typeof(AudioSource), typeof(AudioSource));
			mixerObject.tag = "AudioMixer";
			Add<Localization>(mixerObject).LocalFolders = LanguageFolders;
			for (int i = 1; i <= 3; i++) Make("SfxObject0" + i, mixerObject.transform, typeof(AudioSource));
			AudioMixer mixer = Add<AudioMixer>(mixerObject, "PlayerObject");
			mixer.MusicTracks = music;
			mixer.MusicLoops = Array.ConvertAll(music, m => true);
			mixer.MusicAtStart = Array.ConvertAll(music, m => m == music[0]);
			mixer.MusicVolume = 1f;
			mixer.MusicLevel = 1f;
			mixer.SfxLevel = 1f;
			mixer.AudioObjects = sounds;
			mixer.VolumeLevels = Array.ConvertAll(sounds, s => 1f);

			Add<AudioController>(Make("AudioController"));
		}

		static void Splash()
		{
			GameManager gm = Add<GameManager>(Make("GameManager"));
			gm.Joseph = new int[3];
			gm.Heidi = new int[3];
			gm.Peter = new int[3];
			gm.GrandPa = new int[3];
			gm.Goat = new int[3];
			gm.MusicVolume = 1f;
			gm.SfxVolume = 1f;

			Common(Clips("music_title"), Clips("voc_title", "voc_tutorial", "sfx_click"));
		}
	}
}
