/*
 * Covers first start and the save format. Scene 0 goes to the title when the expansion file exists
 * and otherwise waits in the loader. The first save records the system language. SaveData reads
 * every field back after a restart. A twelve-field save still loads. The first language is picked
 * from the system language and the region.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstStartWithExpansionFileReachesSplashAndSavesTheSystemLanguage()
		{
			using (Play play = new Play("de_DE"))
			{
				Directory.CreateDirectory(Path.Combine(play.Folder, "obb"));
				File.WriteAllText(Path.Combine(play.Folder, "obb", "main.1.game.obb"), "data");
				// The system language de_DE becomes index 3 in the tenth field of the first save.
				// Later starts under en keep 3, so the saved value wins.
				play.Start("0").Do("wait 2");

				Assert.Equal("Splash", Application.loadedLevelName);
				Assert.Equal("0|0,0,0,False|0,0,0|0,0,0,False|0,0,0,False|0,0,0,False|True|True|True|3|1|1|False", PlayerPrefs.GetString("GameData"));
				play.Quit();

				System.Environment.SetEnvironmentVariable("LANG", "en");
				play.Start("Splash").Do("wait 0.1");
				Assert.Equal(3, Play.Game.languageIndex);
			}
		}

		[Fact]
		public void WithoutExpansionFileTheLoaderWaitsForItsDownload()
		{
			using (Play play = new Play())
			{
				Directory.CreateDirectory(Path.Combine(play.Folder, "obb"));
				play.Start("0").Do("wait 2");
				Assert.Equal("SceneLoader", Application.loadedLevelName);

				// Tapping screen point 650,140 starts a fetch that fails with no store reachable.
				// The loader keeps waiting and moves on to the title once the file appears.
				play.Do("tap 650 140", "wait 1");
				Assert.True(play.Printed("Log: FetchOBB: no store can be reached"));
				Assert.Equal("SceneLoader", Application.loadedLevelName);
				File.WriteAllText(Path.Combine(play.Folder, "obb", "main.1.game.obb"), "data");
				play.Do("wait 1");
				Assert.Equal("Splash", Application.loadedLevelName);
			}
		}

		[Fact]
		public void SavedGameReadsBackEveryField()
		{
			using (Play play = new Play())
			{
				play.Start("Splash").Do("wait 0.1");
				GameManager gm = Play.Game;
				gm.LastState = 2;
				gm.Heidi[2] = 3;
				gm.Goat[0] = 1;
				gm.IsGoatUnlocked = true;
				gm.isAfternoonLocked = false;
				gm.languageIndex = 4;
				gm.SfxVolume = 0.5f;
				gm.HeidiIntroPlayed = true;
				gm.GoodNightGameOnceComplete = true;
				gm.SaveData();
				play.Quit();

				play.Start("Splash").Do("wait 0.1");
				gm = Play.Game;
				Assert.Equal(2, gm.LastState);
				Assert.Equal(new[] { 0, 0, 3 }, gm.Heidi);
				Assert.Equal(new[] { 1, 0, 0 }, gm.Goat);
				Assert.True(gm.IsGoatUnlocked);
				Assert.False(gm.IsJosephUnlocked);
				Assert.False(gm.isAfternoonLocked);
				Assert.True(gm.isEveningLocked);
				Assert.Equal(4, gm.languageIndex);
				Assert.Equal(0.5f, gm.SfxVolume);
				Assert.True(gm.HeidiIntroPlayed);
				Assert.True(gm.GoodNightGameOnceComplete);
				Assert.Equal(1, PlayerPrefs.GetInt("GameNewChallenge"));
			}
		}

		[Fact]
		public void SaveWithoutIntroFieldReadsIntroAsNotPlayed()
		{
			using (Play play = new Play())
			{
				// This save has twelve fields, one fewer than a full save. The missing last field
				// reads as intro not played, while the state, Joseph's unlock and the 0.5 music
				// volume still load.
				PlayerPrefs.SetString("GameData", "1|0,1,0,True|1,0,0|0,0,0,False|0,0,0,False|0,0,0,True|False|True|True|2|1|0.5");
				PlayerPrefs.Save();
				play.Start("Splash").Do("wait 0.1");
				Assert.False(Play.Game.HeidiIntroPlayed);
				Assert.Equal(1, Play.Game.LastState);
				Assert.True(Play.Game.IsJosephUnlocked);
				Assert.Equal(0.5f, Play.Game.MusicVolume);
			}
		}

		[Theory]
		[InlineData(0, "en", 0)]
		[InlineData(0, "nl", 1)]
		[InlineData(0, "ru", 0)]
		[InlineData(1, "de", 5)]
		[InlineData(2, "fr", 6)]
		[InlineData(3, "fr", 2)]
		[InlineData(3, "es", 0)]
		[InlineData(4, "pt", 5)]
		public void FirstStartPicksTheLanguageBySystemAndRegion(int region, string lang, int expected)
		{
			using (Play play = new Play(lang))
			{
				play.Start("Splash");
				// The region is set before the first frame runs, so the tenth save field comes
				// from the pair. For example, fr gives 6 in region 2 but 2 in region 3, while ru
				// and es give 0 in the cases here.
				Play.Game._RegionType = region;
				play.Do("wait 0.1");
				Assert.Equal(expected, Play.Game.languageIndex);
				Assert.EndsWith("|" + expected + "|1|1|False", PlayerPrefs.GetString("GameData"));
			}
		}
	}
}
