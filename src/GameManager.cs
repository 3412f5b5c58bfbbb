/*
 * Holds global static state shared across scenes: the target scene and level, settings, game mode
 * and state, timers and UI strings. The static constructor runs on first access; it keeps the
 * screen awake, starts in slalom mode and applies the quality setting. The helpers scale the
 * legacy GUI and guess whether the device is a tablet.
 */
using UnityEngine;
using static Enums;

public static class GameManager
{
	#region VARIABLES
	//INFO
	public static string productName = "Ski Snowboarder Race";
	public static string bundleIdentifier = "com.prirero.skisnowboarderrace";
	//SCENE
	public static string scene = "Splash";
	/// <summary>
	/// Starts at 1, and FinishTrigger raises it after each passed finish.
	/// </summary>
	public static int level = 1;
	//SIZE
	static int ScreenWidth = 960;
	static int ScreenHeight = 640;
	//SETTINGS
	public static Enums.ControllerMode gameControllerMode;
	public static bool isAutomatic;
	public static bool soundOnOff = true;
	public static float musicVolume = 0.8f;
	public static float soundVolume = 0.8f;
	public static int isFirstBootGas = 1;
	public static int isFirstBootBrake = 1;
	//ADS
	public static int interstitialCount;
	public static int interstitialMax = 2;
	//FIRST RUN
	public static bool firstRun = true;
	//GAME STATE
	public static GameState gameState;
	//GAME
	public static float timeLeft = 180;
	/// <summary>
	/// 15 matches the level 1 flag threshold in FinishTrigger, which sets this to 25 once a level
	/// is passed.
	/// </summary>
	public static int maxFlag = 15;
	public static Enums.GameMode gameModeType;
	//STRINGS
	public static string music = "Music";
	public static string sound = "Sound";
	public static string acceleration = "Acceleration";
	public static string play = "Play";
	public static string settings = "Settings";
	public static string back = "Back";
	public static string exit = "Do you really want to Exit?";
	public static string yes = "Yes";
	public static string no = "No";
	public static string gameOver = "Game Over";
	public static string restart = "RESTART";
	public static string resume = "RESUME";
	public static string mainMenu = "MAIN MENU";
	public static string distance = "DISTANCE";
	public static string speed = "SPEED";
	public static string score = "SCORE";
	public static string gameMode = "GAME MODE";
	public static string firstBootGas = "Press here to Accelerate";
	public static string firstBootBrake = "Press here to Brake";
	public static string controllerModeTitle = "Controller Mode";
	public static string tiltAccelerometer = "Tilt";
	public static string manual = "Manual";
	public static string mobileTiltTutorial = "Tilt+Device+To Rotate+Skier";
	public static string OK = "OK";
	//IMAGES
	[System.NonSerialized]
	public static Texture2D imgSplash;
	//Quality
	public static Enums.GraphicsQuality graphicsQuality = Enums.GraphicsQuality.Low;
	#endregion
	#region CONSTRUCTORS
	static GameManager ()
	{
        // Keeps the screen on while playing.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
		gameState = Enums.GameState.start;
		// Play starts in slalom until the mode is changed, and the mode decides whether flags
		// count and whether a finish can fail.
		gameModeType = Enums.GameMode.slalom;

		// With the default Low setting, this selects quality level 0 at startup.
		AdjustGraphicsQuality ();
	}
	#endregion
	#region METHODS
	public static Matrix4x4 AutoResize ()
	{
		// Each screen axis is divided by its design axis, and the GUI is scaled by that ratio; for
		// 1920x1080 the scale is (2, 1.6875), and the 960x640 design screen gives (1, 1).
		var resizeRatio = new Vector2 ((float)Screen.width / ScreenWidth, (float)Screen.height / ScreenHeight);
		return Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(resizeRatio.x,
			resizeRatio.y, 1));
	}
	public static void AdjustGraphicsQuality ()
	{
		// Low maps to quality level 0, and Medium and High both map to level 1. The numbers are
		// indices into the project's quality settings list.
		switch (GameManager.graphicsQuality) {
		case GraphicsQuality.Low:
			QualitySettings.SetQualityLevel (0);
			break;
		case GraphicsQuality.Medium:
			QualitySettings.SetQualityLevel (1);
			break;
		case GraphicsQuality.High:
			QualitySettings.SetQualityLevel (1);
			break;
		}
	}
	public static bool IsTablet ()
	{
		var isTablet = false;

		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			// Dividing pixels by dots per inch gives inches. For example, 1200x1920 at 320 dpi is
			// 3.75 by 6 in, a diagonal of about 7.08 in, so it counts as a tablet because it
			// reaches 6 in. Non-mobile platforms always return false.
			var width = Screen.width / Screen.dpi;
			var height = Screen.height / Screen.dpi;
			var diagonal = Mathf.Sqrt(Mathf.Pow(width, 2) + Mathf.Pow(height, 2));
			if (diagonal >= 6)
				isTablet = true;
		}
        
		return isTablet;
	}
	#endregion
}
