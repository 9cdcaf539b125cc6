/*
 * Drives the maze, good-night, sound board, goat gathering, bush search, drag-touch and swipe hub
 * scenes through the Play host. Each test enters a scene from a save or a scene name, feeds it
 * scripted drags, taps, holds or raw touches, and checks private fields read by name, animator
 * triggers, logged lines and the scene that loads next. Waiting goes through play.Until with a
 * time limit, so effects are checked only once a condition holds or the limit runs out. Maze and
 * AtNextPath share the maze setup and the wait between bush paths. Walk is called inside Until
 * predicates to issue a drag as a side effect, and it returns false so polling goes on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Maze (7), good night (21), sound board (18), goat gathering (19), bush search (20) and the swipe hub (11).</summary>
	public class GamesThreeTests
	{
		/// <summary>Waits until the character has walked the path, sniffed the bush and the next path can start.</summary>
		static bool AtNextPath(Play play, MazePath maze, int connected)
		{
			// All five conditions must hold together: the connected count has reached the expected
			// value, the checkpoint, input-blocking and Moving flags are all cleared, and the host
			// allows input. The result is false if this has not happened within 20 seconds, so
			// callers can assert on it.
			return play.Until(() => Play.Field<int>(maze, "ConnectedPath") == connected && !Play.Field<bool>(maze, "isAtCheckpoint")
				&& !Play.Field<bool>(maze, "donotTakeInput") && !Play.Field<bool>(maze, "Moving") && Play.InputAllowed, 20f);
		}

		static Play Maze(int stars)
		{
			Play play = new Play();
			// The save's last value is the test's stars argument, and the win assertion later
			// expects Peter's first entry to be one higher.
			play.Enter("Peter", Play.Save(0, 1, 1, 1, 1, stars));
			// Setup fails unless the maze reports Active within 15 seconds, so no test drags
			// before that point.
			Assert.True(play.Until(() => Play.Field<bool>(Play.Find<MazePath>("Maze"), "Active"), 15f));
			return play;
		}

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		public void MazePathsLeadPastEveryBushToTheGate(int stars)
		{
			using (Play play = Maze(stars))
			{
				MazePath maze = Play.Find<MazePath>("Maze");
				// The first active element is the path group in play, and with stars 0 it must be
				// element 0.
				GameObject group = maze.Elements.First(e => e.activeSelf);
				if (stars == 0) Assert.Same(maze.Elements[0], group);
				int connected = 0;
				// Bush names are copied in child order before any dragging starts. Each drag
				// therefore targets the next bush, and the expected connected count rises by one
				// per bush.
				foreach (string bush in group.GetComponentsInChildren<BoxCollider>().Select(b => b.name).ToList())
				{
					play.Do("drag Maze " + bush);
					// Moving is read right after the drag and before any wait, which shows that
					// the drag itself started the walk.
					Assert.True(Play.Field<bool>(maze, "Moving"));
					Assert.True(AtNextPath(play, maze, ++connected));
				}
				// Once every bush is connected, the gate has been told to open, chippy is shown,
				// and three checkpoint marker clones exist.
				Assert.Equal("OpenDoor", maze.GateAnimator.lastTrigger);
				Assert.True(maze.chippy.activeSelf);
				Assert.Equal(3, Object.FindObjectsOfType<Transform>().Count(t => t.name == "CheckPointMarker(Clone)"));
				play.Do("drag Maze Gate");
				Assert.True(play.Until(() => Application.loadedLevelName == "HUB_Main", 15f));
				Assert.True(play.Printed("analytics: Game Won mini_game=Morning_Maze"));
				// Peter's first entry grows by one: a save with stars 0 ends at 1.
				Assert.Equal(stars + 1, Play.Game.Peter[0]);
			}
		}

		[Fact]
		public void FootprintsAreSpacedAndWipedWhenTheFingerLifts()
		{
			using (Play play = Maze(1))
			{
				MazePath maze = Play.Find<MazePath>("Maze");
				Transform path = Play.Object("Path_0").transform;
				// A drag at screen point 512,500, away from the maze, leaves no footprints and
				// starts no movement.
				play.Do("drag Maze 512 500");
				Assert.Equal(0, path.childCount);
				Assert.False(Play.Field<bool>(maze, "Moving"));

				play.Do("call Maze ResetPath");
				Vector3 start = maze.transform.position;
				// The raw touch begins at the maze's own screen position, with finger id 1.
				Input.SetTouch(TouchPhase.Began, Camera.main.WorldToScreenPoint(start), Vector2.zero, 1);
				UnityEngine.Runtime.Frame();
				for (int i = 1; i <= 20; i++)
				{
					// Each moved frame advances 2 world units along x, so 20 frames cover 40
					// units. Footprints must be spaced 6 to 15 units apart, so they cannot be laid
					// every frame.
					Input.SetTouch(TouchPhase.Moved, Camera.main.WorldToScreenPoint(start + new Vector3(2f * i, 0f, 0f)), new Vector2(15f, 0f), 1);
					UnityEngine.Runtime.Frame();
				}
				float[] xs = Enumerable.Range(0, path.childCount).Select(i => path.GetChild(i).position.x).ToArray();
				Assert.True(xs.Length >= 4);
				for (int i = 1; i < xs.Length; i++) Assert.InRange(xs[i] - xs[i - 1], 6f, 15f);
				// Lifting the finger at the 40-unit point and waiting 0.1 s must remove every
				// footprint.
				Input.SetTouch(TouchPhase.Ended, Camera.main.WorldToScreenPoint(start + new Vector3(40f, 0f, 0f)), Vector2.zero, 1);
				play.Do("wait 0.1");
				Assert.Equal(0, path.childCount);
			}
		}

		[Fact]
		public void TappingTheOpenGateWithoutAPathKeepsTheRoundGoing()
		{
			using (Play play = Maze(1))
			{
				MazePath maze = Play.Find<MazePath>("Maze");
				int connected = 0;
				foreach (string bush in maze.Elements.First(e => e.activeSelf).GetComponentsInChildren<BoxCollider>().Select(b => b.name).ToList())
				{
					play.Do("drag Maze " + bush);
					// The result is not asserted here; the call only waits before the next drag.
					AtNextPath(play, maze, ++connected);
				}
				// The field is raised to 200 before the gate tap. After the tap, Moving must stay
				// false and a later drag must still reach the hub.
				maze.maxLengthOfCollisionToBush = 200f;
				play.Do("tap Gate", "wait 1");
				Assert.False(Play.Field<bool>(maze, "Moving"));
				play.Do("drag Maze Gate");
				Assert.True(play.Until(() => Application.loadedLevelName == "HUB_Main", 15f));
			}
		}

		[Fact]
		public void GoodNightPutsEveryoneToSleepInTheHouse()
		{
			using (Play play = new Play())
			{
				// The game is entered from the door with a GameData string given whole.
				play.Enter("GoodNightDoor", "2|1,1,1,True|1,1,1|1,1,1,True|1,1,1,True|1,1,1,True|False|False|False|0|1|1|True");
				Assert.Equal("Goodnight", Application.loadedLevelName);
				Assert.True(play.Until(() => GoodnightGamecontroller.startGame && Play.InputAllowed, 15f));
				Assert.True(Play.Object("TutorialHand").activeSelf);

				Vector3 home = Play.Object("SleepyHeidi").transform.position;
				// Dragging a sleeper's handle to an arbitrary point puts it back where it started,
				// plays a clip beginning sfx_14 and counts no sleeper.
				play.Do("drag SleepyHeidi/Drag 100 100", "wait 0.1");
				Assert.Equal(home, Play.Object("SleepyHeidi").transform.position);
				Assert.Contains(play.Lines, l => l.StartsWith("clip played: sfx_14"));
				Assert.Equal(0, GoodnightGamecontroller.objectsSlept);

				// Each of the four sleepers is dragged onto House and hidden. After all four, the
				// count is 4, the tutorial hand is gone and Splash loads.
				foreach (string sleeper in new[] { "SleepyHeidi", "SleepyPeter", "SleepyGoat", "SleepyGrandpa" })
				{
					play.Do("drag " + sleeper + "/Drag House", "wait 1");
					Assert.False(Play.Object(sleeper).activeSelf);
				}
				Assert.False(Play.Object("TutorialHand").activeSelf);
				Assert.Equal(4, GoodnightGamecontroller.objectsSlept);
				Assert.True(play.Until(() => Application.loadedLevelName == "Splash", 15f));
				Assert.True(Play.Game.GoodNightGameOnceComplete);
				// The pref is read only after Quit.
				play.Quit();
				Assert.Equal(1, PlayerPrefs.GetInt("GameNewChallenge"));
			}
		}

		[Fact]
		public void SoundBoardShowsUnfinishedCharactersWhoAnswerTaps()
		{
			using (Play play = new Play())
			{
				// The pref is set before entering, and this save shows BoardPeter but hides
				// BoardHeidi.
				PlayerPrefs.SetInt("GameNewChallenge", 1);
				play.Enter("MusicBox0", "0|1,1,1,True|3,1,1|1,1,1,True|1,1,1,True|1,1,1,True|False|False|False|0|1|1|True");
				Assert.Equal("SoundBoard", Application.loadedLevelName);
				Assert.False(Play.Object("BoardHeidi").activeSelf);
				Assert.True(Play.Object("BoardPeter").activeSelf);
				Assert.True(play.Until(() => SoundBoardController.Active && Play.InputAllowed, 10f));
				// The timing is checked in steps: the Touch trigger at 0.1 s, the sfx_28 clip by
				// 0.4 s, and a return to Idle by 0.9 s.
				play.Do("tap BoardPeter/Renderer", "wait 0.1");
				Assert.Equal("Touch", Play.Find<Animator>("BoardPeter").lastTrigger);
				play.Do("wait 0.3");
				Assert.Contains("clip played: sfx_28 on SfxObject01", play.Lines);
				play.Do("wait 0.5");
				Assert.Equal("Idle", Play.Find<Animator>("BoardPeter").lastTrigger);
			}
		}

		[Fact]
		public void GoatsFollowInAChainAndHomeEndsTheGathering()
		{
			using (Play play = new Play())
			{
				play.EnterMusicBox(1);
				Assert.Equal("GoatGathering", Application.loadedLevelName);
				Transform player = Play.Object("Player").transform;
				foreach (string target in new[] { "StrayGoat0", "StrayGoat1", "StrayGoat2", "Home" })
				{
					Transform goal = Play.Object(target).transform;
					// Polling stops once the scene has changed or the player is within 1.2 units
					// of the target. Otherwise Walk drags toward it and returns false, for up to
					// 30 seconds. The result is not asserted; the Splash check below decides the
					// outcome.
					play.Until(() => Application.loadedLevelName != "GoatGathering" || Vector3.Distance(player.position, goal.position) < 1.2f || Walk(play, target), 30f);
					// Only after the third stray goat is the chain checked.
					if (target != "StrayGoat2") continue;
					// The player is dragged away and given 2 seconds. Each follower must then sit
					// 0.8 to 1.05 units from its own target.
					play.Do("drag Player 800 384", "wait 2");
					foreach (FollowTarget goat in Object.FindObjectsOfType<FollowTarget>())
						Assert.InRange(Vector3.Distance(goat.transform.position, goat.Target.position), 0.8f, 1.05f);
				}
				Assert.True(play.Until(() => Application.loadedLevelName == "Splash", 5f));
			}
		}

		/// <summary>
		/// Walk drags the player to the target and waits half a second. It always returns false, so
		/// the other conditions in the predicate decide when Until stops.
		/// </summary>
		static bool Walk(Play play, string target)
		{
			play.Do("drag Player " + target, "wait 0.5");
			return false;
		}

		[Fact]
		public void GatheredGoatsFollowTheOneBefore()
		{
			using (Play play = new Play())
			{
				play.EnterMusicBox(1);
				Transform player = Play.Object("Player").transform;
				Transform first = Play.Object("StrayGoat0").transform;
				play.Until(() => Vector3.Distance(player.position, first.position) < 1.2f || Walk(play, "StrayGoat0"), 20f);
				play.Do("wait 0.5");
				// The first gathered goat follows the player.
				Assert.Same(player, Play.Find<FollowTarget>("StrayGoat0").Target);
				Transform second = Play.Object("StrayGoat1").transform;
				play.Until(() => Vector3.Distance(player.position, second.position) < 1.2f || Walk(play, "StrayGoat1"), 20f);
				play.Do("wait 0.5");
				// The second goat follows the first goat rather than the player, and the scene has
				// not ended.
				Assert.Same(first, Play.Find<FollowTarget>("StrayGoat1").Target);
				Assert.Equal("GoatGathering", Application.loadedLevelName);
			}
		}

		[Fact]
		public void BushSearchWalksTheStrokesToFourBushesAndOut()
		{
			using (Play play = new Play())
			{
				play.EnterMusicBox(2);
				Assert.Equal("BushSearch", Application.loadedLevelName);
				SphereLineRenderer search = Play.Find<SphereLineRenderer>("Sphere");
				Assert.Equal(4, search.bushes.Count(b => b.activeSelf));
				Assert.True(play.Until(() => Play.Field<bool>(search, "Active"), 10f));
				// A one-second hold on the sphere must leave its height at 0.
				play.Do("hold Sphere 1", "wait 0.5");
				Assert.Equal(0f, search.transform.position.y);
				foreach (GameObject bush in search.bushes.Where(b => b.activeSelf).ToList())
				{
					play.Do("drag Sphere " + bush.name);
					// Arrival at a bush is detected by that bush's MeshCollider being disabled.
					Assert.True(play.Until(() => !bush.GetComponent<MeshCollider>().enabled, 5f));
					// The sphere stops in the bush's edge, short of the stroke's end.
					Vector3 stopped = search.transform.position;
					play.Do("wait 0.1");
					Assert.Equal(stopped, search.transform.position);
					// The next bush is dragged only after stopSphere clears, and the dog must stay
					// at height 0.
					Assert.True(play.Until(() => !Play.Field<bool>(search, "stopSphere"), 20f));
					Assert.Equal(0f, Play.Object("Dog").transform.position.y);
				}
				// After the four bushes the progress bar is full, the exit gate has been told to
				// open and chippy is shown.
				Assert.Equal(1f, search.ProgressBar.fillAmount);
				Assert.Equal("OpenDoor", search.ExitGateAnimator.lastTrigger);
				Assert.True(search.chippy.activeSelf);
				play.Do("drag Sphere ExitGate");
				Assert.True(play.Until(() => Application.loadedLevelName == "HUB_Main", 20f));
			}
		}

		[Fact]
		public void DragTouchSendsItsAgentToTheTouchedPoint()
		{
			using (Play play = new Play())
			{
				// The scene is started directly rather than entered from a save, and Bush0 is held
				// for 0.2 s.
				play.Start("BushSearch").Do("wait 0.1", "hold Bush0 0.2");
				Vector3 bush = Play.Object("Bush0").transform.position;
				play.Do("wait 3");
				Vector3 follower = Play.Object("Follower").transform.position;
				// Precision 0 compares values rounded to whole numbers, so the follower only has
				// to reach the bush's x and z to the nearest unit.
				Assert.Equal(bush.x, follower.x, 0);
				Assert.Equal(bush.z, follower.z, 0);
			}
		}

		[Fact]
		public void SwipeHubCrossFadesItsBackgrounds()
		{
			using (Play play = new Play())
			{
				play.Enter("Grandpa", Play.Save(1, 1, 1, 1, 0, 0));
				Assert.Equal("Afternoon_Hub", Application.loadedLevelName);
				HUBController hub = Play.Find<HUBController>("SwipeHub");
				// Swiping left shows the afternoon background and the afternoon action, and hides
				// the morning one.
				play.Do("swipe left", "wait 1");
				Assert.Equal("bg_afternoon", hub.Bg_01.sprite.name);
				Assert.True(Play.Object("ActionAfternoon").activeSelf);
				Assert.False(Play.Object("ActionMorning").activeSelf);
				play.Do("swipe right", "wait 1");
				Assert.Equal(0, hub.CurrentIndex);
				// A second right swipe keeps CurrentIndex at 0, so the index does not go below 0.
				play.Do("swipe right", "wait 1");
				Assert.Equal(0, hub.CurrentIndex);
			}
		}
	}
}
