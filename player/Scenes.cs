// The game's five scenes, built by name when a script loads one, as the engine loads them from
// the project: the objects that the scripts look up, named as the scripts name them, with the
// tags they compare, the components and the inspector values they read. Art is blank and every
// clip a silent placeholder.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	public static void Build (string name)
	{
		switch (name) {
		case "Splash":
			SplashScene ();
			break;
		case "LoadingScreen":
			var loading = Make ("LoadingScreen").AddComponent<LoadingScreen> ();
			loading.loadingbarBackground = Art ("loadingbarBackground");
			loading.loadingbar = Art ("loadingbar");
			loading.loadingColor = Art ("loadingColor");
			break;
		case "MainMenu":
			MenuScene ();
			break;
		case "Settings":
			SettingsScene ();
			break;
		case "PlayGame":
			PlayScene ();
			break;
		default:
			Engine.Log ("[error] no scene " + name);
			break;
		}
	}

	static void SplashScene ()
	{
		Make ("Splash").AddComponent<SplashScreen> ().imgSplash = Art ("imgSplash");
		Make ("MusicManager", tag: "MusicManager").AddComponent<MusicManager> ().startMusic = new AudioClip ("music");
		Make ("AdMobManager").AddComponent<AdMobManager> ();
	}

	static void MenuScene ()
	{
		var menu = Make ("MainMenu");
		menu.AddComponent<MainMenu> ();
		menu.AddComponent<SoundController> ().selectSound = new AudioClip ("select");
		var ui = Make ("UI Root").transform;
		Button ("btnPlay", ui, "lblPlay");
		Button ("btnTest", ui, "lblTest", "Test");
		Button ("btnSettings", ui, "lblSettings");
		Button ("btnExit", ui, "lblExit", "Exit");
		Button ("btnRate", ui, "lblRate", "Rate");
		Button ("btnFacebook", ui, "lblFacebook", "Facebook");
		Button ("btnTwitter", ui, "lblTwitter", "Twitter");
		var dialog = Make ("pnlMessage", ui);
		dialog.AddComponent<UIWidget> ();
		Label ("lblMessage", dialog.transform);
		Button ("btnYes", dialog.transform, "lblYes");
		Button ("btnNo", dialog.transform, "lblNo");
		Button ("btnOK", dialog.transform, "lblOK");
	}

	static void SettingsScene ()
	{
		var settings = Make ("Settings");
		settings.AddComponent<Settings> ();
		settings.AddComponent<SoundController> ().selectSound = new AudioClip ("select");
		var ui = Make ("UI Root").transform;
		Label ("lblMusic", ui, GameManager.music);
		Make ("MusicSlider", ui).AddComponent<UISlider> ();
		Label ("lblSound", ui, GameManager.sound);
		Make ("SoundSlider", ui).AddComponent<UISlider> ();
		Label ("lblAcceleration", ui, GameManager.acceleration);
		Make ("cbAcceleration", ui).AddComponent<UIToggle> ();
		Label ("lblControllerMode", ui, GameManager.controllerModeTitle);
		Make ("cbControllerMode", ui).AddComponent<UIPopupList> ();
		Button ("btnBack", ui, "lblBack", GameManager.back);
	}

	static void PlayScene ()
	{
		var ui = Make ("UI Root").transform;
		foreach (var name in new[] { "lblSpeed", "lblTime", "lblScore", "lblFlag", "lblStart", "lblLevel", "lblFinish" })
			Label (name, ui);
		Make ("btnGasTilt", ui).AddComponent<UISprite> ();
		Make ("btnBrakeTilt", ui).AddComponent<UISprite> ();
		Make ("btnManualLeft", ui).AddComponent<UITexture> ();
		Make ("btnManualRight", ui).AddComponent<UITexture> ();
		Make ("btnBrakeManual", ui).AddComponent<UISprite> ();
		Make ("btnPause", ui).AddComponent<UISprite> ();
		var tutorial = Make ("mobileTiltTutorialSprite", ui, active: false);
		var tutorialSprite = tutorial.AddComponent<UITexture> ();
		tutorial.AddComponent<TiltTutorial> ();
		var tutorialLabel = Label ("lblMobileTiltTutorialSprite", tutorial.transform);
		var pause = Make ("pnlPause", ui);
		pause.AddComponent<UIWidget> ();
		Button ("btnResume", pause.transform, "lblResume", GameManager.resume);
		Button ("btnRestart", pause.transform, "lblRestart", GameManager.restart);
		Button ("btnMainmenu", pause.transform, "lblMainmenu", GameManager.mainMenu);
		var over = Make ("pnlGameOver", ui);
		over.AddComponent<UIWidget> ();
		Label ("lblGameOver", over.transform, GameManager.gameOver);
		Label ("lblGameOverScore", over.transform);
		Button ("btnGameOverRestart", over.transform, "lblGameOverRestart", GameManager.restart);
		Button ("btnGameOverMainmenu", over.transform, "lblGameOverMainmenu", GameManager.mainMenu);
		Button ("btnRate", over.transform, "lblRate", "Rate");
		Button ("btnAndroidShare", over.transform, "lblAndroidShare", "Share");
		var bonus = Enumerable.Range (0, 3).Select (i => Label ("lblBonus" + i, ui)).ToList ();
		bonus.ForEach (label => label.gameObject.AddComponent<BonusDestroy> ());

		var skierObject = Make ("Skier", tag: "Player");
		skierObject.AddComponent<Rigidbody> ();
		skierObject.AddComponent<Collider> ();
		skierObject.AddComponent<WheelCollider> ();
		Make ("SkierBody", skierObject.transform).AddComponent<Animation> ();
		Make ("SnowParticle", skierObject.transform).AddComponent<ParticleEmitter> ();
		Trigger<FlyTrigger> ("FlyTrigger", skierObject.transform, 0f);
		var skier = skierObject.AddComponent<Skier> ();
		// From the scripts' examples: maxDefault 50, accelerationRate 500, speedRatio 1, brakeFactor 2.
		skier.maxDefault = 50f;
		skier.accelerationRate = 500f;
		skier.speedRatio = 1f;
		skier.brakeFactor = 2f;
		skier.minSpeed = 10f;
		skier.braking = 10f;
		skier.horizontalSensitivity = 2f;
		skier.turnProgression = 300f;
		skier.mobileTiltTutorialSprite = tutorialSprite;
		skier.lblMobileTiltTutorialSprite = tutorialLabel;
		skier.bonus = bonus;
		Sounds (skierObject);

		var mainCamera = Make ("Camera", tag: "MainCamera");
		mainCamera.AddComponent<Camera> ();
		mainCamera.AddComponent<SkierCamera> ();
		mainCamera.transform.position = new Vector3 (0f, 3f, -3f);
		Make ("SnowFall").AddComponent<SkierFollow> ();
		Make ("Ambiance").AddComponent<AmbianceFollow> ();

		// Three roads of 2000 in z, each 473 lower than the one before; the flags and the finish
		// stand on them.
		var level = Make ("$LevelManager").AddComponent<LevelManager> ();
		level.flags = new List<GameObject> ();
		for (int i = 0; i < 3; i++) {
			var road = Make ("Road" + i, tag: "Road");
			road.transform.position = new Vector3 (0f, -473f * i, 2000f * i);
			road.AddComponent<Collider> ();
			level.roads.Add (road.AddComponent<Terrain> ());
			Trigger<RoadChange> ("RoadChange" + i, road.transform, 1000f).roadNumber = i;
			Make ("Wall" + i, road.transform, "Wall").AddComponent<Collider> ();
			Trigger<DeadTrigger> ("DeadTrigger" + i, road.transform, 500f);
		}
		for (int i = 0; i < 25; i++)
			level.flags.Add (Trigger<FlagTrigger> ("Flag" + (i + 1), level.roads [i / 9].transform, 100f + 200f * (i % 9)).gameObject);
		Trigger<FinishTrigger> ("Finish", level.roads [2].transform, 1900f);
	}

	static GameObject Make (string name, Transform parent = null, string tag = null, bool active = true)
	{
		var go = new GameObject (name);
		if (parent != null)
			go.transform.parent = parent;
		if (tag != null)
			go.tag = tag;
		go.SetActive (active);
		return go;
	}

	static Texture2D Art (string name)
	{
		return new Texture2D (1, 1) { name = name };
	}

	static UILabel Label (string name, Transform parent, string text = "")
	{
		var label = Make (name, parent).AddComponent<UILabel> ();
		label.text = text;
		return label;
	}

	static void Button (string name, Transform parent, string label, string text = "")
	{
		var button = Make (name, parent);
		button.AddComponent<UIButton> ();
		Label (label, button.transform, text);
	}

	static T Trigger<T> (string name, Transform parent, float z) where T : Component
	{
		var trigger = Make (name, parent);
		trigger.transform.localPosition = new Vector3 (0f, 0f, z);
		trigger.AddComponent<Collider> ();
		return trigger.AddComponent<T> ();
	}

	static void Sounds (GameObject go)
	{
		var sounds = go.AddComponent<SoundController> ();
		sounds.startSound = new AudioClip ("start");
		sounds.selectSound = new AudioClip ("select");
		sounds.skierSound = new AudioClip ("skier");
		sounds.turnSound = new AudioClip ("turn");
		sounds.woohooSound = new AudioClip ("woohoo");
		sounds.deadSound = new AudioClip ("dead");
		sounds.swipeSwooshSounds = new[] { new AudioClip ("swoosh1"), new AudioClip ("swoosh2") };
	}
}
