/*
 * Builds what every game scene shares, plus three of the game scenes. Game() runs the common setup
 * with the game music and GameSounds, sizes AudioController's clip blocks, and builds the pause
 * menu, the HUD, a hidden win object, the home icon and a hidden tutorial hand. It returns the
 * progress bar, the win object and the hand. Each scene method here calls Game() first, hands
 * those parts to its controller, adds its tutorial through Tutorial<T>, and then lays out its own
 * pieces.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
	/// <summary>What every game scene shares, and the games of the morning.</summary>
	public static partial class Scenes
	{
		/// <summary>
		/// The games' sounds by the indices their scripts play: AudioController's intro, tutorial, wrong,
		/// right, follow-up and win blocks and win music, the game's effects, the tutorial lines
		/// (22 encourage, 23 encourage again, 24 tutorial end, 25 late tap) and 34 the first level-3 win.
		/// </summary>
		static readonly string[] GameSounds =
		{
			"voc_intro", "voc_tutorial", "voc_wrong1", "voc_wrong2", "voc_right1", "voc_right2", "voc_right3", "voc_followup1",
			"voc_followup2", "voc_win1", "voc_win2", "voc_win3", "music_win", "sfx_13", "sfx_14", "sfx_15", "sfx_16", "sfx_17",
			"sfx_18", "sfx_19", "sfx_wrong", "sfx_right", "voc_encourage1", "voc_encourage3", "voc_tutorial3", "voc_late_tap",
			"sfx_26", "sfx_27", "sfx_28", "sfx_29", "sfx_30", "sfx_31", "sfx_32", "sfx_33", "voc_level3", "sfx_35"
		};

		/// <summary>The parts a game scene's scripts are handed: the HUD progress bar, the win object and the tutorial hand.</summary>
		public class GameParts
		{
			public Image ProgressBar;
			public GameObject Win;
			public GameObject Hand;
		}

		/// <summary>
		/// Later scenes find objects by the names given here (HUDManager, PauseMenu), and the
		/// AudioController lookup right after Common needs that object to exist already, so scenes
		/// call this before building anything of their own.
		/// </summary>
		static GameParts Game()
		{
			Common(Clips("music_game"), Clips(GameSounds));
			AudioController audio = Runtime.FindAny("AudioController").GetComponent<AudioController>();
			// These sizes and GameSounds must stay in step: after voc_intro (0) and voc_tutorial
			// (1) come the wrong clips at 2–3, right at 4–6, follow-ups at 7–8, level wins at 9–11
			// and music_win at 12.
			audio.WrongClipsCount = 2;
			audio.RightClipsCount = 3;
			audio.FollowupClipsCount = 2;
			audio.LevelWinClipsCount = 3;
			audio.WinMusicIndex = 12;
			GameParts parts = new GameParts();

			// The pause menu: child 0 its button, 1 and 2 the pause and play icons.
			GameObject pauseObject = Make("PauseMenu", typeof(Animator));
			// Making the button before the two icons gives the child order the comment above
			// relies on; adding another child first would shift those indices.
			Button("PauseButton", pauseObject.transform, new Vector3(6f, 4.3f, 0f), pauseObject, "Toggle");
			Make("PauseIcon", pauseObject.transform);
			Make("PlayIcon", pauseObject.transform).SetActive(false);
			PauseMenu pause = Add<PauseMenu>(pauseObject);
			pause._Animator = pauseObject.GetComponent<Animator>();
			pause.OnTrigger = "On";
			pause.OffTrigger = "Off";
			// The listeners ignore the slider value and only send the named message to the
			// PauseMenu object; MusicVolume, SfxVolume and Submenu are not assigned here but read
			// right after Add<PauseMenu>.
			pause.MusicVolume.AddComponent<Slider>().onValueChanged.AddListener(v => pause.SendMessage("UpdateMusicLevel"));
			pause.SfxVolume.AddComponent<Slider>().onValueChanged.AddListener(v => pause.SendMessage("UpdateSfxLevel"));
			Button("HomeButton", pause.Submenu.transform, new Vector3(4.5f, 4.3f, 0f), pauseObject, "GotoHUB");
			Button("MusicButton", pause.Submenu.transform, new Vector3(3f, 4.3f, 0f), pauseObject, "ToggleMusic");
			Button("SfxButton", pause.Submenu.transform, new Vector3(1.5f, 4.3f, 0f), pauseObject, "ToggleSfx");
			// Hidden only after its three buttons are built inside it, so the submenu starts
			// closed.
			pause.Submenu.SetActive(false);
			pauseObject.AddComponent<SubmenuClips>().Submenu = pause.Submenu;

			// The HUD: three level flowers and HUD/ProgressBar.
			GameObject hudObject = Make("HUDManager");
			HUDManager hud = hudObject.AddComponent<HUDManager>();
			hud.flowers = new GameObject[3];
			for (int i = 0; i < 3; i++) hud.flowers[i] = Make("Flower" + (i + 1), hudObject.transform, typeof(Image));
			// The bar sits under HUD under HUDManager, and a fill of 0 makes it start empty.
			GameObject bar = Make("ProgressBar", Make("HUD", hudObject.transform).transform, typeof(Image));
			parts.ProgressBar = bar.GetComponent<Image>();
			parts.ProgressBar.fillAmount = 0f;

			// The win object, with a character of each name for the win animation.
			parts.Win = Make("WinAnimationGameObject");
			WinAnimationController win = Add<WinAnimationController>(parts.Win);
			// One holder per name in Characters, so win.Characters[i] pairs with Characters[i];
			// cameras step 2 units in x, e.g. the third character's camera is at (4, 1, -10).
			win.Characters = new WinAnimationCharacter[Characters.Length];
			for (int i = 0; i < Characters.Length; i++)
			{
				GameObject holder = Make("Win" + Characters[i], parts.Win.transform);
				win.Characters[i] = new WinAnimationCharacter
				{
					CharacterAnimator = Make("Animator", holder.transform, typeof(Animator)).GetComponent<Animator>(),
					CameraPosition = new Vector3(2f * i, 1f, -10f),
					InitialTriggerName = "Appear",
					CheeringTriggerName = "Cheer"
				};
				holder.SetActive(false);
			}
			// The win animation's clip shows the won character half a second in.
			ClipEvent show = parts.Win.AddComponent<ClipEvent>();
			show.Event = "ShowCharacter";
			show.Seconds = 0.5f;
			parts.Win.SetActive(false);

			GameObject home = Sprite("HomeIcon", null, new Vector3(-6f, 4.3f, 0f));
			home.AddComponent<OnClickHome>().HomeIndex = 1;

			parts.Hand = Make("TutorialHand");
			parts.Hand.SetActive(false);
			return parts;
		}

		/// <summary>
		/// Fills the tutorial's fields by name through reflection, so T must declare public fields
		/// with exactly these names; a missing one makes GetField return null and SetValue throw.
		/// The right-answer range 4 to 6 covers voc_right1 to voc_right3, and 22, 23 and 24 are the
		/// encourage and tutorial-end lines. A null hand leaves tutorialGO unset.
		/// </summary>
		static T Tutorial<T>(GameObject game, GameObject hand) where T : Component
		{
			T tutorial = game.AddComponent<T>();
			Type type = typeof(T);
			if (hand != null) type.GetField("tutorialGO").SetValue(tutorial, hand);
			type.GetField("correctSfxIndexRangeMin").SetValue(tutorial, 4);
			type.GetField("correctSfxIndexRangeMax").SetValue(tutorial, 6);
			type.GetField("encourage1AudioIndex").SetValue(tutorial, 22);
			type.GetField("encourage3AudioIndex").SetValue(tutorial, 23);
			type.GetField("tutorial3AudioIndex").SetValue(tutorial, 24);
			return tutorial;
		}

		/// <summary>
		/// The blank sprite is size by size (100 by default) and named after the object; the
		/// position is set in world space, not relative to the parent.
		/// </summary>
		static GameObject Sprite(string name, Transform parent, Vector3 position, float size = 100f)
		{
			GameObject go = Make(name, parent, typeof(SpriteRenderer));
			go.GetComponent<SpriteRenderer>().sprite = BlankSprite(name, size, size);
			go.transform.position = position;
			return go;
		}

		/// <summary>Scene 3: the memory sequence with four pieces, or four goats when the goat plays.</summary>
		static void Memory()
		{
			GameParts parts = Game();
			GameObject gameObject = Make("MemoryGame");
			MemoryGameController game = gameObject.AddComponent<MemoryGameController>();
			game.ProgressBar = parts.ProgressBar;
			game.WinAnimationGameObject = parts.Win;
			// With no GameManager instance the plain pieces are built; the goat version is chosen
			// only when the playing character's name is exactly Goat.
			game.isGoatGame = GameManager.Instance != null && GameManager.Instance.CurrentPlayingCharacterName == "Goat";
			Tutorial<MemoryGameTutorial>(gameObject, parts.Hand);
			for (int i = 0; i < 4; i++)
			{
				// Four slots 3 units apart centred on x = 0: -4.5, -1.5, 1.5 and 4.5.
				Vector3 position = new Vector3(-4.5f + 3f * i, -1f, 0f);
				GameObject piece;
				CharacterTouchResponder responder;
				if (game.isGoatGame)
				{
					piece = Sprite("Goat" + i, null, position);
					piece.AddComponent<Animator>();
					piece.AddComponent<GoatAnimationStateController>().standing = true;
					piece.AddComponent<shaderGlow>();
					Make("TapObject", piece.transform).transform.position = position + Vector3.up;
					responder = Add<CharacterTouchResponder>(piece, "objectWithRenderer", "glowSprite");
					responder.audioClips = Clips("sfx_bleat", "sfx_shake");
				}
				else
				{
					piece = Make("Piece" + i, typeof(Animator), typeof(MemoryPieceAnimationStateController));
					piece.transform.position = position;
					responder = Add<CharacterTouchResponder>(piece, "objectWithRenderer", "glowSprite");
					// Plain pieces get their renderer and glow as child objects made here, with
					// the glow starting hidden.
					responder.objectWithRenderer = Sprite("Renderer", piece.transform, position);
					responder.glowSprite = Make("Glow", piece.transform);
					responder.glowSprite.SetActive(false);
				}
				// 13 + i gives each slot its own effect, sfx_13 to sfx_16 in GameSounds, whether
				// it holds a goat or a piece.
				responder.sfxIndexInAudioMixer = 13 + i;
				game.characterObjects.Add(piece);
			}
		}

		/// <summary>Scene 4: icons of four goats scroll through the circle above the goats they stand for.</summary>
		static void Reaction()
		{
			GameParts parts = Game();
			// Centred at y = 2.5, the same height as scrollY below.
			GameObject circle = Sprite("Circle", null, new Vector3(0f, 2.5f, 0f), 150f);
			circle.AddComponent<Animator>();
			GameObject gameObject = Make("ReactionGame");
			ReactionTimeGameController game = gameObject.AddComponent<ReactionTimeGameController>();
			game.ProgressBar = parts.ProgressBar;
			game.WinAnimationGameObject = parts.Win;
			game.circleAnimator = circle.GetComponent<Animator>();
			game.scrollY = 2.5f;
			game.scrollSpeed = 3f;
			game.slotLength = 1.5f;
			RTGameTutorial tutorial = Tutorial<RTGameTutorial>(gameObject, parts.Hand);
			// Index 25 is voc_late_tap in GameSounds.
			tutorial.lateTapAudioIndex = 25;

			// The icon the pool is instantiated from, kept inactive like a prefab.
			GameObject icon = Make("GoatIcon", typeof(IconManager));
			IconManager iconManager = icon.GetComponent<IconManager>();
			iconManager.spriteRenderer = Sprite("Sprite", icon.transform, Vector3.zero).GetComponent<SpriteRenderer>();
			Make("Pop", icon.transform, typeof(Animator));
			iconManager.marginPercentage = 20f;
			icon.SetActive(false);
			game.GoatPrefab = icon;
			// Goat and Heidi icons are both taken from this one object.
			game.HeidiPrefab = icon;

			game.mainObjects = new MainCharacterManager[4];
			game.objectSprites = new Sprite[4];
			game.iconIndices = new int[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject character = Make("Character" + (i + 1), typeof(Animator), typeof(shaderGlow));
				character.AddComponent<GoatAnimationStateController>().standing = true;
				character.transform.position = new Vector3(-4.5f + 3f * i, -2f, 0f);
				MainCharacterManager manager = Add<MainCharacterManager>(character, "objectWithRenderer", "MilkParticle", "MilkPosition");
				// objectIndex, the icon sprite name and iconIndices all use i + 1, so the first
				// goat is 1 and goes with icon_1; 13 + i reuses the memory pieces' effect slots.
				manager.objectIndex = i + 1;
				manager.objectWithRenderer = Sprite("Body", character.transform, character.transform.position);
				manager.goatClipIndexInAudioMixer = 13 + i;
				game.mainObjects[i] = manager;
				game.objectSprites[i] = BlankSprite("icon_" + (i + 1));
				game.iconIndices[i] = i + 1;
			}
		}

		/// <summary>Scene 5: eight animals in two groups; each round plays one animal's sound.</summary>
		static void Sound()
		{
			GameParts parts = Game();
			GameObject gameObject = Make("SoundGame");
			SoundGameController game = Add<SoundGameController>(gameObject, "BubbleAnimalSprite");
			game.ProgressBar = parts.ProgressBar;
			game.WinAnimationGameObject = parts.Win;
			game.RepeatInterval = new Vector2(4f, 7f);
			game.HelpInterval = 15f;
			game.Bubble.SetActive(false);
			// Made with new GameObject, with a RectTransform for the UI Image, rather than through
			// Make, and given no parent here.
			GameObject bubbleSprite = new GameObject("BubbleAnimalSprite", typeof(RectTransform), typeof(Image));
			game.BubbleAnimalSprite = bubbleSprite.GetComponent<Image>();
			Tutorial<SoundGameTutorial>(gameObject, parts.Hand);
			string[] animals = { "Cow", "Dog", "Cat", "Hen", "Pig", "Horse", "Duck", "Sheep" };
			game.group1 = new GameObject[4];
			game.group2 = new GameObject[4];
			game.Animals = new AnimalSprites[8];
			for (int i = 0; i < 8; i++)
			{
				GameObject animal = Make(animals[i], gameObject.transform);
				// Eight slots 1.5 units apart, from -5.25 to 5.25.
				animal.transform.position = new Vector3(-5.25f + 1.5f * i, -1.5f, 0f);
				GameObject model = Make("Model", animal.transform, typeof(Animator));
				Make("Body", model.transform, typeof(SkinnedMeshRenderer));
				animal.AddComponent<shaderGlow>();
				Sound_Player player = Add<Sound_Player>(animal, "Character", "RenderObject", "glow", "Counter");
				player.Character = model;
				player.glow = animal.GetComponent<shaderGlow>();
				player.Counter = Make("Counter", animal.transform, typeof(TextMesh)).GetComponent<TextMesh>();
				// 26 + i gives sfx_26 to sfx_33, one effect per animal in the order of the names.
				player.animalSFXIndexFromAudioMixer = 26 + i;
				player.DefaultAnimation = "Idle";
				player.OnTapAnimation = "Tap";
				(i < 4 ? game.group1 : game.group2)[i % 4] = animal;
				// The split just above puts animals 0 to 3 in group1 and 4 to 7 in group2 at i %
				// 4, e.g. Pig (i = 4) is group2[0]; Animals keeps all eight in name order, each
				// with three step sprites.
				game.Animals[i] = new AnimalSprites { Name = animals[i], SpriteStep_1 = BlankSprite(animals[i] + "_1"), SpriteStep_2 = BlankSprite(animals[i] + "_2"), SpriteStep_3 = BlankSprite(animals[i] + "_3") };
			}
		}
	}
}
