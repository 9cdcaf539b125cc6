/*
 * Plays the hidden objects, ordered hidden objects, jigsaw and bird scenes, entered from the hub
 * through Play.Enter with a save. The tests check the order of finding, progress bar fills, win
 * analytics and the progress stored for each character afterwards. FindAll and TapBirds hand
 * TapUntilLeaving a function that names the next thing to tap, or returns null when nothing should
 * be tapped, until the scene is left. PlaceEveryPiece and Approaching are public static helpers,
 * and HubTests reuses PlaceEveryPiece.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Hidden objects (6), hidden objects in order (10), jigsaw (8, 13) and birds (9), entered from the hub.</summary>
	public class GamesTwoTests
	{
		static void FindAll(Play play, HO_Controller game)
		{
			play.TapUntilLeaving("Morning_HiddenObjects", () =>
			{
				// The function returns the name of the object at IndexNow. It returns null while
				// the game is inactive, while input is blocked, or once IndexNow has passed the
				// last object.
				int next = Play.Field<int>(game, "IndexNow");
				return Play.Field<bool>(game, "IsActive") && Play.InputAllowed && next < game.HiddenObjects.Length ? game.HiddenObjects[next].name : null;
			}, 120f);
		}

		[Theory]
		[InlineData(0, 2)]
		[InlineData(1, 3)]
		public void HiddenObjectsAreFoundInIndexOrder(int stars, int easy)
		{
			using (Play play = new Play())
			{
				play.Enter("Grandpa", Play.Save(0, 1, 1, 1, stars, 0));
				HO_Controller game = Play.Find<HO_Controller>("HOGame");
				// Each object's HO_Hit Index must equal its array position 0 to 4, so tapping by
				// IndexNow taps in index order.
				Assert.Equal(Enumerable.Range(0, 5), game.HiddenObjects.Select(o => o.GetComponent<HO_Hit>().Index));
				// The number of objects named Easy depends on stars: 2 for stars 0 and 3 for stars
				// 1.
				Assert.Equal(easy, game.HiddenObjects.Count(o => o.name.StartsWith("Easy")));
				Assert.True(Play.Object("Prompt0").activeSelf && Play.Object("Thumbnail0").activeSelf);
				FindAll(play, game);
				Assert.True(play.Printed("analytics: Game Won mini_game=Morning_HiddenObjects"));
				Assert.Equal("HUB_Main", Application.loadedLevelName);
				// GrandPa's first entry grows by one, from the save's stars value.
				Assert.Equal(stars + 1, Play.Game.GrandPa[0]);
			}
		}

		[Fact]
		public void HiddenObjectTutorialWrongTapsAndTheQuietWin()
		{
			using (Play play = new Play())
			{
				play.Enter("Grandpa", Play.Save(0, 1, 1, 1, 0, 0));
				HO_Controller game = Play.Find<HO_Controller>("HOGame");
				Assert.True(play.Until(() => Play.Field<bool>(game, "IsActive") && Play.InputAllowed, 15f));
				// The tutorial hand sits on the first object.
				Assert.Equal(game.HiddenObjects[0].transform.position, Play.Object("TutorialHand").transform.position);
				// Tapping object 1 while object 0 is wanted plays an encouragement clip.
				play.Do("tap " + game.HiddenObjects[1].name, "wait 0.1");
				Assert.Contains(play.Lines, l => l.StartsWith("clip played: voc_encourage3"));
				// A quick second tap on nothing, whose release falls while the right tap is answered.
				string twin = game.HiddenObjects[0].name.StartsWith("Easy") ? "Hard0" : "Easy0";
				play.Do("wait 1.5", "tap " + game.HiddenObjects[0].name, "tap " + twin, "wait 0.1");
				Assert.False(game.HiddenObjects[0].activeSelf);
				Assert.False(Play.Object("Prompt0").activeSelf);
				// One of five objects found gives a fill of 0.2, checked to three decimals. The
				// second find gives 0.4.
				Assert.Equal(0.2f, game.ProgressBar.fillAmount, 3);
				Assert.True(play.Until(() => play.Lines.Any(l => l.StartsWith("clip played: voc_tutorial3")), 5f));
				Assert.True(play.Until(() => Play.Object("Prompt1").activeSelf, 6f));
				Assert.True(play.Until(() => Play.Field<bool>(game, "IsActive") && Play.InputAllowed, 6f));
				play.Do("tap " + game.HiddenObjects[1].name, "wait 0.1");
				Assert.Equal(0.4f, game.ProgressBar.fillAmount, 3);

				// TapNext is called inside the predicate in the same way as Walk. Polling stops
				// when IndexNow reaches 5.
				play.Until(() => Play.Field<int>(game, "IndexNow") >= 5 || (Play.Field<bool>(game, "IsActive") && Play.InputAllowed && TapNext(play, game)), 60f);
				play.Do("wait 0.5");
				// After the last find, the game is inactive and input is blocked.
				Assert.False(Play.Field<bool>(game, "IsActive"));
				Assert.False(Play.InputAllowed);
			}
		}

		/// <summary>
		/// TapNext taps the object at IndexNow and waits 0.1 s. It always returns false, so Until
		/// keeps polling.
		/// </summary>
		static bool TapNext(Play play, HO_Controller game)
		{
			play.Do("tap " + game.HiddenObjects[Play.Field<int>(game, "IndexNow")].name, "wait 0.1");
			return false;
		}

		[Fact]
		public void HiddenObjectsInOrderRunTheirActionsAndReturn()
		{
			using (Play play = new Play())
			{
				play.Enter("Grandpa", Play.Save(1, 1, 1, 1, 0, 0));
				// The swipe moves to the afternoon, and tapping AfternoonJoseph must load the
				// actions scene.
				play.Do("swipe left", "wait 1.5", "tap AfternoonJoseph");
				Assert.True(play.Until(() => Application.loadedLevelName == "Afternoon_Actions", 5f));
				// Tapping Hidden1 before Hidden0 leaves it visible.
				play.Do("tap Hidden1", "wait 0.2");
				Assert.True(Play.Object("Hidden1").activeSelf);
				play.Do("tap Hidden0", "wait 0.2");
				Assert.False(Play.Object("Hidden0").activeSelf);
				// Finding Hidden0 shows its pointer and swaps Before0 for During0. During0 is
				// hidden again after a second, and the HUD then shows the Hidden1 sprite.
				Assert.True(Play.Object("Pointer0").activeSelf);
				Assert.False(Play.Object("Before0").activeSelf);
				Assert.True(Play.Object("During0").activeSelf);
				play.Do("wait 1");
				Assert.False(Play.Object("During0").activeSelf);
				Assert.Equal("Hidden1", Play.Find<SpriteRenderer>("HUDObject").sprite.name);
				// The other three objects are tapped 1.2 s apart, and Splash loads 2.5 s later.
				for (int i = 1; i < 4; i++) play.Do("tap Hidden" + i, "wait 1.2");
				play.Do("wait 2.5");
				Assert.Equal("Splash", Application.loadedLevelName);
			}
		}

		/// <summary>Waits for the picture's pieces, then drags each onto its target.</summary>
		public static void PlaceEveryPiece(Play play, string picture)
		{
			GameObject pieces = Play.Object(picture);
			// Dragging waits until every piece reports Active. The wait is asserted, with a limit
			// of 20 seconds.
			Assert.True(play.Until(() => pieces.GetComponentsInChildren<DraggableController>().All(p => p.Active), 20f));
			// Each piece's Thumb is dragged onto its own Target, with paths built from the picture
			// and piece names.
			foreach (DraggableController piece in pieces.GetComponentsInChildren<DraggableController>())
				play.Do("drag " + picture + "/" + piece.name + "/Thumb " + picture + "/" + piece.name + "/Target", "wait 1");
		}

		[Theory]
		[InlineData("Afternoon_Jigsaw", "plain")]
		[InlineData("Afternoon_Jigsaw", "snap")]
		[InlineData("Afternoon_Jigsaw", "scale")]
		[InlineData("Evening_Jigsaw", "fade")]
		public void JigsawCountsEveryPlacedPieceOnce(string scene, string ending)
		{
			using (Play play = new Play())
			{
				// The state is 1 for the afternoon scene and 2 for the evening one. It is used as
				// the save's first value, to pick the pref name and to index Heidi's progress.
				int state = scene == "Afternoon_Jigsaw" ? 1 : 2;
				play.Enter("Heidi", Play.Save(state, 0, 0, 0, 0, 0));
				Assert.Equal(scene, Application.loadedLevelName);
				GameObject picture = Play.Object("Picture0");
				DragDropController game = picture.GetComponent<DragDropController>();
				// The ending under test is set before the pieces become active. snap sets
				// SnapOnRelease, scale sets RightScaleAnim with RightScale 1, fade sets
				// FadeOutItem, and plain sets none of these.
				game.SnapOnRelease = ending == "snap";
				foreach (DraggableController piece in picture.GetComponentsInChildren<DraggableController>())
				{
					piece.RightScaleAnim = ending == "scale";
					piece.RightScale = 1f;
					piece.FadeOutItem = ending == "fade";
				}
				// This picture holds only the four even-numbered pieces.
				Assert.Equal(new[] { "Piece0", "Piece2", "Piece4", "Piece6" }, picture.GetComponentsInChildren<DraggableController>().Select(p => p.name));
				Assert.True(play.Until(() => picture.GetComponentsInChildren<DraggableController>().All(p => p.Active), 20f));
				Assert.True(Play.Object("Characters0/Character2").activeSelf);
				Assert.False(Play.Object("Characters0/Character1").activeSelf);

				// Dropping Piece0 onto Piece2's target leaves the progress at 0 and Piece0's
				// target hidden.
				play.Do("drag Picture0/Piece0/Thumb Picture0/Piece2/Target", "wait 0.5");
				Assert.Equal(0f, game.ProgressBarObject.GetComponent<UnityEngine.UI.Image>().fillAmount);
				Assert.False(Play.Object("Picture0/Piece0/Target").activeSelf);
				foreach (string piece in new[] { "Piece0", "Piece2", "Piece4", "Piece6" })
				{
					play.Do("drag Picture0/" + piece + "/Thumb Picture0/" + piece + "/Target", "wait 1");
					Assert.True(Play.Object("Picture0/" + piece + "/Target").activeSelf);
				}
				Assert.True(play.Until(() => Application.loadedLevelName == "HUB_Main", 30f));
				Assert.True(play.Printed("analytics: Game Won mini_game=" + scene));
				// The trailing space in the prefix matches voc_intro itself and not longer clip
				// names that begin with it. The clip must appear exactly once.
				Assert.Single(play.Lines, l => l.StartsWith("clip played: voc_intro "));
				play.Quit();
				// After one finished picture, the afternoon or night image index pref reads 1, and
				// Heidi's entry for that state is 1.
				Assert.Equal(1, PlayerPrefs.GetInt(state == 1 ? "AfterNoonImgIndex" : "NightImgIndex"));
				Assert.Equal(1, Play.Game.Heidi[state]);
			}
		}

		[Fact]
		public void JigsawLevelTwoKeepsSixPiecesOfTheSavedPicture()
		{
			using (Play play = new Play())
			{
				// A saved image index of 2 selects Picture2. Picture0 stays inactive, the picture
				// has six pieces and no tutorial hand is shown.
				PlayerPrefs.SetInt("AfterNoonImgIndex", 2);
				play.Enter("Heidi", Play.Save(1, 1, 0, 0, 0, 0));
				Assert.False(Play.Object("Picture0").activeSelf);
				play.Do("wait 0.1");
				Assert.Equal(6, Play.Object("Picture2").GetComponentsInChildren<DraggableController>().Length);
				Assert.False(Play.Object("TutorialHand").activeSelf);
			}
		}

		public static bool Approaching(BirdController game)
		{
			// A bird counts as approaching while it is flying, State is 0, input is allowed and it
			// has not been touched.
			return Play.Field<bool>(game, "Flying") && Play.Field<int>(game, "State") == 0 && Play.InputAllowed && !Play.Field<bool>(game, "Touched");
		}

		static void TapBirds(Play play, BirdController game)
		{
			// BirdBody is tapped only while the bird is approaching.
			play.TapUntilLeaving("Afternoon_Birds", () => Approaching(game) ? "BirdBody" : null, 120f);
		}

		[Theory]
		[InlineData(0, 3)]
		[InlineData(1, 5)]
		public void BirdsAreSentAwayUntilEnoughHits(int stars, int hits)
		{
			using (Play play = new Play())
			{
				play.Enter("Peter", Play.Save(1, 1, 1, 1, 1, stars));
				BirdController game = Play.Find<BirdController>("BirdGame");
				play.Do("wait 0.1");
				// MaxHits, read after 0.1 s, is 3 for stars 0 and 5 for stars 1, and the game ends
				// with exactly that many hits.
				Assert.Equal(hits, game.MaxHits);
				TapBirds(play, game);
				Assert.Equal(hits, Play.Field<int>(game, "NoOfHits"));
				Assert.Equal("HUB_Main", Application.loadedLevelName);
				Assert.Equal(stars + 1, Play.Game.Peter[1]);
			}
		}

		[Fact]
		public void UntappedBirdScaresTheChickAndLevelOneShowsTheHand()
		{
			using (Play play = new Play())
			{
				play.Enter("Peter", Play.Save(1, 1, 1, 1, 1, 0));
				BirdController game = Play.Find<BirdController>("BirdGame");
				Assert.True(play.Until(() => Play.Field<bool>(game, "Flying"), 15f));
				play.Do("wait 0.5");
				Assert.True(Play.Object("TutorialHand").activeSelf);
				// Without any taps, State reaches 1 within 10 seconds, Chirpy gets Scare and the
				// hit count stays at 0.
				Assert.True(play.Until(() => Play.Field<int>(game, "State") == 1, 10f));
				Assert.Equal("Scare", Play.Find<Animator>("Chirpy").lastTrigger);
				Assert.Equal(0, Play.Field<int>(game, "NoOfHits"));
			}
		}
	}
}
