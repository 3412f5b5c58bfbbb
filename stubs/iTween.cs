// Stand-in for the iTween tweening library: Hash, and AudioTo, which moves the object's
// AudioSource volume evenly to "volume" over "time" seconds (unscaled with "ignoretimescale"),
// then sends "oncomplete" to "oncompletetarget". A new AudioTo replaces one still running.
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Hashtable args;
	AudioSource source;
	float from, elapsed;

	public static Hashtable Hash (params object[] args)
	{
		var hash = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash [args [i]] = args [i + 1];
		return hash;
	}

	public static void AudioTo (GameObject target, Hashtable args)
	{
		foreach (var running in target.components.OfType<iTween> ().ToList ()) {
			running.enabled = false;
			Destroy (running);
		}
		var tween = target.AddComponent<iTween> ();
		tween.args = args;
		tween.source = target.GetComponent<AudioSource> ();
		tween.from = tween.source.volume;
	}

	void Update ()
	{
		elapsed += Equals (args ["ignoretimescale"], true) ? Engine.frameTime : Time.deltaTime;
		float t = Mathf.Clamp01 (elapsed / System.Convert.ToSingle (args ["time"]));
		source.volume = Mathf.Lerp (from, System.Convert.ToSingle (args ["volume"]), t);
		if (t < 1f)
			return;
		enabled = false;
		Destroy (this);
		if (args ["oncomplete"] is string message)
			((GameObject)(args ["oncompletetarget"] ?? gameObject)).SendMessage (message);
	}
}
