// The console player: the engine's part for the scripts. It loads the Splash scene, runs frames of
// 0.02 s of game time when told to wait, and takes the user's input as typed commands, one a line
// (see the README). An optional first argument names the platform: Android or IPhonePlayer.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Player
{
	public Player (RuntimePlatform platform, string dataPath)
	{
		Engine.Boot (platform, dataPath, Scenes.Build, "Splash");
	}

	public static int Main (string[] args)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		var platform = RuntimePlatform.LinuxPlayer;
		if (args.Length > 0 && !Enum.TryParse (args [0], out platform)) {
			Console.Error.WriteLine ("usage: dotnet run --project player [-- Android | IPhonePlayer]");
			return 2;
		}
		var player = new Player (platform, Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "downhill-player"));
		string line;
		while ((line = Console.ReadLine ()) != null && player.Run (line)) {
		}
		return 0;
	}

	/// <summary>Runs one command; false once the player has ended.</summary>
	public bool Run (string line)
	{
		var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length > 0) {
			try {
				Execute (words [0], words.Skip (1).ToArray ());
			} catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) {
				Console.WriteLine ("? " + e.Message);
			}
		}
		return !Engine.quit && (words.Length == 0 || words [0] != "quit");
	}

	void Execute (string command, string[] args)
	{
		switch (command) {
		case "wait":
			for (int i = (int)Math.Round (Number (args [0]) / Engine.frameTime); i > 0 && !Engine.quit; i--)
				Engine.Frame ();
			break;
		case "show":
			Show ();
			break;
		case "click":
			Click (args [0]);
			break;
		case "press":
		case "release":
			Input.SetKey (Enum.Parse<KeyCode> (args [0]), command == "press");
			break;
		case "touch":
			Input.SetTouches (args.Select (a => a.Split (',')).Select (p => new Vector2 (Number (p [0]), Number (p [1]))).ToArray ());
			break;
		case "tilt":
			Input.SetTilt (Number (args [0]));
			break;
		case "set":
			Set (Find (args [0]), string.Join (" ", args.Skip (1)));
			break;
		case "enter":
		case "exit":
			var other = Find (args.Length > 1 ? args [1] : "Skier");
			var collider = other.GetComponent<Collider> () ?? throw new ArgumentException (other.name + " has no collider");
			Send (Find (args [0]), command == "enter" ? "OnTriggerEnter" : "OnTriggerExit", collider);
			break;
		case "hit":
			Send (Find ("Skier"), "OnCollisionEnter", new Collision (Find (args [0])));
			break;
		case "move":
			var moved = Find (args [0]).transform;
			moved.position = Point (args);
			if (args.Length > 4)
				moved.rotation = Quaternion.Euler (0f, Number (args [4]), 0f);
			break;
		case "push":
			Find (args [0]).GetComponent<Rigidbody> ().velocity = Point (args);
			break;
		case "where":
			var t = Find (args [0]).transform;
			Console.WriteLine (t.name + " " + t.position + " rotation " + t.eulerAngles);
			break;
		case "quit":
			break;
		default:
			throw new ArgumentException ("unknown command " + command);
		}
	}

	static float Number (string text) { return float.Parse (text, CultureInfo.InvariantCulture); }
	static Vector3 Point (string[] args) { return new Vector3 (Number (args [1]), Number (args [2]), Number (args [3])); }

	static GameObject Find (string name)
	{
		return GameObject.Find (name) ?? throw new ArgumentException ("no active object " + name);
	}

	static void Send (GameObject target, string message, object argument)
	{
		foreach (var script in target.GetComponents<MonoBehaviour> ())
			Engine.Call (script, message, argument);
	}

	/// <summary>Calls the public method on the scene's scripts, as a button's onClick does.</summary>
	static void Click (string method)
	{
		var script = Engine.Live ().SelectMany (go => go.GetComponents<MonoBehaviour> ())
			.FirstOrDefault (b => b.GetType ().GetMethod (method, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes) != null)
			?? throw new ArgumentException ("no script has " + method);
		Engine.Call (script, method);
	}

	/// <summary>Sets a slider, toggle or popup list as a user would, so that its onChange runs.</summary>
	static void Set (GameObject go, string value)
	{
		if (go.GetComponent<UISlider> () is UISlider slider)
			slider.value = Number (value);
		else if (go.GetComponent<UIToggle> () is UIToggle toggle)
			toggle.value = bool.Parse (value);
		else if (go.GetComponent<UIPopupList> () is UIPopupList popup)
			popup.value = value;
		else
			throw new ArgumentException (go.name + " is no slider, toggle or popup list");
	}

	/// <summary>The scene, the game state, every active UI object and every source playing.</summary>
	static void Show ()
	{
		Console.WriteLine ("scene " + Engine.scene);
		Console.WriteLine ("state " + GameManager.gameState);
		foreach (var go in Engine.Live ()) {
			if (go.GetComponent<UILabel> () is UILabel label)
				Console.WriteLine ("  " + go.name + ": " + label.text.Replace (Environment.NewLine, " | "));
			else if (go.GetComponent<UISlider> () is UISlider slider)
				Console.WriteLine ("  " + go.name + " = " + slider.value.ToString (CultureInfo.InvariantCulture));
			else if (go.GetComponent<UIToggle> () is UIToggle toggle)
				Console.WriteLine ("  " + go.name + " = " + toggle.value);
			else if (go.GetComponent<UIPopupList> () is UIPopupList popup)
				Console.WriteLine ("  " + go.name + " = " + popup.value);
			else if (go.GetComponent<UIWidget> () != null || go.GetComponent<UIButton> () != null)
				Console.WriteLine ("  " + go.name);
			if (go.GetComponent<AudioSource> () is AudioSource source && source.isPlaying)
				Console.WriteLine ("  playing " + go.name + ": " + source.clip.name + " at " + source.volume.ToString ("0.###", CultureInfo.InvariantCulture));
		}
	}
}
