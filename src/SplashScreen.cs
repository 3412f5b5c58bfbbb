/*
 * Acts as the first scene. Awake stores the splash image and loads saved settings from PlayerPrefs
 * into GameManager. Start keeps the screen awake and loads the LoadingScreen scene after setting
 * GameManager.scene to MainMenu. Meanwhile OnGUI draws the splash stretched over the whole screen.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour {
	public Texture2D imgSplash;

	private void Awake () 
	{
		GameManager.imgSplash = imgSplash;
		LoadSettings ();
	}

	private void Start()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		StartCoroutine (StartScene ());
	}

	private IEnumerator StartScene()
	{
		GameManager.scene = "MainMenu";
		Application.LoadLevel("LoadingScreen");
		yield return null;
	}

	private void LoadSettings()
	{
		// On a first run the defaults apply: level 1, both volumes 0.8, automatic acceleration off
		// and both first-boot flags set to 1.
		GameManager.level 		= PlayerPrefs.GetInt("GameLevel", 1);
		GameManager.musicVolume = PlayerPrefs.GetFloat("MusicVolume", 0.8f);
		GameManager.soundVolume = PlayerPrefs.GetFloat("SoundVolume", 0.8f);
		GameManager.isAutomatic = PlayerPrefsX.GetBool("Acceleration", false);
		GameManager.isFirstBootGas = PlayerPrefs.GetInt ("isFirstBootGas", 1);
		GameManager.isFirstBootBrake = PlayerPrefs.GetInt ("isFirstBootBrake", 1);

		int gameControllerModeIdx = PlayerPrefs.GetInt("GameControllerMode", 0);
		// As Settings saves it: 0 selects Tilt, any other stored value Manual.
		GameManager.gameControllerMode = (gameControllerModeIdx == 0) ? Enums.ControllerMode.Tilt : Enums.ControllerMode.Manual;
	}

	private void OnGUI()
	{
		if (GameManager.imgSplash != null)
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), GameManager.imgSplash, ScaleMode.StretchToFill);

		GUI.matrix = GameManager.AutoResize();
	}
}
