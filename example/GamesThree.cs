/*
 * Builds six more scenes on top of Game(). Maze and BushSearch are top-down meadows sharing
 * TopDownCamera, a 140-by-100 ground box and bush boxes; the others are a drag-to-house scene, a
 * tap sound board, a goat-gathering chase and the swipe hub. Box places collider objects and
 * Effect makes inactive auto-destructing particle objects. The scenes fill their controllers with
 * positions, trigger names and GameSounds indices, and several use objects Game() made: the
 * progress bar, the win object, or HUDManager and PauseMenu found by name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
	/// <summary>The maze, good night, the sound board, goat gathering, bush search and the swipe hub.</summary>
	public static partial class Scenes
	{
		/// <summary>Turns the main camera to look straight down on the ground (x right, z up the screen), 100 units wide.</summary>
		static void TopDownCamera()
		{
			// Turned 90° about x, the camera at height 100 looks down -y, so screen right is +x
			// and screen up is +z; orthographicSize 50 is half the view height, 100 units of z,
			// the depth of the grounds below.
			Transform camera = Camera.main.transform;
			camera.position = new Vector3(0f, 100f, 0f);
			camera.rotation = Quaternion.Euler(90f, 0f, 0f);
			Camera.main.orthographicSize = 50f;
		}

		static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, Type collider)
		{
			GameObject go = Make(name, parent, collider);
			go.transform.position = position;
			// Only a BoxCollider takes the size itself; for any other collider, such as
			// BushSearch's MeshCollider bushes, the object is scaled instead.
			if (collider == typeof(BoxCollider)) go.GetComponent<BoxCollider>().size = size;
			else go.transform.localScale = size;
			return go;
		}

		static GameObject Effect(string name)
		{
			GameObject fx = Make(name, typeof(ParticleSystem), typeof(CFX_AutoDestructShuriken));
			fx.SetActive(false);
			return fx;
		}

		/// <summary>Scene 7: a top-down meadow; level 1 uses bush group 0; the gate closes the round.</summary>
		static void Maze()
		{
			GameParts parts = Game();
			TopDownCamera();
			// A 1-unit-thick box centred at y = -0.5 puts the ground's top at y = 0, where the
			// maze, bushes and gate stand; it spans x from -70 to 70 and z from -50 to 50.
			GameObject ground = Box("SceneNavMesh", null, new Vector3(0f, -0.5f, 0f), new Vector3(140f, 1f, 100f), typeof(BoxCollider));
			GameObject maze = Make("Maze", typeof(NavMeshAgent), typeof(TutorialManager));
			// The maze starts on the left at x = -45; the gate stands on the right at x = 55.
			maze.transform.position = new Vector3(-45f, 0f, 0f);
			MazePath game = Add<MazePath>(maze, "Elements", "tutManager", "WinAnimationGameObject", "ValidPathFx", "ResetPathFx", "ChippyRevealFx");
			game.SceneNavMesh = ground;
			game.ProgressBar = parts.ProgressBar;
			game.WinAnimationGameObject = parts.Win;
			game.Character.AddComponent<Animator>();
			game.SniffTrigger = "StandSniff";
			game.maxLengthOfCollisionToBush = 15f;
			game.isMorningMaze = true;
			// bushDiappearEffect, Character, chippy, FootPrint and CheckPointMarker are not
			// assigned in this method; they are read right after Add<MazePath>.
			Make("Sound", game.bushDiappearEffect.transform, typeof(AudioSource));
			game.chippy.AddComponent<Animator>();
			game.chippy.SetActive(false);
			game.FootPrint.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null) { name = "footprint" };
			// Parked at y = -50, under the ground box and out of the top-down view.
			game.FootPrint.transform.position = new Vector3(0f, -50f, 0f);
			game.CheckPointMarker.transform.position = new Vector3(0f, -50f, 0f);
			game.ValidPathFx = Effect("ValidPathFx");
			game.ResetPathFx = Effect("ResetPathFx");
			game.GateAnimator = Box("Gate", null, new Vector3(55f, 0f, 0f), new Vector3(8f, 10f, 8f), typeof(BoxCollider)).AddComponent<Animator>();
			// Group 1 mirrors group 0 across z = 0, with the same x values and z negated, e.g.
			// (-20, 0, 20) becomes (-20, 0, -20).
			Vector3[][] groups = { new[] { new Vector3(-20f, 0f, 20f), new Vector3(5f, 0f, -20f), new Vector3(30f, 0f, 15f) }, new[] { new Vector3(-20f, 0f, -20f), new Vector3(5f, 0f, 20f), new Vector3(30f, 0f, -15f) } };
			game.Elements = new GameObject[2];
			for (int g = 0; g < 2; g++)
			{
				game.Elements[g] = Make("BushGroup" + g);
				for (int i = 0; i < 3; i++) Box("Bush" + g + i, game.Elements[g].transform, groups[g][i], new Vector3(8f, 10f, 8f), typeof(BoxCollider));
			}
			// With no hand passed, tutorialGO is left unset; this tutorial gets one inactive
			// animator object instead, and MazePath is handed the component made here.
			TutorialManager tutorial = Tutorial<TutorialManager>(maze, null);
			tutorial.tutorialAnimators = new[] { Make("TutorialAnimation", typeof(Animator)) };
			tutorial.tutorialAnimators[0].SetActive(false);
			game.tutManager = tutorial;
		}

		/// <summary>Scene 21: four characters to drag onto the house, one after the other.</summary>
		static void Goodnight()
		{
			// Game() has to run first, because HUDManager and PauseMenu are found by the names it
			// gives them.
			GameParts parts = Game();
			GameObject gameObject = Make("GoodnightGame");
			GoodnightGamecontroller game = Add<GoodnightGamecontroller>(gameObject, "hud", "SettingsGameObject");
			game.blackImage.gameObject.SetActive(false);
			game.hud = Runtime.FindAny("HUDManager");
			game.SettingsGameObject = Runtime.FindAny("PauseMenu");
			GameObject house = Sprite("House", null, new Vector3(4f, 1f, 0f), 200f);
			string[] sleepers = { "Heidi", "Peter", "Goat", "Grandpa" };
			game.mainObjects = new GameObject[sleepers.Length];
			for (int i = 0; i < sleepers.Length; i++)
			{
				GameObject sleeper = Make("Sleepy" + sleepers[i], gameObject.transform);
				// Four sleepers 2 units apart along the bottom, at x = -5, -3, -1 and 1.
				sleeper.transform.position = new Vector3(-5f + 2f * i, -3f, 0f);
				Make("Body", sleeper.transform, typeof(SkinnedMeshRenderer));
				MatchObjects match = Add<MatchObjects>(sleeper, "dragSprite", "house", "DraggingEffect", "PlacingEffect");
				match.dragSprite = Sprite("Drag", sleeper.transform, sleeper.transform.position);
				match.house = house;
				SleepingScripts sleep = sleeper.AddComponent<SleepingScripts>();
				sleep.soundIndexIntoMixer = 5;
				game.mainObjects[i] = sleeper;
			}
			GoodnightGameTutorial tutorial = Tutorial<GoodnightGameTutorial>(gameObject, parts.Hand);
			tutorial.house = house;
			// The tutorial is given the first sleeper's drag sprite, Heidi's.
			tutorial.dragSprite = game.mainObjects[0].GetComponent<MatchObjects>().dragSprite;
		}

		/// <summary>Scene 18: the characters who have not finished this time of day's levels make sounds when tapped.</summary>
		static void SoundBoard()
		{
			// Only the shared setup is needed; the returned parts go unused.
			Game();
			SoundBoardController board = Make("SoundBoard").AddComponent<SoundBoardController>();
			string[] order = { "Heidi", "GrandPa", "Peter", "Joseph", "Goat" };
			board.HC_Characters = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				GameObject character = Make("Board" + order[i], typeof(Animator));
				OnTouchTrigger touch = Add<OnTouchTrigger>(character, "_Renderer");
				touch._Renderer = Sprite("Renderer", character.transform, new Vector3(-5f + 2.5f * i, -1f, 0f));
				touch.DefaultTrigger = "Idle";
				touch.TouchTrigger = "Touch";
				touch.SoundDelayTime = 0.2f;
				// 26 + i gives the five characters sfx_26 to sfx_30, in the order of the names;
				// all start inactive and sit in HC_Characters in that order.
				touch.indexToClipInAudioMixer = 26 + i;
				character.SetActive(false);
				board.HC_Characters[i] = character;
			}
		}

		/// <summary>Scene 19: Peter gathers three goats and brings them home.</summary>
		static void GoatGathering()
		{
			Game();
			GameObject player = Make("Player", typeof(Animator));
			player.tag = "Player";
			player.transform.position = new Vector3(-5f, -2f, 0f);
			MoveOnTouch move = Add<MoveOnTouch>(player, "TargetObject", "MyAnimator", "HomeObject", "Character");
			move.Character = player.transform;
			move.MyAnimator = player.GetComponent<Animator>();
			move.IdleAnimation = "Idle";
			move.WalkAnimation = "Walk";
			// Matches the three stray goats built below.
			move.TotalGoats = 3;
			move.TouchRadius = 3f;
			// Make gives the player only an Animator; its PolyNavAgent is read right after
			// Add<MoveOnTouch>.
			player.GetComponent<PolyNavAgent>().maxSpeed = 4f;
			move.HomeObject = Make("Home").transform;
			move.HomeObject.position = new Vector3(-6f, 3f, 0f);
			Vector3[] places = { new Vector3(-2f, -2f, 0f), new Vector3(1f, -2f, 0f), new Vector3(1f, 1f, 0f) };
			for (int i = 0; i < 3; i++)
			{
				GameObject goat = Make("StrayGoat" + i, typeof(Animator), typeof(PolyNavAgent));
				goat.transform.position = places[i];
				FollowTarget follow = Add<FollowTarget>(goat, "Player", "Target", "MyAnimator");
				follow.MyAnimator = goat.GetComponent<Animator>();
				follow.WalkAnimation = "Walk";
				follow.IdleAnimation = "Idle";
				// ActivateRadius 1.5 is half the player's TouchRadius of 3; each goat stops 1 unit
				// short and has the same top speed of 4 as the player.
				follow.ActivateRadius = 1.5f;
				goat.GetComponent<PolyNavAgent>().maxSpeed = 4f;
				goat.GetComponent<PolyNavAgent>().stoppingDistance = 1f;
			}
		}

		/// <summary>Scene 20: a top-down field with seven bushes, four shown; strokes steer the sphere the character follows.</summary>
		static void BushSearch()
		{
			GameParts parts = Game();
			TopDownCamera();
			Box("Ground", null, new Vector3(0f, -0.5f, 0f), new Vector3(140f, 1f, 100f), typeof(BoxCollider));
			GameObject sphere = Make("Sphere", typeof(NavMeshAgent), typeof(Rigidbody), typeof(SphereCollider));
			sphere.transform.position = new Vector3(-40f, 0f, 0f);
			// Speeds step down from the sphere at 40, to the dog at 30, to the follower at 20.
			sphere.GetComponent<NavMeshAgent>().speed = 40f;
			sphere.GetComponent<SphereCollider>().radius = 2f;
			SphereLineRenderer search = Add<SphereLineRenderer>(sphere, "character", "ExitGateAnimator", "bushes", "audioController");
			search.lineRendererPrefab = Make("Line", typeof(LineRenderer));
			search.lineRendererPrefab.SetActive(false);
			search.ProgressBar = parts.ProgressBar;
			search.audioController = Runtime.FindAny("AudioController").GetComponent<AudioController>();
			search.chippy.AddComponent<Animator>();
			search.chippy.SetActive(false);
			search.ExitGateAnimator = Make("ExitGate", typeof(Animator)).GetComponent<Animator>();
			GameObject character = Make("Dog", typeof(Animator), typeof(NavMeshAgent), typeof(AudioSource), typeof(MoveCharacter));
			character.GetComponent<AudioSource>().clip = BlankClip("sfx_dog");
			character.transform.position = new Vector3(-45f, 0f, 0f);
			character.GetComponent<NavMeshAgent>().speed = 30f;
			search.character = character.GetComponent<MoveCharacter>();
			search.bushes = new GameObject[7];
			for (int i = 0; i < 7; i++)
			{
				// Seven bushes 12 units apart from x = -30 to 42, alternating between z = 25 and
				// -25; as MeshCollider objects they get the 8-10-8 size as scale through Box, and
				// all start inactive.
				search.bushes[i] = Box("Bush" + i, null, new Vector3(-30f + 12f * i, 0f, i % 2 == 0 ? 25f : -25f), new Vector3(8f, 10f, 8f), typeof(MeshCollider));
				search.bushes[i].SetActive(false);
			}
			Make("Follower", typeof(NavMeshAgent), typeof(DragTouch)).GetComponent<NavMeshAgent>().speed = 20f;
		}

		/// <summary>
		/// Scene 11: swipes cross-fade three backgrounds, each with its page of characters that open that
		/// time of day's games: memory and reaction, the afternoon jigsaw and hidden objects in order, the evening jigsaw.
		/// </summary>
		static void SwipeHub()
		{
			Game();
			HUBController hub = Add<HUBController>(Make("SwipeHub"), "Actions");
			// BgSprites, Actions and both tables below are indexed by page: 0 morning, 1
			// afternoon, 2 evening.
			hub.BgSprites = new[] { BlankSprite("bg_morning"), BlankSprite("bg_afternoon"), BlankSprite("bg_evening") };
			hub.Actions = new[] { Make("ActionMorning"), Make("ActionAfternoon"), Make("ActionEvening") };
			hub.FadeSpeed = 2f;
			string[][] characters = { new[] { "MorningHeidi", "MorningGoat" }, new[] { "AfternoonHeidi", "AfternoonJoseph" }, new[] { "EveningHeidi" } };
			// levels[page] and characters[page] pair by position, and the inner loop counts
			// levels, so both must have the same length; e.g. AfternoonJoseph loads level 9.
			int[][] levels = { new[] { 2, 3 }, new[] { 7, 9 }, new[] { 12 } };
			for (int page = 0; page < 3; page++)
			{
				for (int i = 0; i < levels[page].Length; i++)
				{
					GameObject character = Make(characters[page][i], hub.Actions[page].transform);
					// The characters on a page sit at x = -2 and 2.
					character.transform.position = new Vector3(-2f + 4f * i, -1f, 0f);
					Make("Body", character.transform, typeof(Animator), typeof(SkinnedMeshRenderer));
					LoadLevelOnClick load = character.AddComponent<LoadLevelOnClick>();
					load.LevelNo = levels[page][i];
					load.AppearIndex = 0.5f;
					load.StartState = "Start";
					load.StartStateField = "StartIndex";
					load.OnTouchState = "Touch";
					load.OnTouchStateField = "TouchIndex";
				}
			}
		}
	}
}
