/*
 * Builds the hub scene: first the shared scene objects, then the HUB object, whose HUBChange
 * script gets its arrays and references assigned here. After that come the characters, music
 * boxes, locked outlines, flowers, the good-night door, the ambience and the settings menu. Each
 * character trigger and music box points back at the hub object. Characters and CharacterLevels
 * line up by index, and each character's trigger reads its row of three levels, one per time of
 * day.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>The characters in the order of HUBChange.IntroductionChars, and their game levels per time of day.</summary>
		public static readonly string[] Characters = { "Heidi", "Grandpa", "Joseph", "Peter", "Goat" };
		/// <summary>
		/// Each row follows the morning, afternoon and night order of the trigger names below. By
		/// the level-to-scene rule, Heidi's {2, 7, 12} opens scenes 3, 8 and 13 (Morning_Memory,
		/// Afternoon_Jigsaw, Evening_Jigsaw), and the goat's night level 2 leads back to
		/// Morning_Memory.
		/// </summary>
		public static readonly int[][] CharacterLevels = { new[] { 2, 7, 12 }, new[] { 5, 10, 12 }, new[] { 4, 7, 12 }, new[] { 6, 8, 12 }, new[] { 3, 7, 2 } };

		/// <summary>The hub's voice lines and effects, by the indices HUBChange and OnMusicBox play.</summary>
		static readonly string[] HubSounds =
		{
			"voc_hub_intro", "voc_hub_tutorial", "sfx_hub_2", "sfx_hub_3", "voc_hub_afternoon", "voc_hub_evening", "sfx_hub_6",
			"voc_hub_swipe", "sfx_hub_8", "sfx_hub_9", "voc_hub_goodnight_unlock", "voc_hub_goodnight", "voc_hub_musicbox"
		};

		/// <summary>
		/// Common has to run first, because the InputController lookup just below finds the object
		/// that Common creates.
		/// </summary>
		static void Hub()
		{
			// HubSounds keeps its order here, so the indices the hub scripts play map straight
			// into this list.
			Common(Clips("music_hub"), Clips(HubSounds));
			Runtime.FindAny("InputController").GetComponent<InputController>().IsInHUB = true;
			GameObject hubObject = Make("HUB", typeof(HUDOnTouch));
			// Fill gives the four named fields no placeholder, and the builder assigns them below.
			// Every other empty object field gets a blank GameObject, which the next lines add
			// components to.
			HUBChange hub = Add<HUBChange>(hubObject, "IntroductionChars", "CharsOutline", "CharacterFlowersObjects", "Characters");
			foreach (GameObject animated in new[] { hub.Morning, hub.Afternoon, hub.Night, hub.Clouds, hub.SunMoon, hub.SceneLight, hub.StarsFall, hub.FlyingDandelines })
				animated.AddComponent<Animator>();
			// A blank sprite's size is its texture's pixel size: 1100 by 600 for the swipe area
			// and 100 by 600 for each tap strip, which sit at x -6.2 and 6.2.
			hub.SwipeArea.AddComponent<SpriteRenderer>().sprite = BlankSprite("SwipeArea", 1100f, 600f);
			hub.TapAreaLeft.AddComponent<SpriteRenderer>().sprite = BlankSprite("TapAreaLeft", 100f, 600f);
			hub.TapAreaLeft.transform.position = new Vector3(-6.2f, 0f, 0f);
			hub.TapAreaRight.AddComponent<SpriteRenderer>().sprite = BlankSprite("TapAreaRight", 100f, 600f);
			hub.TapAreaRight.transform.position = new Vector3(6.2f, 0f, 0f);
			string[] times = { "Morning", "Afternoon", "Night" };
			// Lamps and MusicBoxes hold four entries: indices 0 to 2 follow times, and index 3 is
			// the good-night one. There are only three music sources.
			hub.Lamps = new GameObject[4];
			hub.MusicBoxes = new GameObject[4];
			hub._MusicSource = new AudioSource[3];
			hub._MusicLevels = new[] { 0.8f, 0.8f, 0.8f };
			for (int i = 0; i < 3; i++)
			{
				hub.Lamps[i] = Make("Lamp" + times[i], typeof(Animator));
				hub._MusicSource[i] = Make("Music" + times[i], typeof(AudioSource)).GetComponent<AudioSource>();
				// For example, "Morning" gives a looping 30-second clip named music_hub_morning.
				hub._MusicSource[i].clip = BlankClip("music_hub_" + times[i].ToLowerInvariant(), 30f);
				hub._MusicSource[i].loop = true;
			}
			hub.Lamps[3] = Make("LampGoodNight", typeof(Animator));
			hub.Effects = new[] { Make("DayEffects"), Make("NightEffects") };
			hub.lampUnlockEffect.AddComponent<ParticleSystem>();
			Make("Sparks", hub.lampUnlockEffect.transform, typeof(ParticleSystem));
			hub.UnlockEffect.AddComponent<ParticleSystem>().duration = 2f;
			hub.UnlockUIEffect.AddComponent<ParticleSystem>();
			hub.tutorialGO.SetActive(false);
			hub.tutFromPos = new Vector3(3f, 0f, 0f);
			hub.tutToPos = new Vector3(-3f, 0f, 0f);
			hub.HintPlayThisCharEffect.SetActive(false);

			// The characters, each with its tap trigger, voice and animation state controller.
			hub.Characters = Make("Characters");
			hub.IntroductionChars = new SkinnedMeshRenderer[5];
			// This list is in the same order as Characters. Joseph's entry is null, so his model
			// gets only its Animator.
			Type[] stateControllers = { typeof(HeidiAnimationStateController), typeof(GrandPaAnimationStateController), null, typeof(PeterAnimationStateController), typeof(GoatAnimationStateController) };
			for (int i = 0; i < 5; i++)
			{
				string name = Characters[i];
				GameObject character = Make(name, hub.Characters.transform, typeof(AudioSource));
				// x steps from -4 to 4 in twos, and y alternates with even indices. This places
				// Heidi at (-4, -1), Grandpa at (-2, -2.5) and the Goat at (4, -1).
				character.transform.position = new Vector3(-4f + 2f * i, i % 2 == 0 ? -1f : -2.5f, 0f);
				Add<Localization>(character).LocalFolders = LanguageFolders;
				GameObject model = Make("Model", character.transform, typeof(Animator));
				if (stateControllers[i] != null)
				{
					Component controller = model.AddComponent(stateControllers[i]);
					// The controller types share no common type in this code, so the public field
					// named standing is found on the runtime type by reflection and set to true.
					controller.GetType().GetField("standing").SetValue(controller, true);
				}
				// IntroductionChars[i] is the Body renderer under this character's model, in
				// Characters' order.
				hub.IntroductionChars[i] = Make("Body", model.transform, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
				// _Animator is left empty rather than given a placeholder, and it is set to the
				// model's Animator two lines down.
				AnimationTrigger trigger = Add<AnimationTrigger>(character, "_Animator", "WinAnimationGameObject");
				trigger._HUB = hubObject;
				trigger._Animator = model.GetComponent<Animator>();
				trigger.InstantTriggerName = new[] { "MorningIdle", "AfternoonIdle", "NightIdle" };
				trigger.TriggerName = new[] { "ToMorning", "ToAfternoon", "ToNight" };
				trigger.OnTapTriggerName = new[] { "Tap", "Tap", "Tap" };
				trigger.ExtraTriggerName = new[] { "Extra", "Extra", "Extra" };
				// The trigger gets the row array itself, not a copy.
				trigger.LoadLevel = CharacterLevels[i];
				// There is one clip per character, such as voc_heidi, and it is reused for all
				// three times of day.
				AudioClip voice = BlankClip("voc_" + name.ToLowerInvariant());
				trigger.OnTapSound = new[] { voice, voice, voice };
			}

			// The music boxes follow the time of day under "MusicBox" and open that time's music-box game; box 3 stands for the good-night box.
			GameObject boxes = Make("MusicBox", hub.Characters.transform);
			// The four boxes sit at x -2, 0, 2 and 4 on y 2.5, and each has a Glow child.
			for (int i = 0; i < 4; i++)
			{
				GameObject box = Make("MusicBox" + i, boxes.transform, typeof(Animator), typeof(SpriteRenderer));
				box.GetComponent<SpriteRenderer>().sprite = BlankSprite("MusicBox");
				box.transform.position = new Vector3(-2f + 2f * i, 2.5f, 0f);
				Make("Glow", box.transform);
				hub.MusicBoxes[i] = box;
			}
			// This is a second pass because every OnMusicBox needs the first three boxes already
			// stored in MusicBoxes.
			for (int i = 0; i < 4; i++)
			{
				OnMusicBox music = Add<OnMusicBox>(hub.MusicBoxes[i], "WinAnimationGameObject");
				music._HUB = hubObject;
				// By the level-to-scene rule, levels 17, 18 and 19 open scenes 18 to 20:
				// SoundBoard, GoatGathering and BushSearch.
				music.Levels = new[] { 17, 18, 19 };
				music.LevelObj = new[] { hub.MusicBoxes[0], hub.MusicBoxes[1], hub.MusicBoxes[2] };
			}

			// Flowers, outlines with their lock, and the popup that a lock may open.
			BuyInfoPopup buy = Add<BuyInfoPopup>(Make("BuyInfoPopup"));
			// The popup window starts hidden, and all six lock outlines share this one popup.
			buy.WindowParent.SetActive(false);
			hub.CharacterFlowersObjects = new LevelFlowersController[4];
			// There are six outlines in the order of outlined. Heidi has none.
			hub.CharsOutline = new GameObject[6];
			string[] outlined = { "Grandpa", "Joseph", "Peter", "Goat", "MusicBox", "GoodNight" };
			for (int i = 0; i < 6; i++)
			{
				// These are UI objects: a RectTransform, a Button and layer 5, which is the UI
				// layer among Unity's built-in layers.
				GameObject outline = new GameObject(outlined[i] + "Outline", typeof(RectTransform), typeof(Animator), typeof(Button));
				outline.layer = 5;
				new GameObject("Lock", typeof(RectTransform), typeof(Image)).transform.SetParent(outline.transform, false);
				LockOutlineController lockOutline = Add<LockOutlineController>(outline);
				// Index 3 is the goat's outline and index 5 the good-night one. The other four set
				// neither flag.
				lockOutline.IsGoat = i == 3;
				lockOutline.IsLamp = i == 5;
				lockOutline.BuyPopup = buy;
				outline.GetComponent<Button>().onClick.AddListener(lockOutline.LockedClicked);
				hub.CharsOutline[i] = outline;
			}
			// Peter comes before Joseph here, unlike in Characters. So CharacterIndex follows this
			// order, giving Peter 2 and Joseph 3.
			string[] flowerOrder = { "Heidi", "Grandpa", "Peter", "Joseph", "Goat" };
			for (int i = 0; i < 5; i++)
			{
				GameObject flowers = Make(flowerOrder[i] + "Flowers", typeof(Animator));
				LevelFlowersController levels = flowers.AddComponent<LevelFlowersController>();
				levels.level1 = Make("Level1", flowers.transform);
				levels.level2 = Make("Level2", flowers.transform);
				levels.level3 = Make("Level3", flowers.transform);
				flowers.AddComponent<FlowerController>().CharacterIndex = i;
				// The slot follows the outline order instead. Joseph, at i 3, lands in slot 1, and
				// Peter, at i 2, in slot 2. Heidi gives -1 and stays out of
				// CharacterFlowersObjects.
				int slot = Array.IndexOf(new[] { "Grandpa", "Joseph", "Peter", "Goat" }, flowerOrder[i]);
				if (slot >= 0) hub.CharacterFlowersObjects[slot] = levels;
			}

			GameObject door = Make("GoodNightDoor", typeof(SpriteRenderer));
			door.GetComponent<SpriteRenderer>().sprite = BlankSprite("GoodNightDoor");
			door.transform.position = new Vector3(5f, 2.5f, 0f);
			// The trigger's loader placeholder starts hidden.
			Add<GoodNightTrigger>(door).Loader.SetActive(false);

			// The hub's ambience.
			GameObject path = Make("ButterflyPath");
			Make("Land1", path.transform).transform.position = new Vector3(-2f, 1f, 0f);
			Make("Fly1", path.transform).transform.position = new Vector3(2f, 3f, 0f);
			ButterflyController butterfly = Make("Butterfly", typeof(ButterflyController)).GetComponent<ButterflyController>();
			butterfly.Path = path.transform;
			butterfly.Speed = 5f;
			butterfly.HoverHeight = 0.1f;
			SpriteParralax parallax = Make("CloudLayer", typeof(SpriteParralax)).GetComponent<SpriteParralax>();
			parallax.LeftExtent = -10f;
			parallax.RightExtent = 10f;
			parallax.Speed = -2f;
			// The three clouds sit at local x -6, 0 and 6, inside the parallax extents of -10 to
			// 10.
			for (int i = 0; i < 3; i++) Make("Cloud" + i, parallax.transform, typeof(SpriteRenderer)).transform.localPosition = new Vector3(-6f + 6f * i, 3f, 0f);
			GameObject background = Make("Background", typeof(MeshRenderer));
			// The background picture is a 2048 by 1536 texture on a material with no shader.
			Texture2D picture = new Texture2D(2048, 1536) { name = "hub_background" };
			background.GetComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { mainTexture = picture };
			BgControl bg = Add<BgControl>(background);
			bg.Resize = true;
			bg.LayerIndex = 10;
			HUBTransition sky = Add<HUBTransition>(Make("SkyTransition"));
			sky.Skys = new[] { BlankSprite("sky_morning"), BlankSprite("sky_afternoon"), BlankSprite("sky_night") };
			// ForeGrounds shares the Skys array itself, so both layers use the same three sprites.
			sky.ForeGrounds = sky.Skys;
			sky.TransitionSpeed = 2f;
			// All four sky and foreground renderers start on the morning sprite, Skys[0].
			foreach (SpriteRenderer skySprite in new[] { sky.SkySprite01, sky.SkySprite02, sky.ForeGroundSprite01, sky.ForeGroundSprite02 }) skySprite.sprite = sky.Skys[0];

			// Passing the hub object sets the menu's HUBMenu. The splash passes null instead.
			SettingsMenu(hubObject);
		}
	}
}
