/*
 * Runs the hub scene on GameData strings and int prefs written before it starts, then checks
 * restored state, time-of-day moves, unlocks, hints, character taps, music, settings and ambience.
 * Hub saves the prefs and starts HUB_Main with a half-second wait. Some tests call Quit and Start
 * again on the same Play to see what the hub stored between entries. Fields of a GameData string
 * are read by splitting on '|', and the entries within a field by splitting on ','.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The hub, scene 2, played through the host on saves written before it starts.</summary>
	public class HubTests
	{
		/// <summary>
		/// AllMorningStars and AfternoonOpen differ only in field 6, which is True in the first and
		/// False in the second. GoodNightOpen begins with 2.
		/// </summary>
		const string AllMorningStars = "0|1,0,0,True|1,0,0|1,0,0,True|1,0,0,True|1,0,0,True|True|True|True|0|1|1|True";
		const string AfternoonOpen = "0|1,0,0,True|1,0,0|1,0,0,True|1,0,0,True|1,0,0,True|False|True|True|0|1|1|True";
		const string GoodNightOpen = "2|1,1,1,True|1,1,1|1,1,1,True|1,1,1,True|1,1,1,True|False|False|False|0|1|1|True";

		/// <summary>Starts the hub on a saved GameData (and any other ints), intro already heard unless the save says otherwise.</summary>
		static Play Hub(string gameData, params string[] ints)
		{
			Play play = new Play();
			// A null gameData leaves the GameData pref unset, which is how the first-entry tests
			// start.
			if (gameData != null) PlayerPrefs.SetString("GameData", gameData);
			// The extra arguments must come as name and value pairs. Each value is parsed with
			// int.Parse.
			for (int i = 0; i < ints.Length; i += 2) PlayerPrefs.SetInt(ints[i], int.Parse(ints[i + 1]));
			PlayerPrefs.Save();
			play.Start("HUB_Main").Do("wait 0.5");
			return play;
		}

		/// <summary>
		/// activeSelf is the object's own flag, whatever its parents' state.
		/// </summary>
		static bool Active(string name) { return Play.Object(name).activeSelf; }

		[Fact]
		public void FirstEntryPlaysTheIntroWithInputBlockedOnce()
		{
			using (Play play = Hub(null))
			{
				Assert.True(play.Printed("clip played: voc_hub_intro on SfxObject01"));
				Assert.True(Active("ListenIcon"));
				// Music is held at 0.35 while the intro plays and is back at 1 after it.
				Assert.Equal(0.35f, Play.Find<AudioMixer>("AudioMixer").MusicVolume, 3);
				// A tap during the intro shows the input-blocked sprite and sends no start-up
				// analytics.
				play.Do("tap Heidi");
				Assert.True(Active("InputNotAllowedSprite"));
				Assert.False(play.Printed("analytics: InitialStartUp CharPlayed=Heidi"));

				play.Do("wait 1.5");
				Assert.True(Play.Game.HeidiIntroPlayed);
				Assert.Equal(1f, Play.Find<AudioMixer>("AudioMixer").MusicVolume, 3);
				// A second entry with the same prefs must not replay the intro once
				// HeidiIntroPlayed is set.
				play.Quit();
				play.Start("HUB_Main").Do("wait 2");
				Assert.False(play.Printed("clip played: voc_hub_intro on SfxObject01"));
			}
		}

		[Fact]
		public void MusicFadeInEndsSoTheMusicSliderWorksAgain()
		{
			using (Play play = Hub(null))
			{
				// After 4 seconds the fade-in is over, so setting the slider to 0.3 drives the
				// mixer source's volume directly.
				play.Do("wait 4", "tap SettingsButton", "wait 0.6", "tap MusicButton", "wait 0.6", "call MusicVolume set_value 0.3", "wait 0.1");
				Assert.Equal(0.3f, Play.Find<AudioSource>("AudioMixer").volume, 3);
			}
		}

		[Fact]
		public void LastStateIsRestored()
		{
			using (Play play = Hub("1|1,1,0,True|1,1,0|1,1,0,True|1,1,0,True|1,1,0,True|False|False|True|0|1|1|True"))
			{
				Assert.Equal(1, Play.Game.LastState);
				Assert.True(Play.Find<AudioSource>("MusicAfternoon").isPlaying);
				Assert.False(Play.Find<AudioSource>("MusicMorning").isPlaying);
				Assert.Contains("In", Play.Find<Animator>("Afternoon").triggers);
				Assert.Equal("fadeIn", Play.Find<Animator>("LampAfternoon").lastTrigger);
				Assert.True(Active("TapLeftArrow") && Active("TapRightArrow"));
			}
		}

		[Fact]
		public void SwipesAndSideTapsMoveOnlyIntoUnlockedTimes()
		{
			using (Play play = Hub(AfternoonOpen))
			{
				// A left swipe from the morning moves to state 1, plays the afternoon music and
				// fades in the afternoon lamp.
				play.Do("swipe left", "wait 1.2");
				Assert.Equal(1, Play.Game.LastState);
				Assert.Equal("ToAfternoon", Play.Find<Animator>("Heidi/Model").lastTrigger);
				Assert.True(Play.Find<AudioSource>("MusicAfternoon").isPlaying);
				Assert.Equal("fadeIn", Play.Find<Animator>("LampAfternoon").lastTrigger);

				// With this save, a second left swipe leaves LastState at 1, while a tap on the
				// right-hand area goes back to 0.
				play.Do("swipe left", "wait 1.2");
				Assert.Equal(1, Play.Game.LastState);
				play.Do("tap TapAreaRight", "wait 1.2");
				Assert.Equal(0, Play.Game.LastState);
				Assert.Equal("ToMorning", Play.Find<Animator>("Goat/Model").lastTrigger);
			}
		}

		[Fact]
		public void LockedAfternoonKeepsTheMorning()
		{
			using (Play play = Hub("0|0,0,0,False|1,0,0|0,0,0,False|0,0,0,False|0,0,0,False|True|True|True|0|1|1|True"))
			{
				// With the afternoon locked, the left arrow is hidden, and both a side tap and a
				// swipe keep state 0.
				Assert.False(Active("TapLeftArrow"));
				play.Do("tap TapAreaLeft", "wait 1.2", "swipe left", "wait 1.2");
				Assert.Equal(0, Play.Game.LastState);
			}
		}

		[Theory]
		[InlineData("0|0,0,0,False|1,0,0|0,0,0,False|0,0,0,False|0,0,0,False", "Goat")]
		[InlineData("0|0,0,0,False|1,0,0|0,0,0,False|0,0,0,False|1,0,0,True", "Joseph")]
		[InlineData("0|1,0,0,True|1,0,0|0,0,0,False|0,0,0,False|1,0,0,True", "Grandpa")]
		[InlineData("0|1,0,0,True|1,0,0|0,0,0,False|1,0,0,True|1,0,0,True", "Peter")]
		public void EachMorningStarUnlocksTheNextCharacterOnce(string progress, string next)
		{
			using (Play play = Hub(progress + "|True|True|True|0|1|1|True"))
			{
				play.Do("wait 1");
				Assert.True(Active(next));
				// The mapping gives a field index: Goat is at 4, plus 1, so field 5; Joseph maps
				// to field 1; the empty entry makes Peter field 3. The unlocked character's field
				// must gain a True entry.
				Assert.Contains("True", PlayerPrefs.GetString("GameData").Split('|')[new[] { "Joseph", "", "Peter", "Grandpa", "Goat" }.ToList().IndexOf(next) + 1].Split(','));
				Assert.True(Play.Find<ParticleSystem>("UnlockEffect").duration > 0f);
				// The newly unlocked character's outline is hidden, and after 5 more seconds the
				// play-this-character hint shows.
				Assert.False(Active(next + "Outline"));
				play.Do("wait 5");
				Assert.True(Active("HintPlayThisCharEffect"));
			}
		}

		[Fact]
		public void HintStopsOncePeterHasAStar()
		{
			// The save equals AfternoonOpen. After 6 seconds, past the point where the hint
			// appears in the test above, no hint shows.
			using (Play play = Hub("0|1,0,0,True|1,0,0|1,0,0,True|1,0,0,True|1,0,0,True|False|True|True|0|1|1|True"))
			{
				play.Do("wait 6");
				Assert.False(Active("HintPlayThisCharEffect"));
			}
		}

		[Theory]
		[InlineData(AllMorningStars, "voc_hub_afternoon", 6)]
		[InlineData("0|1,1,0,True|1,1,0|1,1,0,True|1,1,0,True|1,1,0,True|False|True|True|0|1|1|True", "voc_hub_evening", 7)]
		public void AllStarsOfATimeUnlockTheNextWithItsTutorial(string gameData, string line, int field)
		{
			using (Play play = Hub(gameData))
			{
				Assert.Equal("False", PlayerPrefs.GetString("GameData").Split('|')[field]);
				play.Do("wait 2.5");
				Assert.True(play.Printed("clip played: " + line + " on SfxObject01"));
				Assert.True(play.Printed("clip played: voc_hub_swipe on SfxObject01"));
				Assert.True(Active("tutorialGO"));
			}
		}

		[Fact]
		public void OneTimeUnlocksPerEntry()
		{
			// Only one unlock happens per hub entry: first the afternoon, then the evening after a
			// restart, then good night with its line and lamp effect.
			using (Play play = Hub("0|1,1,1,True|1,1,1|1,1,1,True|1,1,1,True|1,1,1,True|True|True|True|0|1|1|True"))
			{
				Assert.False(Play.Game.isAfternoonLocked);
				Assert.True(Play.Game.isEveningLocked);
				play.Quit();
				play.Start("HUB_Main").Do("wait 0.5");
				Assert.False(Play.Game.isEveningLocked);
				Assert.True(Play.Game.isGoodnightLocked);
				play.Quit();
				play.Start("HUB_Main").Do("wait 2");
				Assert.False(Play.Game.isGoodnightLocked);
				Assert.True(play.Printed("clip played: voc_hub_goodnight_unlock on SfxObject01"));
				Assert.True(Active("lampParticleEffect"));
			}
		}

		[Theory]
		[InlineData(0, "Heidi", "Morning_Memory", 2)]
		[InlineData(1, "Goat", "Afternoon_Jigsaw", 1)]
		public void TappingACharacterOpensItsGameForTheTimeOfDay(int state, string character, string scene, int level)
		{
			// The first value is replaced by the state: state 1 gives "1|1,0,0,True|..." with the
			// rest of AfternoonOpen.
			using (Play play = Hub(state + AfternoonOpen.Substring(1)))
			{
				play.Do("tap " + character, "wait 0.1");
				Assert.True(play.Printed("analytics: InitialStartUp CharPlayed=" + character));
				Assert.Equal("Tap", Play.Find<Animator>(character + "/Model").lastTrigger);
				Assert.True(play.Printed("clip played: voc_" + character.ToLowerInvariant() + " on " + character));
				Assert.Equal(character, Play.Game.CurrentPlayingCharacterName);
				Assert.Equal(level, Play.Game.currentLevelNumber);
				// Assert.Same requires the very character object the game uses, not an equal copy.
				Assert.Same(Play.Game.currentCharacterPlaying, character == "Heidi" ? Play.Game.Heidi : Play.Game.Goat);
				play.Do("wait 2.5");
				Assert.Equal(scene, Application.loadedLevelName);
			}
		}

		[Theory]
		[InlineData(1, "Goat")]
		[InlineData(1, "Joseph")]
		[InlineData(1, "Grandpa")]
		[InlineData(2, "Peter")]
		public void AfternoonAndEveningSlotsGiveTheirCharacterTheStar(int state, string character)
		{
			using (Play play = new Play())
			{
				play.Enter(character, Play.Save(state, 0, 0, 0, 0, 0));
				if (character == "Grandpa") play.Do("swipe left", "wait 1.5", "tap AfternoonHeidi");
				Assert.True(play.Until(() => Application.loadedLevelName.EndsWith("_Jigsaw"), 5f));
				GamesTwoTests.PlaceEveryPiece(play, "Picture0");
				Assert.True(play.Until(() => Application.loadedLevelName == "HUB_Main", 30f));
				string[] fields = PlayerPrefs.GetString("GameData").Split('|');
				// Fields 1 to 5 belong to these characters in this order. For Peter in state 2,
				// fields[3].Split(',')[2] must be "1", and the same entry is "0" for everyone
				// else.
				string[] order = { "Joseph", "Heidi", "Peter", "Grandpa", "Goat" };
				for (int i = 0; i < order.Length; i++)
					Assert.Equal(order[i] == character ? "1" : "0", fields[i + 1].Split(',')[state]);
			}
		}

		[Fact]
		public void TrialOverSendsTheHubAndItsCharactersToBuy()
		{
			using (Play play = Hub(AfternoonOpen))
			{
				// The trial timer is set before the tap. The tap then loads Buy, and loading the
				// hub again still lands on Buy.
				Play.Game.TrialTimer = 69f;
				play.Do("tap Heidi", "wait 0.2");
				Assert.Equal("Buy", Application.loadedLevelName);
				play.Do("scene HUB_Main", "wait 0.2");
				Assert.Equal("Buy", Application.loadedLevelName);
			}
		}

		[Fact]
		public void FlowersShowProgressPoppingOncePerSession()
		{
			// The flower animators pop to a level: Heidi's field 2 starts with 2, giving Pop_02,
			// and Goat's field 5 starts with 3, giving Pop_03. Reloading the hub gives Show_02
			// instead.
			using (Play play = Hub("0|1,0,0,True|2,0,0|1,0,0,True|1,0,0,True|3,0,0,True|False|True|True|0|1|1|True"))
			{
				Assert.True(Active("Level2"));
				Assert.Equal("Pop_02", Play.Find<Animator>("HeidiFlowers").lastTrigger);
				Assert.Equal("Pop_03", Play.Find<Animator>("GoatFlowers").lastTrigger);
				play.Do("scene HUB_Main", "wait 0.5");
				Assert.Equal("Show_02", Play.Find<Animator>("HeidiFlowers").lastTrigger);
			}
		}

		[Fact]
		public void MusicBoxesAppearAfterTheGoodNightGameAndOpenTheTimeOfDaysGame()
		{
			// GoodNightOpen with first value 1 and GameNewChallenge 1 shows the music boxes.
			// Tapping MusicBox1 plays its line and then loads GoatGathering.
			using (Play play = Hub("1" + GoodNightOpen.Substring(1), "GameNewChallenge", "1"))
			{
				Assert.True(Active("MusicBox2"));
				play.Do("tap MusicBox1");
				Assert.True(play.Printed("clip played: voc_hub_musicbox on SfxObject01"));
				play.Do("wait 1.5");
				Assert.Equal("GoatGathering", Application.loadedLevelName);
			}
		}

		[Fact]
		public void BeforeTheGoodNightGameItsLinePlaysOnceAndNoBoxShows()
		{
			// Without GameNewChallenge, no box is shown, the good-night line plays once and
			// GoodNightFirstTime is set.
			using (Play play = Hub(GoodNightOpen))
			{
				Assert.False(Active("MusicBox0"));
				Assert.Single(play.Lines, l => l.StartsWith("clip played: voc_hub_goodnight on"));
				Assert.True(Play.Game.GoodNightFirstTime);
			}
		}

		[Theory]
		[InlineData("False", "Goodnight")]
		[InlineData("True", "HUB_Main")]
		public void GoodNightDoorOpensTheGameOnlyWhenUnlocked(string locked, string scene)
		{
			// The locked argument fills field 8. False lets the door load Goodnight, and True
			// keeps the hub.
			using (Play play = Hub("2|1,1,0,True|1,1,1|1,1,1,True|1,1,1,True|1,1,1,True|False|False|" + locked + "|0|1|1|True"))
			{
				play.Do("tap GoodNightDoor", "wait 0.5");
				Assert.Equal(scene, Application.loadedLevelName);
			}
		}

		[Fact]
		public void LockedCharacterShakes()
		{
			using (Play play = Hub("0|0,0,0,False|0,0,0|0,0,0,False|0,0,0,False|0,0,0,False|True|True|True|0|1|1|True"))
			{
				// A click on a locked character's outline plays LockedChar and opens no window.
				play.Do("click GrandpaOutline");
				Assert.Equal("LockedChar", Play.Find<Animator>("GrandpaOutline").currentState);
				Assert.False(Active("WindowParent"));
			}
		}

		[Fact]
		public void HubSettingsBlockSwipesAndSetTheHubMusic()
		{
			using (Play play = Hub(AfternoonOpen))
			{
				play.Do("tap SettingsButton", "wait 0.6");
				Assert.False(Active("SettingsClosedIcon"));
				// A slider value of 0.5 must leave the morning music at 0.4.
				play.Do("tap MusicButton", "wait 0.6", "call MusicVolume set_value 0.5", "wait 0.1");
				Assert.Equal(0.4f, Play.Find<AudioSource>("MusicMorning").volume, 3);
				// While settings are open, a left swipe keeps state 0.
				play.Do("swipe left", "wait 1.2");
				Assert.Equal(0, Play.Game.LastState);
				// Escape closes settings without pausing the game.
				play.Do("key escape", "wait 0.1");
				Assert.False(Play.Game.GameIsPaused);
				Assert.True(Active("SettingsClosedIcon"));

				// With settings closed, the reset button plays no release sound and opens no
				// dialog.
				play.Do("tap ResetButton", "wait 0.6");
				Assert.False(play.Printed("clip played: button_release on ResetButton"));
				Assert.False(Active("ResetDialoge"));
			}
		}

		[Fact]
		public void AmbienceRunsInFrames()
		{
			using (Play play = Hub("2|1,1,1,True|1,1,1|1,1,1,True|1,1,1,True|1,1,1,True|False|False|True|0|1|1|True"))
			{
				bool landed = false;
				// The loop polls every 0.1 s, up to 40 times, reading the butterfly's private
				// Processing flag through reflection.
				for (int i = 0; i < 40 && !landed; i++)
				{
					play.Do("wait 0.1");
					landed = (bool)typeof(ButterflyController).GetField("Processing", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Play.Find<ButterflyController>("Butterfly"));
				}
				Assert.True(landed);
				Assert.Equal(768, Play.Find<MeshRenderer>("Background").sharedMaterial.mainTexture.width);
				// The clouds have moved away from x -6, and within 15 more seconds a falling-star
				// trigger fires.
				Assert.NotEqual(-6f, Play.Object("Cloud0").transform.localPosition.x);
				play.Do("wait 15");
				Assert.Contains(Play.Find<Animator>("StarsFall").lastTrigger, new[] { "FallStar1", "FallStar2" });
				play.Do("swipe right");
				// The second sky sprite stays visible after swipes in both directions.
				Assert.True(Play.Find<SpriteRenderer>("SkySprite02").color.a > 0f);
				play.Do("swipe left");
				Assert.True(Play.Find<SpriteRenderer>("SkySprite02").color.a > 0f);
			}
		}

		[Fact]
		public void FlyingItemsReachAllSixTriggers()
		{
			using (Play play = Hub(AllMorningStars))
			{
				// The fixed seed makes the 80 RandomFlyingItems calls repeatable, and together
				// they must fire six distinct triggers.
				Random.InitState(7);
				for (int i = 0; i < 80; i++) play.Do("call HUB RandomFlyingItems");
				Assert.Equal(6, Play.Find<Animator>("FlyingDandelines").triggers.Distinct().Count());
			}
		}
	}
}
