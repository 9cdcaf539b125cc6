/*
 * Drives the games and the buy screen through Play, acting as a player, and checks four flows:
 * pausing, cancelling, the win animation and the purchase path. Reaction and Buy are shared
 * setups. Reaction enters the Goat game from a morning save and waits until it takes input. Buy
 * starts on the title scene and opens the buy screen through the settings script. Each test owns
 * its Play in a using block, so disposal resets the runtime and deletes the PlayerPrefs folder.
 * Assertions read scene objects through Play's static finders after each batch of commands has
 * run.
 */
using System;
using System.Reflection;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The pause menu, win animation and HUD flowers of the games, and the buy screen (22).</summary>
	public class PauseAndBuyTests
	{
		/// <summary>
		/// Play.Save(0, 1, 1, 0, 0, 0) makes a morning save with Heidi and Goat at one star.
		/// Tapping Goat loads its reaction game. The wait of up to 15 game seconds lets it reach a
		/// state where the controller is active and input is allowed; if it never does, the calling
		/// test fails here.
		/// </summary>
		static Play Reaction()
		{
			Play play = new Play();
			play.Enter("Goat", Play.Save(0, 1, 1, 0, 0, 0));
			Assert.True(play.Until(() => ReactionTimeGameController.Active && Play.InputAllowed, 15f));
			return play;
		}

		[Fact]
		public void PauseStopsTheGameUntilItIsResumed()
		{
			using (Play play = Reaction())
			{
				play.Do("tap PauseButton", "wait 0.6");
				Assert.True(Play.Game.GameIsPaused);
				Assert.False(Play.Object("PauseIcon").activeSelf);
				Assert.True(Play.Object("PlayIcon").activeSelf);
				Assert.Equal("On", Play.Find<Animator>("PauseMenu").lastTrigger);
				Transform icon = Play.Object("Goat_0").transform;
				// The icon's position is taken while paused and must not change over a further
				// second. After resuming it must differ, which shows the game moves it again.
				Vector3 held = icon.position;
				play.Do("wait 1");
				Assert.Equal(held, icon.position);

				// The music slider's value reaches both GameManager.MusicVolume and the mixer's
				// MusicLevel; the sfx value is checked on the mixer only.
				play.Do("tap MusicButton", "wait 0.6", "call MusicVolume set_value 0.4", "tap SfxButton", "wait 0.6", "call SfxVolume set_value 0.6");
				Assert.Equal(0.4f, Play.Game.MusicVolume);
				Assert.Equal(0.4f, Play.Find<AudioMixer>("AudioMixer").MusicLevel);
				Assert.Equal(0.6f, Play.Find<AudioMixer>("AudioMixer").SfxLevel);

				play.Do("tap PauseButton", "wait 0.6");
				Assert.False(Play.Game.GameIsPaused);
				Assert.True(Play.Object("PauseIcon").activeSelf);
				play.Do("wait 1");
				Assert.NotEqual(held, icon.position);

				// Leaving the app pauses the game; coming back leaves it paused, menu open.
				UnityEngine.Runtime.Pause(true);
				Assert.True(Play.Game.GameIsPaused);
				UnityEngine.Runtime.Pause(false);
				Assert.True(Play.Game.GameIsPaused);
				// The play icon is the one shown while paused, so the menu stays open rather than
				// only the flag staying set.
				Assert.True(Play.Object("PlayIcon").activeSelf);
			}
		}

		/// <summary>
		/// The first HomeButton tap, made while the game runs, leaves the scene in place. Escape
		/// toggles the pause. A home tap while paused shows the loader, logs a cancel event naming
		/// the character, and reaches the hub after a short wait.
		/// </summary>
		[Fact]
		public void EscapePausesAndHomeCancelsTheGame()
		{
			using (Play play = Reaction())
			{
				play.Do("tap HomeButton", "wait 0.6");
				Assert.Equal("Morning_Reaction", Application.loadedLevelName);
				play.Do("key escape");
				Assert.True(Play.Game.GameIsPaused);
				play.Do("key escape");
				Assert.False(Play.Game.GameIsPaused);
				play.Do("key escape", "tap HomeButton", "wait 0.6");
				Assert.True(Play.Object("Loader").activeSelf);
				Assert.Contains(play.Lines, l => l.StartsWith("analytics: GameCanceled") && l.Contains("Level_Character=Goat"));
				play.Do("wait 0.2");
				Assert.Equal("HUB_Main", Application.loadedLevelName);
			}
		}

		/// <summary>
		/// LoadIntro goes to the title scene. To get back in, the test selects Goat through
		/// GameManager and loads the game scene directly instead of going through the hub. HomeIcon
		/// then leaves without any pause.
		/// </summary>
		[Fact]
		public void LoadIntroAndTheHomeIconLeaveTheGame()
		{
			using (Play play = Reaction())
			{
				play.Do("call PauseMenu LoadIntro", "wait 0.1");
				Assert.Equal("Splash", Application.loadedLevelName);
				play.Do("call GameManager CharacterSelected Goat", "scene Morning_Reaction", "wait 0.1");
				Assert.True(play.Until(() => ReactionTimeGameController.Active && Play.InputAllowed, 15f));
				play.Do("tap HomeIcon", "wait 0.1");
				Assert.Equal("HUB_Main", Application.loadedLevelName);
			}
		}

		[Fact]
		public void WonGameShowsItsCharacterInTheWinAnimation()
		{
			using (Play play = new Play())
			{
				play.Enter("Peter", Play.Save(1, 1, 1, 1, 1, 0));
				BirdController birds = Play.Find<BirdController>("BirdGame");
				GameObject win = Play.Object("WinAnimationGameObject");
				// Until polls every 0.1 s for up to 60 s. It stops once the win object shows.
				// Otherwise, whenever GamesTwoTests.Approaching returns true, it taps the bird
				// body.
				play.Until(() => win.activeSelf || (GamesTwoTests.Approaching(birds) && Tap(play)), 60f);
				play.Do("wait 0.1");
				Assert.True(win.activeSelf);
				// The character camera sits at (6, 1, -10) as soon as the win starts, while
				// WinPeter appears only half a second later with Appear followed by Cheer.
				Assert.Equal(new Vector3(6f, 1f, -10f), Play.Object("CharacterCamera").transform.localPosition);
				Assert.False(Play.Object("WinPeter").activeSelf);
				play.Do("wait 0.5");
				Assert.True(Play.Object("WinPeter").activeSelf);
				Assert.Equal(new[] { "Appear", "Cheer" }, Play.Find<Animator>("WinPeter/Animator").triggers);
				// Four seconds in, the music fades out at 0.2 a second and stays out.
				AudioSource music = Play.Object("AudioMixer").GetComponents<AudioSource>()[0];
				// After the first mixer source stops, a further 0.2 s shows the afternoon birds
				// scene loaded and the music not restarted.
				Assert.True(play.Until(() => !music.isPlaying, 10f));
				play.Do("wait 0.2");
				Assert.Equal("Afternoon_Birds", Application.loadedLevelName);
				Assert.False(music.isPlaying);
			}
		}

		/// <summary>
		/// Always returns false, so inside the || chain it only taps and never ends the wait by
		/// itself.
		/// </summary>
		static bool Tap(Play play)
		{
			play.Do("tap BirdBody", "wait 0.1");
			return false;
		}

		/// <summary>
		/// On a morning save with Goat at one star, the three flowers start at alphas 0.5, 1 and 0.
		/// Setting the progress bar to half raises Flower1 to 0.75 within one 0.1 s step.
		/// </summary>
		[Fact]
		public void HudFlowersFollowTheLevelAndTheProgressBar()
		{
			using (Play play = new Play())
			{
				play.Enter("Goat", Play.Save(0, 1, 1, 0, 0, 0));
				play.Do("wait 0.1");
				Assert.Equal(0.5f, Play.Find<Image>("Flower1").color.a);
				Assert.Equal(1f, Play.Find<Image>("Flower2").color.a);
				Assert.Equal(0f, Play.Find<Image>("Flower3").color.a);
				Play.Find<Image>("ProgressBar").fillAmount = 0.5f;
				play.Do("wait 0.1");
				Assert.Equal(0.75f, Play.Find<Image>("Flower1").color.a);
			}
		}

		/// <summary>
		/// LoadBuyScreen is called on the settings script. The half-second wait lets the load
		/// finish before the scene name is checked.
		/// </summary>
		static Play Buy()
		{
			Play play = new Play();
			play.Start("Splash").Do("wait 0.1", "call Settings LoadBuyScreen", "wait 0.5");
			Assert.Equal("Buy", Application.loadedLevelName);
			return play;
		}

		/// <summary>
		/// Reads the question as five space-separated tokens: number, operator, number, operator,
		/// number. Only the first operator is tested: "+" gives a + b + c, anything else gives a -
		/// b + c. So "12 + 3 + 4" returns 19 and "7 - 2 + 4" returns 9.
		/// </summary>
		static int QuizAnswer()
		{
			string[] parts = Play.Find<Text>("QuestionText").text.Split(' ');
			int a = int.Parse(parts[0]), b = int.Parse(parts[2]), c = int.Parse(parts[4]);
			return parts[1] == "+" ? a + b + c : a - b + c;
		}

		/// <summary>
		/// Play points http_proxy at a closed loopback port, so the internet check fails. The
		/// failure window is up, the game is paused, the price is shown and the preloader effect is
		/// hidden. Closing the popup unpauses, and 3.5 s later the title scene is back.
		/// </summary>
		[Fact]
		public void BuyScreenWithoutInternetShowsTheFailurePopupAndThePrice()
		{
			using (Play play = Buy())
			{
				Assert.True(Play.Object("WindowParent").activeSelf);
				Assert.True(Play.Game.GameIsPaused);
				Assert.Equal("2.99 EUR", Play.Find<Text>("PriceText").text);
				Assert.False(Play.Object("PreloaderFx").activeSelf);

				play.Do("click CloseFailure", "wait 3.5");
				Assert.False(Play.Game.GameIsPaused);
				Assert.Equal("Splash", Application.loadedLevelName);
			}
		}

		[Fact]
		public void QuizRefusesAWrongAnswerAndTheStoreRefusesThePurchase()
		{
			using (Play play = Buy())
			{
				play.Do("click BuyButton");
				Assert.True(Play.Object("ParentalGateQuiz").activeSelf);
				int answer = QuizAnswer();
				// (answer + 1) % 10 is one digit that differs from any one-digit answer; for
				// example, 9 gives Key0. The field turns red, the quiz stays open, and only the
				// wrong-answer event is logged.
				play.Do("click Key" + (answer + 1) % 10, "click KeyOK");
				Assert.Equal(Color.red, Play.Find<InputField>("QuizAnswer").colors.normalColor);
				Assert.True(Play.Object("ParentalGateQuiz").activeSelf);
				Assert.DoesNotContain("analytics: ParentalGateSolved", play.Lines);
				Assert.Contains("analytics: Parental Gate before buy screen wrong answer", play.Lines);

				// After three keys, TypedAnswer shows only the last one, 9.
				play.Do("click KeyClear", "click Key7", "click Key8", "click Key9");
				Assert.Equal("9", Play.Find<Text>("TypedAnswer").text);
				play.Do("click KeyClear");
				// The right answer is entered one key per digit after a clear.
				foreach (char digit in answer.ToString()) play.Do("click Key" + digit);
				play.Do("click KeyOK");
				Assert.Equal(Color.white, Play.Find<InputField>("QuizAnswer").colors.normalColor);
				Assert.Contains("analytics: ParentalGateSolved", play.Lines);
				// ProcessingView is shown as the purchase starts. It is gone 0.1 s later with a
				// failed purchase logged.
				Assert.True(Play.Object("ProcessingView").activeSelf);
				play.Do("wait 0.1");
				Assert.False(Play.Object("ProcessingView").activeSelf);
				Assert.Contains(play.Lines, l => l.StartsWith("analytics: PurchaseUnsuccessful"));

				play.Do("click RestoreButton", "wait 0.1");
				Assert.Contains(play.Lines, l => l.StartsWith("analytics: RestoreUnsuccsessful"));
				// The restore fails too, so the FullVersion key is never written and the game
				// stays unpurchased.
				Assert.False(PlayerPrefs.HasKey("FullVersion"));
				Assert.False(Play.Game.IsGamePurchased());
			}
		}

		/// <summary>
		/// With a stored trial timer of 69, Play on the title scene leads to the buy screen instead
		/// of the hub.
		/// </summary>
		[Fact]
		public void APaidPurchaseUnlocksTheFullVersionAndOpensTheTrialGate()
		{
			using (Play play = new Play())
			{
				PlayerPrefs.SetFloat("TrialTimer", 69f);
				PlayerPrefs.Save();
				play.Start("Splash").Do("wait 0.1", "tap PlayButton", "wait 1");
				Assert.Equal("Buy", Application.loadedLevelName);

				// The test alone plays the store's part for a paid purchase.
				FieldInfo paid = typeof(GoogleIABManager).GetField("purchaseSucceededEvent", BindingFlags.Static | BindingFlags.NonPublic);
				((Action<GooglePurchase>)paid.GetValue(null))(new GooglePurchase { productId = "upgrade_heidi_full" });
				// Raising the store's purchase event with the full-version product id stores
				// FullVersion = 1 at once. After 3.5 s the title is back, and Play now opens the
				// hub despite the timer.
				Assert.Equal(1, PlayerPrefs.GetInt("FullVersion"));
				Assert.True(Play.Game.IsGamePurchased());
				play.Do("wait 3.5");
				Assert.Equal("Splash", Application.loadedLevelName);
				play.Do("tap PlayButton", "wait 1");
				Assert.Equal("HUB_Main", Application.loadedLevelName);
			}
		}

		/// <summary>
		/// GoToBuyScreen on the hub's popup loads the buy screen after 3.5 s and stores
		/// buy_popup_has_been_shown as 1.
		/// </summary>
		[Fact]
		public void BuyInfoPopupLeadsToTheBuyScreen()
		{
			using (Play play = new Play())
			{
				play.Start("HUB_Main").Do("wait 0.5", "call BuyInfoPopup GoToBuyScreen", "wait 3.5");
				Assert.Equal("Buy", Application.loadedLevelName);
				Assert.Equal(1, PlayerPrefs.GetInt("buy_popup_has_been_shown"));
			}
		}
	}
}
