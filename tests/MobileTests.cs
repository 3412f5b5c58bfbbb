/*
 * Runs the player as the Android platform and checks touch and tilt controls, the tilt tutorial,
 * the back key, banner and interstitial ads, and sharing a screenshot. Most tests go through
 * AndroidRun, which sets the controller mode and the automatic flag on GameManager after the menu
 * loads and before Play, then waits past the countdown. Steering and gas are judged from the
 * skier's WheelCollider steer angle and from its speed gain.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using StbImageSharp;
using UnityEngine;
using Xunit;

public class MobileTests
{
	/// <summary>
	/// Mode and automatic flag are set after one second on the menu, so they overwrite whatever the
	/// start read from PlayerPrefs; 2.2 s then takes the run past its countdown.
	/// </summary>
	static Session AndroidRun (Enums.ControllerMode mode, bool automatic = false)
	{
		var session = new Session (RuntimePlatform.Android);
		session.Run ("wait 1");
		GameManager.gameControllerMode = mode;
		GameManager.isAutomatic = automatic;
		session.Run ("click PlayOnClick", "wait 2.2");
		return session;
	}

	[Theory]
	[InlineData (Enums.ControllerMode.Tilt, false, "btnGasTilt btnBrakeTilt")]
	[InlineData (Enums.ControllerMode.Tilt, true, "btnBrakeTilt")]
	[InlineData (Enums.ControllerMode.Manual, false, "btnGasTilt btnManualLeft btnManualRight btnBrakeManual")]
	public void OnlyTheButtonsOfTheChosenModeShow (Enums.ControllerMode mode, bool automatic, string shown)
	{
		using var session = AndroidRun (mode, automatic);
		var buttons = new[] { "btnGasTilt", "btnBrakeTilt", "btnManualLeft", "btnManualRight", "btnBrakeManual" };
		// Where keeps the array's order, so each expected string must list its buttons in that
		// order.
		Assert.Equal (shown, string.Join (" ", buttons.Where (Session.Shown)));
	}

	[Fact]
	public void TiltSteersTheSkier ()
	{
		using var session = AndroidRun (Enums.ControllerMode.Tilt);
		var wheel = Session.Skier.GetComponent<WheelCollider> ();
		session.Run ("tilt 0.2", "wait 0.02");
		// The angle must already be finite and positive before the skier is pushed, and must stay
		// positive once it moves.
		Assert.True (float.IsFinite (wheel.steerAngle) && wheel.steerAngle > 0f);
		session.Run ("push Skier 0 0 20", "wait 0.1");
		Assert.True (wheel.steerAngle > 0f);
		session.Run ("tilt -0.2", "wait 0.1");
		Assert.True (wheel.steerAngle < 0f);
	}

	// 960 x 640: the zones lie below y 224; tilt mode halves the width, manual mode fifths it.
	[Theory]
	[InlineData (Enums.ControllerMode.Tilt, false, "100,100", "brake")]
	[InlineData (Enums.ControllerMode.Tilt, false, "900,100", "gas")]
	[InlineData (Enums.ControllerMode.Tilt, false, "900,300", "coast")]
	[InlineData (Enums.ControllerMode.Tilt, true, "", "gas")]
	[InlineData (Enums.ControllerMode.Tilt, true, "100,100", "brake")]
	[InlineData (Enums.ControllerMode.Manual, false, "100,100", "left")]
	[InlineData (Enums.ControllerMode.Manual, false, "300,100", "right")]
	[InlineData (Enums.ControllerMode.Manual, false, "700,100", "brake")]
	[InlineData (Enums.ControllerMode.Manual, false, "900,100", "gas")]
	[InlineData (Enums.ControllerMode.Manual, false, "500,100", "coast")]
	public void TouchZonesBrakeGiveGasAndSteer (Enums.ControllerMode mode, bool automatic, string touch, string effect)
	{
		using var session = AndroidRun (mode, automatic);
		var wheel = Session.Skier.GetComponent<WheelCollider> ();
		Session.Skier.speed = 30f;
		session.Run ("push Skier 0 0 20", "touch " + touch, "wait 0.2");
		// In 0.2 s gas adds 55 * 55 / 500 * 0.2 = 1.21, coasting a quarter of that.
		float gained = Session.Skier.speed - 30f;
		// Steer sign is checked before speed. With a 30 start, gas gains about 1.21 and coasting
		// about 0.30, so the 0.6 threshold falls between them, and any loss means braking.
		string seen = wheel.steerAngle < 0f ? "left" : wheel.steerAngle > 0f ? "right"
			: gained < 0f ? "brake" : gained > 0.6f ? "gas" : "coast";
		Assert.Equal (effect, seen);
	}

	[Fact]
	public void TiltTutorialShowsForThreeSecondsOnTheFirstFourRunsOnly ()
	{
		using var session = AndroidRun (Enums.ControllerMode.Tilt);
		// Each pass restarts the run from the pause menu; the 2.1 s wait takes the new run past
		// its countdown before the tutorial is checked.
		for (int run = 1; run <= 5; run++) {
			session.Run ("wait 0.1");
			// The tutorial is expected on passes 1 to 4 only; pass 5 checks that it stays hidden.
			Assert.Equal (run <= 4, Session.Shown ("mobileTiltTutorialSprite"));
			session.Run ("wait 3");
			Assert.False (Session.Shown ("mobileTiltTutorialSprite"));
			session.Run ("click PauseOnClick", "click RestartOnClick", "wait 2.1");
		}
		// The counter stops at 4 even though five runs were played.
		Assert.Equal (4, PlayerPrefs.GetInt ("TiltPlayTimes", 0));
	}

	[Fact]
	public void BackKeyOpensTheExitDialogOnceAndLeavesSettingsSaved ()
	{
		using var session = new Session (RuntimePlatform.Android);
		session.Run ("wait 1");
		// Escape is held for 0.5 s over many frames.
		string printed = session.Run ("press Escape", "wait 0.5", "release Escape");
		Assert.True (Session.Shown ("pnlMessage"));
		// Exactly one banner show proves the held key opened the dialog only once.
		Assert.Single (Regex.Matches (printed, "banner .* shown"));
		// Escape in Settings acts like Back here: it returns to the menu and stores Manual as 1.
		session.Run ("click NoOnClick", "click SettingsOnClick", "wait 1", "set cbControllerMode Manual", "press Escape", "wait 0.02", "release Escape", "wait 1");
		Assert.Contains ("scene MainMenu", session.Run ("show"));
		Assert.Equal (1, PlayerPrefs.GetInt ("GameControllerMode", 0));
	}

	[Fact]
	public void BannerShowsOnMenusPauseAndGameOverAndHidesOnLeaving ()
	{
		// Set before the Session is built, so this start counts as a first run.
		GameManager.firstRun = true;
		using var session = new Session (RuntimePlatform.Android);
		string printed = session.Run ("wait 1");
		Assert.Matches ("banner .* shown", printed);
		// On start an interstitial is shown and a new one is loaded after it.
		Assert.Matches ("interstitial .* shown(.|\n)*interstitial .* loaded", printed);
		Assert.Matches ("banner .* hidden", session.Run ("click PlayOnClick", "wait 2.2"));
		Assert.Matches ("banner .* shown(.|\n)*interstitial .* shown", session.Run ("click PauseOnClick"));
		Assert.Matches ("banner .* hidden", session.Run ("click ResumeOnClick", "wait 1"));
		Assert.Matches ("banner .* shown(.|\n)*interstitial .* shown", session.Run ("enter DeadTrigger0", "wait 1"));
		// After destroy, show still has to show an interstitial, printed after the destroy.
		Assert.Matches ("destroyed(.|\n)*interstitial .* shown", session.Run ("click InterstitialDestroy", "click InterstitialShow", "wait 0.1"));
	}

	// Leaving the menu for Settings counts one, Settings' start another; past interstitialMax (2) it shows.
	[Theory]
	[InlineData (0, false)]
	[InlineData (1, true)]
	public void InterstitialShowsWhenTheCountPassesItsMaximum (int count, bool shows)
	{
		using var session = new Session (RuntimePlatform.Android);
		session.Run ("wait 1");
		// With count 0 the two steps leave 2, which is not past the maximum; with count 1 they
		// reach 3, so the ad shows and the count resets to 0.
		GameManager.interstitialCount = count;
		string printed = session.Run ("click SettingsOnClick", "wait 1");
		Assert.Equal (shows, printed.Contains ("interstitial"));
		Assert.Equal (shows ? 0 : count + 2, GameManager.interstitialCount);
	}

	[Fact]
	public void ShareWritesAScreenshotSendsItAndRateOpensTheStore ()
	{
		using var session = AndroidRun (Enums.ControllerMode.Tilt);
		session.Run ("enter DeadTrigger0", "wait 1", "click ShareOnClick");
		// The share button is gone right after the click and comes back after one 0.02 s step, the
		// same step that prints the share intent.
		Assert.False (Session.Shown ("btnAndroidShare"));
		string printed = session.Run ("wait 0.02");
		Assert.True (Session.Shown ("btnAndroidShare"));
		// The session's data folder starts empty, so exactly one PNG must appear, and its size
		// must match the 960 × 640 screen.
		string png = Directory.GetFiles (session.dataPath, "*.png").Single ();
		var image = ImageResult.FromMemory (File.ReadAllBytes (png));
		Assert.Equal ((960, 640), (image.Width, image.Height));
		Assert.Contains ("android.net.Uri.parse(file://" + png + ")", printed);
		Assert.Contains ("currentActivity.startActivity(android.content.Intent)", printed);
		Assert.Contains ("[url] https://play.google.com/store/apps/details?id=" + GameManager.bundleIdentifier, session.Run ("click RateOnClick"));
	}
}
