/*
 * Plays the morning memory, reaction and listen-and-find games end to end through the Play
 * harness. Each test enters a game as a character with progress built by Play.Save, or starts from
 * Splash. It then taps names picked by a helper, or scripted ones, and checks printed clip and
 * analytics lines, the scene left to and the stored progress. Each helper reads the controller's
 * public and named fields each time it is asked and returns null to hold back a tap. Returning
 * null while a sequence replays or input is blocked keeps the scripted player from making wrong
 * taps that would reset its progress.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The morning games entered from the hub: memory (3), reaction (4), listen and find (5).</summary>
	public class GamesOneTests
	{
		/// <summary>Taps the memory sequence back, as a player who remembers it, until the game returns to the hub.</summary>
		static void PlayMemory(Play play, MemoryGameController game)
		{
			play.TapUntilLeaving("Morning_Memory", () =>
			{
				if (!Play.Field<bool>(game, "Active") || game.sequencePlaying || !Play.InputAllowed) return null;
				// During the level-one tutorial the expected character is at tutorialIndex,
				// otherwise at tapIndex, so the taps follow the sequence in order whichever phase
				// is running.
				int next = Play.Field<bool>(game, "isTutorialPlaying") ? Play.Field<int>(game, "tutorialIndex") : Play.Field<int>(game, "tapIndex");
				return game.inSequenceCharacters[next].name;
			}, 200f);
		}

		[Theory]
		[InlineData("Heidi", 0, 1, 6)]
		[InlineData("Goat", 2, 2, 6)]
		public void MemoryGameIsWonAtItsLengthAndSaved(string character, int state, int level, int length)
		{
			using (Play play = new Play())
			{
				// The argument raised to level minus one differs by character: the second for
				// Heidi and the third for Goat. So each case starts at the given level, and the
				// first argument is the state that later indexes currentCharacterPlaying.
				play.Enter(character, character == "Heidi" ? Play.Save(state, level - 1, 0, 0, 0, 0) : Play.Save(state, 1, level - 1, 0, 0, 0));
				MemoryGameController game = Play.Find<MemoryGameController>("MemoryGame");
				Assert.Equal(character == "Goat", game.isGoatGame);
				Assert.Equal(level, game.levelNum);
				PlayMemory(play, game);
				// Both cases win at a sequence of 6: Heidi at level 1 and Goat at level 2.
				Assert.Equal(length, game.inSequenceCharacters.Count);
				Assert.True(play.Printed("analytics: Game Won mini_game=Morning_Memory"));
				Assert.Contains(play.Lines, l => l.StartsWith("analytics: GameWon") && l.Contains("Level_Character=" + character));
				Assert.Equal("HUB_Main", Application.loadedLevelName);
				Assert.Equal(level, Play.Game.currentCharacterPlaying[state]);
				// The stored GameData string must hold the fragment that belongs to the winning
				// character.
				Assert.Contains(character == "Heidi" ? "|1,0,0|" : "|1,1,2,True|", PlayerPrefs.GetString("GameData"));
			}
		}

		[Fact]
		public void MemoryLevelOneGuidesTheFirstRound()
		{
			using (Play play = new Play())
			{
				play.Enter("Heidi", Play.Save(0, 0, 0, 0, 0, 0));
				MemoryGameController game = Play.Find<MemoryGameController>("MemoryGame");
				// Level one waits for the tutorial hand, which sits on the first character of a
				// two-character sequence while that character glows.
				Assert.True(play.Until(() => Play.Object("TutorialHand").activeSelf, 15f));
				Assert.Equal(2, game.inSequenceCharacters.Count);
				Transform first = game.inSequenceCharacters[0].transform;
				Assert.Equal(first.position, Play.Object("TutorialHand").transform.position);
				Assert.True(first.Find("Glow").gameObject.activeSelf);
				// A finger held past the long-tap time is no tap; a long tap counts as one.
				play.Do("hold " + first.name + " 1.5", "wait 0.1");
				Assert.DoesNotContain(play.Lines, l => l.StartsWith("clip played: sfx_right"));
				play.Do("hold " + first.name + " 0.6", "wait 0.1");
				Assert.Contains(play.Lines, l => l.StartsWith("clip played: sfx_right"));
				// The rotate trigger on the tapped character shows that the 0.6 s long tap was
				// accepted as correct.
				Assert.Equal("rotate", first.GetComponent<Animator>().lastTrigger);
			}
		}

		[Fact]
		public void MemoryWrongTapReplaysTheSequenceAndIdleReplaysIt()
		{
			using (Play play = new Play())
			{
				play.Enter("Heidi", Play.Save(0, 1, 1, 0, 0, 0));
				MemoryGameController game = Play.Find<MemoryGameController>("MemoryGame");
				// Waits for the player's turn, so the wrong tap below is judged and not ignored
				// during a replay.
				Assert.True(play.Until(() => Play.Field<bool>(game, "Active") && !game.sequencePlaying && Play.InputAllowed, 20f));
				// Any character object other than the first in the sequence is a wrong first tap.
				GameObject wrong = game.characterObjects.First(p => p != game.inSequenceCharacters[0]);
				int played = play.Lines.Count(l => l.StartsWith("clip played: sfx_1"));
				play.Do("tap " + wrong.name, "wait 0.1");
				Assert.True(play.Printed("clip played: sfx_wrong on SfxObject01"));
				play.Do("wait 3");
				Assert.True(game.sequencePlaying);
				Assert.True(play.Until(() => !game.sequencePlaying, 10f));
				int replayed = play.Lines.Count(l => l.StartsWith("clip played: sfx_1"));
				// The replay after the wrong sound must add at least two more sfx_1 clips than
				// were counted before the tap.
				Assert.True(replayed >= played + 2);
				// After 10.5 s with no tap, the sequence replays on its own and the progress bar
				// is still empty.
				play.Do("wait 10.5");
				Assert.True(game.sequencePlaying);
				Assert.Equal(0f, Play.Find<UnityEngine.UI.Image>("ProgressBar").fillAmount);
				// A wrong tap just before the idle replay is due replays the sequence once.
				Assert.True(play.Until(() => !game.sequencePlaying, 10f));
				// The wrong tap at 9.8 s falls just before the idle replay is due. Over the next
				// 12 s, sfx_1 rises by exactly the sequence length, which means one replay and not
				// two.
				play.Do("wait 9.8", "tap " + wrong.name);
				played = play.Lines.Count(l => l.StartsWith("clip played: sfx_1"));
				play.Do("wait 12");
				Assert.Equal(played + game.inSequenceCharacters.Count, play.Lines.Count(l => l.StartsWith("clip played: sfx_1")));
			}
		}

		/// <summary>Taps the character whose icon is in the circle, as a quick player does.</summary>
		static void PlayReaction(Play play)
		{
			// Icons are matched to objects named "Character" plus circledIcon. A value of -1 means
			// no icon is circled yet, so no tap is made.
			play.TapUntilLeaving("Morning_Reaction", () => ReactionTimeGameController.Active && ReactionTimeGameController.circledIcon != -1 && Play.InputAllowed
				? "Character" + ReactionTimeGameController.circledIcon : null, 300f);
		}

		[Fact]
		public void ReactionGameIsWonByItsCountOfCorrectTaps()
		{
			using (Play play = new Play())
			{
				play.Enter("Goat", Play.Save(0, 1, 0, 0, 0, 0));
				ReactionTimeGameController game = Play.Find<ReactionTimeGameController>("ReactionGame");
				float speed = game.scrollSpeed;
				PlayReaction(play);
				// Winning takes 16 correct taps, and scrollSpeed ends higher than it started.
				Assert.Equal(16, game.correctTapCount);
				Assert.True(game.scrollSpeed > speed);
				Assert.True(play.Printed("analytics: Game Won mini_game=Morning_Reaction"));
				Assert.Equal("HUB_Main", Application.loadedLevelName);
				Assert.Equal(1, Play.Game.Goat[0]);
			}
		}

		[Fact]
		public void ReactionCountsATappedIconOnceAndWrongTapsSlowDown()
		{
			using (Play play = new Play())
			{
				play.Enter("Goat", Play.Save(0, 1, 1, 0, 0, 0));
				ReactionTimeGameController game = Play.Find<ReactionTimeGameController>("ReactionGame");
				Assert.True(play.Until(() => ReactionTimeGameController.Active && ReactionTimeGameController.circledIcon != -1, 30f));
				int circled = ReactionTimeGameController.circledIcon;
				// A second tap on the same circled icon is not counted again. It counts as one
				// wrong tap instead, and scrollSpeed is exactly 3 afterwards.
				play.Do("tap Character" + circled, "wait 0.1", "tap Character" + circled, "wait 0.1");
				Assert.Equal(1, game.correctTapCount);
				Assert.Equal(1, Play.Field<int>(game, "wrongTapCount"));
				Assert.Equal(3f, game.scrollSpeed);

				Assert.True(play.Until(() => ReactionTimeGameController.circledIcon != -1, 20f));
				// This maps icon numbers 1 to 4 onto a different one: 1 gives 2, 3 gives 4 and 4
				// gives 1. The tap is therefore always on a character that is not circled.
				int other = ReactionTimeGameController.circledIcon % 4 + 1;
				play.Do("tap Character" + other, "wait 0.1");
				Assert.Equal(1, game.correctTapCount);
				// The wrong tap leaves the count at 1 and fires the circle's RedGlow trigger.
				Assert.Equal("RedGlow", game.circleAnimator.lastTrigger);
			}
		}

		[Fact]
		public void ReactionTutorialGlowsOnTheCircledIconsCharacter()
		{
			using (Play play = new Play())
			{
				// The reaction scene is loaded directly after choosing Goat on Splash, with no
				// Enter call and no saved progress.
				play.Start("Splash").Do("wait 0.1", "call GameManager CharacterSelected Goat", "scene Morning_Reaction");
				// circledIcon is static, so a value left from an earlier test would end the wait
				// below at once; setting it to -1 forces a fresh pick.
				ReactionTimeGameController.circledIcon = -1;
				ReactionTimeGameController game = Play.Find<ReactionTimeGameController>("ReactionGame");
				// The icon order is set by hand before the tutorial picks a circled icon.
				game.iconIndices = new[] { 3, 1, 4, 2 };
				Assert.True(play.Until(() => ReactionTimeGameController.Active && ReactionTimeGameController.circledIcon != -1, 30f));
				play.Do("wait 0.1");
				int circled = ReactionTimeGameController.circledIcon;
				Assert.True(Play.Find<shaderGlow>("Character" + circled).glowing);
				Assert.Equal(Play.Object("Character" + circled + "/Body").transform.position, Play.Object("TutorialHand").transform.position);
				// Only the character matching the circled icon glows; every other main object is
				// dark.
				Assert.Equal(1, game.mainObjects.Count(m => m.GetComponent<shaderGlow>().glowing));
			}
		}

		/// <summary>Taps the animal whose sound the round plays.</summary>
		static void PlaySound(Play play)
		{
			play.TapUntilLeaving("Morning_Sound", () =>
			{
				// The animal to tap is the Sound_Player whose IsActive field is true. It is
				// matched by object name.
				Sound_Player asked = Object.FindObjectsOfType<Sound_Player>().FirstOrDefault(p => Play.Field<bool>(p, "IsActive"));
				return SoundGameController.Active && asked != null && Play.InputAllowed ? asked.name : null;
			}, 300f);
		}

		[Theory]
		[InlineData(1, 6)]
		[InlineData(2, 7)]
		public void ListenAndFindIsWonAfterEveryRound(int level, int animals)
		{
			using (Play play = new Play())
			{
				// Joseph's progress is the fourth argument, so level minus one there starts the
				// game at the given level.
				play.Enter("Joseph", Play.Save(0, 1, 1, level - 1, 0, 0));
				SoundGameController game = Play.Find<SoundGameController>("SoundGame");
				// Level 1 shows 6 animals and level 2 shows 7. group1 holds animals / 2 of them,
				// by integer division, so 3 of 7 are in group1 and 4 are in group2.
				Assert.Equal(animals, game.activeSoundObjects.Count);
				Assert.Equal(animals, game.group1.Concat(game.group2).Count(a => a.activeSelf));
				Assert.Equal(animals / 2, game.group1.Count(a => a.activeSelf));
				PlaySound(play);
				Assert.True(play.Printed("analytics: Game Won mini_game=Morning_Sound"));
				Assert.Equal("HUB_Main", Application.loadedLevelName);
				Assert.Equal(level, Play.Game.Joseph[0]);
			}
		}

		[Fact]
		public void ListenAndFindGuidesLevelOneAndAnswersAWrongAnimal()
		{
			using (Play play = new Play())
			{
				play.Enter("Joseph", Play.Save(0, 1, 1, 0, 0, 0));
				SoundGameController game = Play.Find<SoundGameController>("SoundGame");
				Assert.True(play.Until(() => SoundGameController.Active, 10f));
				Sound_Player first = game.activeSoundObjects[0].GetComponent<Sound_Player>();
				Assert.True(Play.Object("TutorialHand").activeSelf);
				Assert.True(first.glow.glowing);
				// The hint bubble appears only after half a second of the tutorial.
				play.Do("wait 0.5");
				Assert.True(Play.Object("Bubble").activeSelf);
				Sound_Player other = game.activeSoundObjects.Skip(1).First().GetComponent<Sound_Player>();
				play.Do("tap " + other.name, "wait 0.1");
				Assert.Contains(play.Lines, l => l.StartsWith("clip played: sfx_wrong"));
				// About 1.2 s after the wrong answer, the encouragement voice line plays.
				play.Do("wait 1.2");
				Assert.Contains(play.Lines, l => l.StartsWith("clip played: voc_encourage3"));
				// A second tap on the right animal while its praise plays is no wrong answer.
				play.Do("tap " + first.name, "tap " + first.name, "wait 3");
				// Only the earlier wrong tap produced sfx_wrong, so the doubled correct tap added
				// none.
				Assert.Single(play.Lines, l => l.StartsWith("clip played: sfx_wrong"));
				Assert.True(game.ProgressBar.fillAmount > 0f);
				Assert.False(Play.Object("Bubble").activeSelf);
			}
		}

		[Fact]
		public void ProgressStopsAtFour()
		{
			using (Play play = new Play())
			{
				play.Start("Splash").Do("wait 0.1", "call GameManager CharacterSelected Peter");
				// Six wins are reported straight to the GameManager without playing, yet Peter's
				// progress stops at 4.
				for (int i = 0; i < 6; i++) Play.Game.GamePlayOver(null);
				Assert.Equal(4, Play.Game.Peter[0]);
				play.Do("call GameManager CharacterSelected Peter");
				// Choosing Peter again at the cap sets currentLevelNumber to 3 and
				// actualLevelNumber to 5.
				Assert.Equal(3, Play.Game.currentLevelNumber);
				Assert.Equal(5, Play.Game.actualLevelNumber);
			}
		}
	}
}
