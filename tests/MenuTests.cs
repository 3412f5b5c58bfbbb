/*
 * Drives the player through its main menu with scripted commands, then checks GameManager's static
 * fields and the printed log. Two tests write settings in one Session, dispose it, and start a
 * second Session on the same data folder, so the values have to survive a restart. The other tests
 * check that menu buttons pass through the loading screen, that the exit dialog swallows other
 * clicks until No is pressed, and that the link buttons print their addresses.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartReadsSavedSettingsAndReachesTheMenuWithMusicAndAds ()
	{
		string data;
		// The first session only seeds PlayerPrefs into a fresh data folder; its disposal ends
		// that start so the next Session reads them as saved settings.
		using (var first = new Session ()) {
			data = first.dataPath;
			PlayerPrefs.SetInt ("GameLevel", 3);
			PlayerPrefs.SetFloat ("MusicVolume", 0.5f);
			PlayerPrefs.SetFloat ("SoundVolume", 0.4f);
			PlayerPrefsX.SetBool ("Acceleration", true);
			PlayerPrefs.SetInt ("GameControllerMode", 1);
			PlayerPrefs.SetInt ("isFirstBootGas", 0);
		}
		// Passing the same dataPath makes this a second start of the same install, not a first
		// run.
		using var session = new Session (dataPath: data);
		session.Run ("wait 2");
		// Printed covers everything since construction, and "show" adds the scene listing after
		// two seconds of running.
		string printed = session.Printed + session.Run ("show");
		Assert.Equal (3, GameManager.level);
		Assert.Equal (0.4f, GameManager.soundVolume);
		Assert.True (GameManager.isAutomatic);
		// The saved 1 must come back as Manual, the same mapping the settings test relies on.
		Assert.Equal (Enums.ControllerMode.Manual, GameManager.gameControllerMode);
		Assert.Equal (0, GameManager.isFirstBootGas);
		// The expected volume is 0.45 times the saved 0.5; the settings test expects the same
		// ratio (0.3 gives 0.135).
		Assert.Contains ("[audio] MusicManager plays music at 0.225", printed);
		Assert.Matches ("banner .* loaded", printed);
		Assert.Matches ("interstitial .* loaded", printed);
		Assert.Contains ("scene MainMenu", printed);
		Assert.Contains ("playing MusicManager: music", printed);
		// The menu must not start the skier's sound, only the music.
		Assert.DoesNotContain ("audioSkier", printed);
		Assert.Contains ("lblPlay: Play", printed);
		Assert.Contains ("lblSettings: Settings", printed);
		Assert.DoesNotContain ("pnlMessage", printed);
	}

	[Theory]
	[InlineData ("PlayOnClick", "PlayGame", Enums.GameMode.slalom)]
	[InlineData ("TestOnClick", "PlayGame", Enums.GameMode.freeStyle)]
	[InlineData ("SettingsOnClick", "Settings", Enums.GameMode.slalom)]
	public void MenuButtonsOpenTheirScenesThroughTheLoadingScreen (string button, string scene, Enums.GameMode mode)
	{
		using var session = new Session ();
		// Forcing slalom first lets the TestOnClick case prove a switch to freestyle and the
		// Settings case prove the mode is left alone.
		GameManager.gameModeType = Enums.GameMode.slalom;
		// One 0.02 s step after the click is early enough to catch the loading screen before the
		// target scene replaces it.
		string printed = session.Run ("wait 1", "click " + button, "wait 0.02", "show");
		Assert.Contains ("scene LoadingScreen", printed);
		Assert.Contains ("audioSelect plays select", printed);
		Assert.Contains ("scene " + scene, session.Run ("wait 1", "show"));
		Assert.Equal (mode, GameManager.gameModeType);
	}

	[Fact]
	public void ExitDialogBlocksTheMenuUntilNoAndYesQuits ()
	{
		using var session = new Session ();
		session.Run ("wait 1", "click ExitOnClick");
		Assert.Equal (GameManager.exit, Session.Text ("lblMessage"));
		Assert.True (Session.Shown ("btnYes") && Session.Shown ("btnNo") && !Session.Shown ("btnOK"));
		// With the dialog open, none of these clicks may leave the menu or print a link.
		string ignored = session.Run ("click PlayOnClick", "click RateOnClick", "click ExitOnClick", "wait 0.5", "show");
		Assert.Contains ("scene MainMenu", ignored);
		Assert.DoesNotContain ("[url]", ignored);
		session.Run ("click NoOnClick");
		Assert.False (Session.Shown ("pnlMessage"));
		string urls = session.Run ("click RateOnClick", "click FacebookOnClick", "click TwitterOnClick");
		Assert.Contains ("[url] https://play.google.com/store/apps/details?id=" + GameManager.bundleIdentifier, urls);
		Assert.Contains ("[url] https://www.facebook.com/", urls);
		Assert.Contains ("[url] https://twitter.com/", urls);
		session.Run ("click ExitOnClick");
		// The test reads a false return from Player.Run on YesOnClick as the player having quit.
		Assert.False (session.player.Run ("click YesOnClick"));
	}

	[Fact]
	public void SettingsShowSavedValuesChangeTheMusicAtOnceAndAreReadBackOnTheNextStart ()
	{
		string data;
		using (var first = new Session ()) {
			data = first.dataPath;
			// A fresh data folder gives the defaults checked below: music 0.8, acceleration off,
			// Tilt mode.
			string printed = first.Run ("wait 1", "click SettingsOnClick", "wait 1", "show");
			Assert.Contains ("MusicSlider = 0.8", printed);
			Assert.Contains ("cbAcceleration = False", printed);
			Assert.Contains ("cbControllerMode = Tilt", printed);
			// A zero music slider has to stop the music at once, not only save the value.
			Assert.Contains ("[audio] MusicManager stops", first.Run ("set MusicSlider 0"));
			first.Run ("set SoundSlider 0.6", "set cbAcceleration true", "set cbControllerMode Manual", "click BackOnClick", "wait 1");
			Assert.Contains ("scene MainMenu", first.Run ("show"));
		}
		using var second = new Session (dataPath: data);
		second.Run ("wait 1");
		Assert.Equal (0f, GameManager.musicVolume);
		Assert.Equal (0.6f, GameManager.soundVolume);
		Assert.True (GameManager.isAutomatic);
		Assert.Equal (Enums.ControllerMode.Manual, GameManager.gameControllerMode);
		string shown = second.Run ("click SettingsOnClick", "wait 1", "show");
		// The slider moved to 0.3 restarts the music at 0.3 × 0.45 = 0.135, even though the saved
		// volume was 0.
		Assert.Contains ("[audio] MusicManager plays music at 0.135", second.Run ("set MusicSlider 0.3"));
		Assert.Contains ("cbAcceleration = True", shown);
		Assert.Contains ("cbControllerMode = Manual", shown);
	}
}
