/*
 * Exercises the title scene through Play: settings drop-down, exit prompt, language choice,
 * volumes, credits, reset, parental gate, time trial and the buttons that leave the scene. Splash
 * builds a Play for a given language, starts the Splash scene and runs half a second so its
 * start-up code has run before objects are read. SavedFields splits the stored GameData string on
 * '|' so a test can check one field. Play.Save lays out the fields: index 2 holds Heidi's stars, 6
 * the afternoon lock and 9 the language.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The title screen, scene 1, played through the host.</summary>
	public class SplashTests
	{
		static Play Splash(string lang = "en")
		{
			Play play = new Play(lang);
			play.Start("Splash").Do("wait 0.5");
			return play;
		}

		/// <summary>
		/// Each read goes to PlayerPrefs afresh, so it shows the latest saved string.
		/// </summary>
		static string[] SavedFields { get { return PlayerPrefs.GetString("GameData").Split('|'); } }

		/// <summary>
		/// Opening the settings pauses the game and sends On. The music and credits panels replace
		/// each other. Closing the settings unpauses, sends Off and hides the open panel.
		/// </summary>
		[Fact]
		public void SettingsDropDownPausesAndShowsOnePanelAtATime()
		{
			using (Play play = Splash())
			{
				play.Do("tap SettingsButton", "wait 0.6");
				Assert.True(Play.Game.GameIsPaused);
				Assert.Equal("On", Play.Find<Animator>("Settings").lastTrigger);

				play.Do("tap MusicButton", "wait 0.6");
				Assert.True(Play.Object("MusicVolume").activeSelf);
				play.Do("tap CreditsButton", "wait 0.6");
				Assert.True(Play.Object("CreditsDialogue").activeSelf);
				Assert.False(Play.Object("MusicVolume").activeSelf);

				play.Do("tap SettingsButton", "wait 0.6");
				Assert.False(Play.Game.GameIsPaused);
				Assert.Equal("Off", Play.Find<Animator>("Settings").lastTrigger);
				Assert.False(Play.Object("CreditsDialogue").activeSelf);
			}
		}

		[Fact]
		public void EscapeTogglesTheExitPopupAndExitQuits()
		{
			using (Play play = Splash())
			{
				// Escape shows the exit prompt in place of the play button, and a second escape
				// restores the button.
				play.Do("key escape");
				Assert.True(Play.Object("backButtonExitPopUpObj").activeSelf);
				Assert.False(Play.Object("PlayButton").activeSelf);
				play.Do("key escape");
				Assert.False(Play.Object("backButtonExitPopUpObj").activeSelf);
				Assert.True(Play.Object("PlayButton").activeSelf);

				// With the settings open, the prompt folds them and the game is no longer paused.
				play.Do("tap SettingsButton", "wait 0.6");
				Assert.True(Play.Game.GameIsPaused);
				play.Do("key escape", "wait 0.1");
				Assert.False(Play.Game.GameIsPaused);
				// The host prints Application.Quit instead of quitting, so the test can see it.
				play.Do("tap ExitYes", "wait 0.6");
				Assert.True(play.Printed("Application.Quit"));
			}
		}

		/// <summary>
		/// Flag3 selects language index 3. It is saved in field 9 and switches the flag, title
		/// sprite and play text to the German set. After LoadIntro, the mixer's first clip is the
		/// title voice, 1.3 s long to three places.
		/// </summary>
		[Fact]
		public void PickedLanguageIsSavedShownAndVoiced()
		{
			using (Play play = Splash())
			{
				play.Do("tap SettingsButton", "wait 0.6", "tap LocalButton", "wait 0.6", "click Flag3", "wait 0.1");
				Assert.Equal(3, Play.Game.languageIndex);
				Assert.Equal("3", SavedFields[9]);
				Assert.Equal("flag_German", Play.Find<LanguageSelect>("LanguageSelect").ThisFlag.sprite.name);
				Assert.Equal("title_German", Play.Find<Image>("Title").sprite.name);
				Assert.Equal("Spielen", Play.Find<Text>("PlayText").text);

				play.Do("call Settings LoadIntro", "wait 0.1");
				AudioClip voice = Play.Find<AudioMixer>("AudioMixer").AudioObjects[0];
				Assert.Equal("voc_title", voice.name);
				Assert.Equal(1.3f, voice.length, 3);
			}
		}

		[Fact]
		public void LanguageSelectorLaysOutTheFlags()
		{
			using (Play play = Splash())
			{
				// Once the selector has opened, Flag4 sits exactly on FlagSlot4 and the slider
				// reads 0.462.
				play.Do("tap SettingsButton", "wait 0.6", "tap LocalButton", "wait 0.6");
				Assert.Equal(Play.Object("FlagSlot4").transform.position, Play.Object("Flag4").transform.position);
				Assert.Equal(0.462f, Play.Find<Slider>("LanguageSelector").value, 3);
			}
		}

		[Fact]
		public void VolumeSlidersDriveGameManagerMixerAndSounds()
		{
			using (Play play = Splash())
			{
				// Music at 0.3 sets the mixer's own AudioSource to 0.3. The flag click plays
				// sfx_click on SfxObject01, whose volume then equals the sfx level 0.4. Ambience
				// settles at 0.2.
				play.Do("tap SettingsButton", "wait 0.6", "tap MusicButton", "wait 0.6", "call MusicVolume set_value 0.3");
				play.Do("tap SfxButton", "wait 0.6", "call SfxVolume set_value 0.4", "tap LocalButton", "wait 0.6", "click Flag1", "wait 0.1");
				Assert.Equal(0.3f, Play.Game.MusicVolume);
				Assert.Equal(0.4f, Play.Game.SfxVolume);
				Assert.Equal(0.3f, Play.Find<AudioSource>("AudioMixer").volume, 3);
				Assert.Equal(0.4f, Play.Find<AudioMixer>("AudioMixer").SfxLevel);
				Assert.Equal(0.2f, Play.Find<AudioSource>("Ambience").volume, 3);
				Assert.True(play.Printed("clip played: sfx_click on SfxObject01"));
				Assert.Equal(0.4f, Play.Find<AudioSource>("SfxObject01").volume, 3);
			}
		}

		[Fact]
		public void CreditsScrollStopWhileHeldAndCloseAtTheEnd()
		{
			using (Play play = Splash())
			{
				play.Do("tap SettingsButton", "wait 0.6", "tap CreditsButton", "wait 1");
				Transform credits = Play.Object("CreditsText").transform;
				Assert.StartsWith("DEVELOPED BY", credits.GetComponent<TextMesh>().text);
				float y = credits.position.y;
				Assert.True(y > -6f);
				// A one-second hold on the title keeps the credits within 0.2 units of where they
				// were, so holding stops the scroll.
				play.Do("hold Title 1");
				Assert.True(Mathf.Abs(credits.position.y - y) < 0.2f);
				// The slider reads 1 at the start and 0 at the end, and moving it places the credits.
				play.Do("call CreditSlider set_value 0.75");
				Assert.Equal(-2.5f, credits.position.y, 3);
				// Eight more seconds reach the end of the credits, and the dialogue closes by
				// itself.
				play.Do("wait 8");
				Assert.False(Play.Object("CreditsDialogue").activeSelf);
			}
		}

		/// <summary>
		/// Runs once with the good-night flag set and once cleared. On restart the challenge badge
		/// follows the flag. Reset hides it either way, zeroes Heidi's stars, locks the afternoon,
		/// unpauses, and saves "0,0,0" in field 2 and "True" in field 6.
		/// </summary>
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ResetClearsProgressAndTheChallengeBadge(bool goodNightDone)
		{
			using (Play play = Splash())
			{
				Play.Game.Heidi[0] = 2;
				Play.Game.isAfternoonLocked = false;
				Play.Game.GoodNightGameOnceComplete = goodNightDone;
				// The save is written and flushed before the scene restarts, so the badge is
				// judged on reloaded data.
				Play.Game.SaveData();
				PlayerPrefs.Save();
				play.Start("Splash").Do("wait 0.5");
				Assert.Equal(goodNightDone, Play.Object("_ChallengeText").activeSelf);

				play.Do("tap SettingsButton", "wait 0.6", "tap ResetButton", "wait 0.6", "tap ResetYes", "wait 0.6");
				Assert.False(Play.Object("_ChallengeText").activeSelf);
				Assert.Equal(new[] { 0, 0, 0 }, Play.Game.Heidi);
				Assert.True(Play.Game.isAfternoonLocked);
				Assert.False(Play.Game.GameIsPaused);
				Assert.Equal("0,0,0", SavedFields[2]);
				Assert.Equal("True", SavedFields[6]);
			}
		}

		[Fact]
		public void ParentalGateOpensThePrivacyLinkOnlyAfterAFullPress()
		{
			using (Play play = Splash())
			{
				Image bar = Play.Find<Image>("LoadBar");
				// A one-second hold is too short: the gate event is logged, but no URL opens and
				// the bar stays empty.
				play.Do("hold ParentalGate 1", "wait 0.1");
				Assert.True(play.Printed("analytics: Parental Gate Title Screen"));
				Assert.DoesNotContain(play.Lines, l => l.StartsWith("OpenURL"));
				Assert.Equal(0f, bar.fillAmount);

				// A four-second hold completes the gate. It logs the promotion window and opens
				// the policy link. After the dialog is removed, the publisher logo opens the
				// second policy link.
				play.Do("hold ParentalGate 4");
				Assert.True(play.Printed("analytics: Cross Promotion Window opened"));
				Assert.True(play.Printed("OpenURL: http://www.publisher.example/Privacy-Policy-EN.pdf"));

				play.Do("call ParentalGate RemoveDialogBox");
				Assert.False(Play.Object("ParentalMsgBox").activeSelf);
				play.Do("click PublisherLogo");
				Assert.True(play.Printed("OpenURL: http://www.privacy-policy.example/Privacy-Policy-EN.pdf"));
			}
		}

		[Fact]
		public void EscapeClosesTheParentalGate()
		{
			using (Play play = Splash())
			{
				// A raw touch that begins on the gate's screen point and lasts a second opens the
				// message box. Escape then closes it and empties the bar.
				Input.SetTouch(TouchPhase.Began, Example.Host.ScreenPoint(Play.Object("ParentalGate")), Vector2.zero, 1);
				play.Do("wait 1");
				Assert.True(Play.Object("ParentalMsgBox").activeSelf);
				play.Do("key escape", "wait 0.1");
				Assert.False(Play.Object("ParentalMsgBox").activeSelf);
				Assert.Equal(0f, Play.Find<Image>("LoadBar").fillAmount);
				// Each press restarts the gate, whose button still jiggles every 6 or 7 seconds.
				play.Do("key escape", "wait 0.1");
				// The same list is counted again after 14 s. A jiggle every 6 to 7 seconds gives
				// 14 / 7 = 2 up to 14 / 6 ≈ 2.3, hence 2 or 3.
				List<string> triggers = Play.Find<Animator>("ParentalGate").triggers;
				int jiggles = triggers.Count(t => t == "Jiggle");
				play.Do("wait 14");
				Assert.InRange(triggers.Count(t => t == "Jiggle") - jiggles, 2, 3);
			}
		}

		[Fact]
		public void TimeTrialCountsDownInTheChosenLanguageAndStaysOver()
		{
			using (Play play = Splash("de"))
			{
				Assert.True(Play.Object("_TimeTrialBoard").activeSelf);
				play.Do("tap StartTrial", "wait 0.6");
				Assert.False(Play.Object("_TimeTrialBoard").activeSelf);
				// TrialTimer counts elapsed time. At 8 the text shows 01:01; at 60, which is 52 s
				// later, it shows 00:09, which is 52 s less.
				Play.Game.TrialTimer = 8f;
				play.Do("wait 0.1");
				Assert.Equal("Verbleibende Zeit: 01:01", Play.Find<Text>("_Timer").text);
				Play.Game.TrialTimer = 60f;
				play.Do("wait 0.1");
				Assert.Equal("Verbleibende Zeit: 00:09", Play.Find<Text>("_Timer").text);
				// Ten more seconds pass the limit. The display stops at 00:00, and the trial stays
				// over after a quit and restart: the board stays hidden and Play leads to the buy
				// screen.
				play.Do("wait 10");
				Assert.True(Play.Game.TimeTrialOver());
				Assert.Equal("Verbleibende Zeit: 00:00", Play.Find<Text>("_Timer").text);
				play.Quit();

				play.Start("Splash").Do("wait 0.5");
				Assert.True(Play.Game.TimeTrialOver());
				Assert.False(Play.Object("_TimeTrialBoard").activeSelf);
				play.Do("tap PlayButton", "wait 1");
				Assert.Equal("Buy", Application.loadedLevelName);

				// BackButton returns to the title, but StartTrial cannot start a new trial.
				play.Do("click BackButton", "wait 4", "tap StartTrial", "wait 0.6");
				Assert.Equal("Splash", Application.loadedLevelName);
				Assert.False(Play.Object("_TimeTrialBoard").activeSelf);
				Assert.True(Play.Game.TimeTrialOver());
			}
		}

		/// <summary>
		/// With FullVersion set, the stored timer of 69 has no effect: the timer is hidden, the
		/// full-version text is shown and Play reaches the hub.
		/// </summary>
		[Fact]
		public void FullVersionHidesTheTrialAndShowsItsText()
		{
			using (Play play = new Play())
			{
				PlayerPrefs.SetInt("FullVersion", 1);
				PlayerPrefs.SetFloat("TrialTimer", 69f);
				PlayerPrefs.Save();
				play.Start("Splash").Do("wait 0.5");
				Assert.False(Play.Object("TimeTrialTimer").activeSelf);
				Assert.True(Play.Find<Text>("FullVersionText").enabled);
				play.Do("tap PlayButton", "wait 1");
				Assert.Equal("HUB_Main", Application.loadedLevelName);
			}
		}

		[Fact]
		public void PlayOpensTheHubAndLoadIntroTheTitle()
		{
			using (Play play = Splash())
			{
				Assert.False(Play.Find<Text>("FullVersionText").enabled);
				play.Do("tap PlayButton", "wait 1");
				Assert.Equal("HUB_Main", Application.loadedLevelName);
				// Loading index 0 from the hub brings back the title scene within 0.1 s.
				Play.Game.LoadLevelAsync(0);
				play.Do("wait 0.1");
				Assert.Equal("Splash", Application.loadedLevelName);
			}
		}

		[Fact]
		public void SpriteButtonSendsItsTypedArgumentAndLoadsByName()
		{
			using (Play play = Splash())
			{
				// Rewires StartTrial to call UpdateFlag on LanguageSelect with "2" under
				// CallBackType 1, and to load HUB_Main. The tap plays the release sound at once.
				// After 0.6 s the language index is the number 2 and the hub is loaded.
				SpriteButton button = Play.Find<SpriteButton>("StartTrial");
				button.CallBackObj = Play.Object("LanguageSelect");
				button.CallBackFunction = "UpdateFlag";
				button.CallBackString = "2";
				button.CallBackType = 1;
				button.LoadLevelName = "HUB_Main";
				play.Do("tap StartTrial");
				Assert.True(play.Printed("clip played: button_release on StartTrial"));
				play.Do("wait 0.6");
				Assert.Equal(2, Play.Game.languageIndex);
				Assert.Equal("HUB_Main", Application.loadedLevelName);
			}
		}

		[Fact]
		public void TitleScreenPartsRunInFrames()
		{
			using (Play play = Splash())
			{
				// At start the logo x is 10/3, the mountain y is -4, the version font size is 2
				// and the ambient light is mid-grey. After three seconds the indicator shows, the
				// birds sound has played, the sun is at 35 degrees and the clouds have scrolled
				// past 0.3.
				Assert.Equal(10f / 3f, Play.Object("Logo").transform.position.x, 2);
				Assert.Equal(-4f, Play.Object("Mountain").transform.position.y, 2);
				Assert.Equal(2, Play.Find<GUIText>("VersionText").fontSize);
				Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f), RenderSettings.ambientLight);
				play.Do("wait 3");
				Assert.True(Play.Object("IndicatorObject").activeSelf);
				Assert.True(play.Printed("clip played: sfx_birds on ActiveObject"));
				Assert.Equal(35f, Play.Object("Sun").transform.eulerAngles.z, 0);
				Assert.True(Play.Find<MeshRenderer>("Clouds").material.mainTextureOffset.x > 0.3f);
				play.Do("call PreLoader StartLoader");
				Assert.True(Play.Object("Loader").activeSelf);
			}
		}
	}
}
