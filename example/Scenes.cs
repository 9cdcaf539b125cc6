/*
 * Registers the scene table and builds the loader, the splash and the parts that several scenes
 * share. Register pairs each index with its name from Names and, where one exists, a builder.
 * Common creates the GameManager, cameras, input, mixer and audio controller that every built
 * scene starts with, and returns the GameManager so a builder can wire it further. Splash and Hub
 * both call SettingsMenu, which returns the settings object. Its ToggleSubmenu receives the
 * drop-down's button messages, and the splash hooks its play button, language panel, credits and
 * trial board onto that object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
	/// <summary>
	/// The build scenes: index, name and a short builder that creates only what the scripts look up.
	/// Level n opens scene n + 1; indices not in the table are empty scenes.
	/// </summary>
	public static partial class Scenes
	{
		/// <summary>
		/// An entry's position is its scene index, from 0 to 22; for example, 11 is Afternoon_Hub.
		/// </summary>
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
			// The loop registers every index with its name and no builder. Indices 12 and 14 to 17
			// get no later call, so they stay empty scenes.
			for (int i = 0; i < Names.Length; i++) Runtime.AddScene(i, Names[i], null);
			Runtime.AddScene(0, "SceneLoader", SceneLoader);
			Runtime.AddScene(1, "Splash", Splash);
			Runtime.AddScene(2, "HUB_Main", Hub);
			Runtime.AddScene(3, "Morning_Memory", Memory);
			Runtime.AddScene(4, "Morning_Reaction", Reaction);
			Runtime.AddScene(5, "Morning_Sound", Sound);
			Runtime.AddScene(6, "Morning_HiddenObjects", HiddenObjects);
			// Jigsaw builds both this scene and Evening_Jigsaw at index 13.
			Runtime.AddScene(8, "Afternoon_Jigsaw", Jigsaw);
			Runtime.AddScene(9, "Afternoon_Birds", Birds);
			Runtime.AddScene(10, "Afternoon_Actions", Actions);
			Runtime.AddScene(13, "Evening_Jigsaw", Jigsaw);
			Runtime.AddScene(7, "Morning_Maze", Maze);
			Runtime.AddScene(11, "Afternoon_Hub", SwipeHub);
			Runtime.AddScene(18, "SoundBoard", SoundBoard);
			Runtime.AddScene(19, "GoatGathering", GoatGathering);
			Runtime.AddScene(20, "BushSearch", BushSearch);
			Runtime.AddScene(21, "Goodnight", Goodnight);
			Runtime.AddScene(22, "Buy", Buy);
		}

		static void SceneLoader()
		{
			// The loader scene holds only this one script.
			Make("DownloadObbExample", typeof(DownloadObbExample));
		}

		/// <summary>
		/// What every scene with scripts holds: its copy of GameManager (the first to wake is kept),
		/// cameras, InputController, AudioMixer and "AudioController".
		/// </summary>
		static GameManager Common(AudioClip[] music, AudioClip[] sounds)
		{
			// TimeTrialGO is left empty, so the GameManager gets no placeholder for it.
			GameManager gm = Add<GameManager>(Make("GameManager"), "TimeTrialGO");
			// Each character gets three zeroed entries.
			gm.Joseph = new int[3];
			gm.Heidi = new int[3];
			gm.Peter = new int[3];
			gm.GrandPa = new int[3];
			gm.Goat = new int[3];
			gm.MusicVolume = 1f;
			gm.SfxVolume = 1f;

			// Both cameras sit at z -10. Scripts tell them apart by tag.
			GameObject main = Make("Main Camera", typeof(Camera));
			main.tag = "MainCamera";
			main.transform.position = new Vector3(0f, 0f, -10f);
			GameObject hud = Make("HUDCamera", typeof(Camera));
			hud.tag = "HUDCamera";
			hud.transform.position = new Vector3(0f, 0f, -10f);

			GameObject input = Make("InputController");
			input.tag = "InputController";
			// ListenIcon is left empty so that Fill makes no plain placeholder for it. It is then
			// set to an object with an Animator and the ListenIcon script, switched to Heidi's
			// type and hidden.
			InputController ic = Add<InputController>(input, "ListenIcon");
			ic.ShortTapTime = 0.3f;
			ic.LongTapTime = 1f;
			ic.ListenIcon = Make("ListenIcon", typeof(Animator));
			ListenIcon listen = Add<ListenIcon>(ic.ListenIcon);
			listen.SetListenIconToType(ListenIconType.Heidi);
			ic.ListenIcon.SetActive(false);
			// InputNotAllowedSprite is Fill's blank GameObject, and it starts hidden.
			ic.InputNotAllowedSprite.SetActive(false);

			// The mixer object carries two AudioSources, and each of its three SfxObject children
			// has its own. The four fields named in AudioMixer are left without placeholders.
			GameObject mixerObject = Make("AudioMixer", typeof(AudioSource), typeof(AudioSource));
			mixerObject.tag = "AudioMixer";
			Add<Localization>(mixerObject).LocalFolders = LanguageFolders;
			for (int i = 1; i <= 3; i++) Make("SfxObject0" + i, mixerObject.transform, typeof(AudioSource));
			AudioMixer mixer = Add<AudioMixer>(mixerObject, "PlayerObject", "SfxObject01", "SfxObject02", "SfxObject03");
			mixer.MusicTracks = music;
			mixer.MusicLoops = Array.ConvertAll(music, m => true);
			// Only tracks equal to music[0] start at once. Each clip is a separate object, so only
			// index 0 is true; the hub's single track gives {true}. Empty music gives empty arrays
			// and never reads music[0].
			mixer.MusicAtStart = Array.ConvertAll(music, m => m == music[0]);
			mixer.MusicVolume = 1f;
			mixer.MusicLevel = 1f;
			mixer.SfxLevel = 1f;
			mixer.AudioObjects = sounds;
			mixer.VolumeLevels = Array.ConvertAll(sounds, s => 1f);

			Add<AudioController>(Make("AudioController"));
			return gm;
		}

		static void Splash()
		{
			GameManager gm = Common(Clips("music_title"), Clips("voc_title", "voc_tutorial", "sfx_click"));
			// The splash passes null because it has no hub menu.
			GameObject settings = SettingsMenu(null);
			ToggleSubmenu menu = settings.GetComponent<ToggleSubmenu>();
			// Tapping the play button sends GotoHUB to the settings object.
			menu.playBtnObj = Button("PlayButton", null, new Vector3(0f, -3f, 0f), settings, "GotoHUB").gameObject;
			// This finds, by name, the SettingsButton that SettingsMenu just created.
			menu.settingsDropDownObj = Runtime.FindAny("SettingsButton");

			// Language: the flag on the menu, the flag buttons of the language panel and their slider.
			LanguageSelect language = Add<LanguageSelect>(Make("LanguageSelect"));
			language.Flags = Array.ConvertAll(LanguageFolders, f => BlankSprite("flag_" + f));
			language.SettingsObject = settings;
			GameObject dialog = menu.LocalDialogue;
			// The selector lives under the placeholder LocalDialogue and carries its own Slider.
			Veldavan.LanguageSelector selector = Add<Veldavan.LanguageSelector>(Make("LanguageSelector", dialog.transform, typeof(Slider)));
			selector._Slider = selector.GetComponent<Slider>();
			selector._NumberOfLanguage = 7;
			selector._LanguageFlag = new GameObject[7];
			selector._FlagPosition = new Transform[7];
			for (int i = 0; i < 7; i++)
			{
				// A fresh copy on each pass gives every flag's lambda its own index. Capturing i
				// instead would pass 7 to every flag.
				int index = i;
				selector._FlagPosition[i] = Make("FlagSlot" + i, dialog.transform).transform;
				// The seven slots run from x -3 to 3 at y 2.
				selector._FlagPosition[i].position = new Vector3(-3f + i, 2f, 0f);
				GameObject flag = UIButton("Flag" + i, dialog.transform, () => language.UpdateFlag(index));
				flag.AddComponent<ButtonSounds>().OnTouchClip = 2;
				selector._LanguageFlag[i] = flag;
			}
			Add<TitleLocal>(Make("Title", typeof(Image))).Titles = Array.ConvertAll(LanguageFolders, f => BlankSprite("title_" + f));
			// The texts follow the LanguageFolders order, from English to Russian.
			Add<LocalText>(Make("PlayText", typeof(Text))).LocalTexts = new[] { "Play", "Spelen", "Jouer", "Spielen", "Jugar", "JogarNEWLINE", "ИгратьNEWLINE" };
			Add<AudioLevelManager>(Make("Ambience", typeof(AudioSource))).Level = 0.5f;

			// Credits scroll up from y -6 to 8.
			GameObject credits = menu.CreditsDialogue;
			GameObject creditsText = Make("CreditsText", credits.transform, typeof(MeshRenderer), typeof(TextMesh), typeof(AssignText));
			creditsText.transform.position = new Vector3(0f, -6f, 0f);
			TitleScroll scroll = Add<TitleScroll>(creditsText, "Panel");
			// The text starts at y -6 and scrolls up to an end of 8.
			scroll.EndY = 8f;
			scroll.ScrollSpeed = 2f;
			scroll.Settings = settings;
			// Changes to the CreditSlider placeholder are forwarded to the scroll as the
			// OnDragSlider message.
			scroll.CreditSlider.onValueChanged.AddListener(v => scroll.SendMessage("OnDragSlider"));

			// The parental gate in front of the links, and the publisher's logo.
			GameObject gate = Make("ParentalGate", typeof(Animator), typeof(SpriteRenderer));
			gate.GetComponent<SpriteRenderer>().sprite = BlankSprite("ParentalGate");
			gate.transform.position = new Vector3(6f, -4f, 0f);
			Add<ParentalGate>(gate).SettingParent = settings;
			PointerEvents press = gate.AddComponent<PointerEvents>();
			// Touch 0 going down on the gate sends pressed, and lifting it sends notpressed.
			press.Down = "pressed";
			press.Up = "notpressed";
			GameObject logo = Make("PublisherLogo", typeof(Button));
			logo.GetComponent<Button>().onClick.AddListener(Add<VeldemexLogo>(logo).OpenVeldemex);

			// The time-trial board, hidden until TimeTrial.Activate shows it, with its start button, and what shows the full version.
			GameObject trial = Make("TimeTrialTimer");
			TimeTrial timeTrial = Add<TimeTrial>(trial);
			timeTrial.LanguageText = new[] { "Time left: HERE", "Resterende tijd: HERE", "Temps restant : HERE", "Verbleibende Zeit: HERE", "Tiempo restante: HERE", "Tempo restante: HERE", "Осталось: HERE" };
			// The start button is a child of the board, so it shows and hides with the board. A
			// tap sends TimeTrialStart to the trial object.
			Button("StartTrial", timeTrial._TimeTrialBoard.transform, new Vector3(4f, 3f, 0f), trial, "TimeTrialStart");
			timeTrial._TimeTrialBoard.SetActive(false);
			HideTimeTrialButton hide = Add<HideTimeTrialButton>(Make("TrialButtonHider"));
			hide._TimeTrialGO = trial;
			hide._InstanceOfGameManager = gm;
			// The full-version text starts with its Text component disabled.
			Make("FullVersionText", typeof(Text), typeof(FullVersionTextController)).GetComponent<Text>().enabled = false;

			// The small parts of the screen.
			Add<AlignMe>(Make("Logo", typeof(SpriteRenderer))).AlignX = true;
			// The logo is looked up by name to set its X alignment value to 0.5.
			Runtime.FindAny("Logo").GetComponent<AlignMe>().AlignXValue = 0.5f;
			SpriteController mountain = Add<SpriteController>(Make("Mountain", typeof(SpriteRenderer)));
			mountain.SpriteColor = Color.white;
			mountain.AlignY = true;
			mountain.AlignYValue = -0.8f;
			Indicator indicator = Add<Indicator>(Make("PlayIndicator"));
			indicator.WaitDuration = 3f;
			indicator.StayDuration = 1f;
			TimerActivate birds = Add<TimerActivate>(Make("BirdTimer"));
			birds.ActiveObject.AddComponent<AudioSource>().clip = BlankClip("sfx_birds");
			// Each wait is drawn from a range of 1 to 2.
			birds.WaitRange = new Vector2(1f, 2f);
			birds.EffectWait = 1f;
			Add<RotateBehaviour>(Make("Sun")).RotationAmount = new Vector3(0f, 0f, 10f);
			Make("Clouds", typeof(MeshRenderer), typeof(ScrollBehaviour));
			SetAmbientLight ambient = Add<SetAmbientLight>(Make("Ambient"));
			ambient.AmbientColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			Make("VersionText", typeof(GUIText), typeof(AutoScaleGUIText));
			// The preloader's loader placeholder starts hidden.
			Add<PreLoaderEffect>(Make("PreLoader")).Loader.SetActive(false);
		}

		/// <summary>
		/// The settings drop-down: its button, the panels, the volume sliders, the reset and exit
		/// prompts, all sending to ToggleSubmenu through SpriteButtons as in the game.
		/// </summary>
		static GameObject SettingsMenu(GameObject hubMenu)
		{
			// The Animator added here receives the On and Off triggers.
			GameObject settings = Make("Settings", typeof(Animator));
			Make("SettingsClosedIcon", settings.transform);
			Make("SettingsOpenIcon", settings.transform).SetActive(false);
			// _Renderer is left empty. Every other empty reference gets a placeholder.
			ToggleSubmenu menu = Add<ToggleSubmenu>(settings, "_Renderer");
			menu.HUBMenu = hubMenu;
			menu._Animator = settings.GetComponent<Animator>();
			// SubmenuClips watches for these names: On shows the submenu, and Off or FoldUp hides
			// it.
			menu.OnTrigger = "On";
			menu.OffTrigger = "Off";
			// MusicVolume and SfxVolume are Fill's blank GameObjects, and the sliders are added to
			// them here.
			menu.MusicVolume.AddComponent<Slider>();
			menu.SfxVolume.AddComponent<Slider>();
			menu.ChallengeNewObj = Make("ChallengeUnlocked", typeof(ChallengeUnlocked));
			Fill(menu.ChallengeNewObj.GetComponent<ChallengeUnlocked>());
			// Sibling index 0 puts this button first among the settings children, ahead of both
			// icons.
			Button("SettingsButton", settings.transform, new Vector3(-6f, 4f, 0f), settings, "Toggle").transform.SetSiblingIndex(0);
			string[] panels = { "ToggleMusic", "ToggleSfx", "ToggleLocal", "ToggleCredits", "ToggleReset" };
			// Substring(6) drops "Toggle", giving names from MusicButton to ResetButton. y steps
			// down by 1.3 from 2.5: 2.5, 1.2, -0.1, -1.4 and -2.7. Each button sends its panel's
			// name to the settings object.
			for (int i = 0; i < panels.Length; i++)
				Button(panels[i].Substring(6) + "Button", menu.Submenu.transform, new Vector3(-6f, 2.5f - 1.3f * i, 0f), settings, panels[i]);
			Button("ResetYes", menu.ResetDialoge.transform, new Vector3(-3f, 0f, 0f), settings, "DoReset");
			// ResetNo sends the same ToggleReset message as the reset panel button.
			Button("ResetNo", menu.ResetDialoge.transform, new Vector3(-1.5f, 0f, 0f), settings, "ToggleReset");
			Button("ExitYes", menu.backButtonExitPopUpObj.transform, new Vector3(1.5f, 0f, 0f), settings, "ExitGame");
			Button("ExitNo", menu.backButtonExitPopUpObj.transform, new Vector3(3f, 0f, 0f), settings, "RemoveExitPopup");
			// Folded out of view until its On clip plays.
			menu.Submenu.SetActive(false);
			// The submenu stays folded away until the Animator's On trigger is seen by
			// SubmenuClips.
			settings.AddComponent<SubmenuClips>().Submenu = menu.Submenu;
			return settings;
		}
	}
}
