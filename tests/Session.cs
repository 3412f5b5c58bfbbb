using System;
using System.IO;
using UnityEngine;
using Xunit;

// Game state is static (GameManager), so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>The player started as a user starts it, in its own data folder (none yet on a first run), keeping what it prints.</summary>
public sealed class Session : IDisposable
{
	readonly StringWriter output = new StringWriter ();
	readonly TextWriter console = Console.Out;
	public readonly string dataPath;
	public Player player;

	public Session (RuntimePlatform platform = RuntimePlatform.LinuxPlayer, string dataPath = null)
	{
		this.dataPath = dataPath ?? Path.Combine (Directory.CreateTempSubdirectory ("downhill").FullName, "data");
		Console.SetOut (output);
		player = new Player (platform, this.dataPath);
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public string Run (params string[] commands)
	{
		int from = output.GetStringBuilder ().Length;
		foreach (var command in commands)
			player.Run (command);
		return output.ToString ().Substring (from);
	}

	/// <summary>From the start to the moment the run is played, past the countdown.</summary>
	public string Play (string button = "PlayOnClick")
	{
		return Run ("wait 1", "click " + button, "wait 2.2");
	}

	/// <summary>All it has printed since it started.</summary>
	public string Printed { get { return output.ToString (); } }

	public static string Text (string label) { return GameObject.Find (label).GetComponent<UILabel> ().text; }
	public static bool Shown (string name) { return GameObject.Find (name) != null; }
	public static Skier Skier { get { return Skier.instance; } }

	public void Dispose () { Console.SetOut (console); }
}
