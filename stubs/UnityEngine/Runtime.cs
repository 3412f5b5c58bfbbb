// Stand-in for the Unity engine's runtime services: time, input, screen, application, quality
// settings, PlayerPrefs, coroutine yields and the attributes and constants the scripts use.
// Input, the screen and the platform come from the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { LinuxPlayer = 13, IPhonePlayer = 8, Android = 11 }
	public enum KeyCode { Escape = 27, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		/// <summary>0 stops the physics steps, WaitForSeconds and Invoke.</summary>
		public static float timeScale { get; set; } = 1f;
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Vector3 acceleration { get; private set; }

		public static bool GetKey (KeyCode key) { return keys.Contains (key); }
		/// <summary>"Horizontal" follows the left and right arrows, "Vertical" the up and down arrows.</summary>
		public static float GetAxis (string axis)
		{
			bool horizontal = axis == "Horizontal";
			return (GetKey (horizontal ? KeyCode.RightArrow : KeyCode.UpArrow) ? 1f : 0f)
				- (GetKey (horizontal ? KeyCode.LeftArrow : KeyCode.DownArrow) ? 1f : 0f);
		}

		// Host side.
		public static void SetKey (KeyCode key, bool down) { if (down) keys.Add (key); else keys.Remove (key); }
		public static void SetTouches (params Vector2[] positions) { touches = positions.Select (p => new Touch { position = p }).ToArray (); }
		public static void SetTilt (float x) { acceleration = new Vector3 (x, 0f, 0f); }
		internal static void Reset ()
		{
			keys.Clear ();
			SetTouches ();
			SetTilt (0f);
		}
	}

	public static class Screen
	{
		// The host may set the size and dpi of the device it plays.
		public static int width { get; set; } = 960;
		public static int height { get; set; } = 640;
		public static float dpi { get; set; }
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public class AsyncOperation
	{
		internal string scene;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static bool isEditor { get { return false; } }
		public static string persistentDataPath { get; internal set; }

		/// <summary>Replaces the scene at the end of the frame.</summary>
		public static void LoadLevel (string name) { Engine.RequestLoad (name); }
		/// <summary>Loads over four frames; the scene is replaced at the end of the last.</summary>
		public static AsyncOperation LoadLevelAsync (string name) { return Engine.RequestLoadAsync (name); }
		public static void OpenURL (string url) { Engine.Log ("[url] " + url); }
		public static void Quit ()
		{
			Engine.Log ("[quit]");
			Engine.quit = true;
		}
	}

	public static class QualitySettings
	{
		public static void SetQualityLevel (int index) { Engine.Log ("[quality] level " + index); }
	}

	/// <summary>Kept in a file under Application.persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values {
			get {
				if (values == null || loadedFrom != FilePath) {
					loadedFrom = FilePath;
					values = File.Exists (FilePath)
						? File.ReadAllLines (FilePath).Select (l => l.Split ('\t')).ToDictionary (p => p [0], p => p [1])
						: new Dictionary<string, string> ();
				}
				return values;
			}
		}

		static void Set (string key, string value)
		{
			Values [key] = value;
			File.WriteAllLines (FilePath, Values.Select (p => p.Key + "\t" + p.Value));
		}

		// Each value is stored with its type, so an int is not read back as a float.
		public static int GetInt (string key, int defaultValue)
		{
			return Values.TryGetValue (key, out string v) && v.StartsWith ("i:") ? int.Parse (v.Substring (2), CultureInfo.InvariantCulture) : defaultValue;
		}
		public static float GetFloat (string key, float defaultValue)
		{
			return Values.TryGetValue (key, out string v) && v.StartsWith ("f:") ? float.Parse (v.Substring (2), CultureInfo.InvariantCulture) : defaultValue;
		}
		public static void SetInt (string key, int value) { Set (key, "i:" + value.ToString (CultureInfo.InvariantCulture)); }
		public static void SetFloat (string key, float value) { Set (key, "f:" + value.ToString ("R", CultureInfo.InvariantCulture)); }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame
	{
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent (Type type) { }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu (string menuName) { }
	}
}
