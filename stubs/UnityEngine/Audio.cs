// Stand-in for the Unity engine's audio device, animation and particles, plain: an AudioSource
// keeps its settings and playing state and prints what it plays; an AudioClip is a named blank
// placeholder of one second; an Animation prints the clip it turns to; a ParticleEmitter keeps
// its values.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum AudioRolloffMode { Custom = 2 }
	public enum AudioVelocityUpdateMode { Fixed = 1 }

	public class AudioClip : Object
	{
		internal float length { get { return 1f; } }
		public AudioClip (string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		float level = 1f, startedAt;
		bool playing;
		public AudioClip clip;
		public bool loop, playOnAwake = true, ignoreListenerVolume;
		public AudioRolloffMode rolloffMode;
		public AudioVelocityUpdateMode velocityUpdateMode;
		public float dopplerLevel = 1f, maxDistance = 500f, minDistance = 1f;
		public int priority = 128;

		public float volume { get { return level; } set { level = Mathf.Clamp01 (value); } }
		/// <summary>A clip that does not loop ends after its length.</summary>
		public bool isPlaying { get { return playing && clip != null && (loop || Engine.unscaledTime - startedAt < clip.length); } }

		public void Play ()
		{
			playing = true;
			startedAt = Engine.unscaledTime;
			Report (clip, "");
		}
		public void PlayOneShot (AudioClip clip) { Report (clip, " once"); }
		public void Pause () { Halt ("pauses"); }
		public void Stop () { Halt ("stops"); }

		void Halt (string what)
		{
			if (isPlaying)
				Engine.Log ("[audio] " + name + " " + what);
			playing = false;
		}

		void Report (AudioClip played, string how)
		{
			if (played != null)
				Engine.Log ("[audio] " + name + " plays " + played.name + how + " at " + volume.ToString ("0.###", CultureInfo.InvariantCulture));
		}
	}

	public class AnimationState
	{
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState> ();
		string playing;

		public AnimationState this [string clip] {
			get {
				if (!states.TryGetValue (clip, out AnimationState state))
					states [clip] = state = new AnimationState ();
				return state;
			}
		}

		public void Play (string clip) { Turn (clip); }
		public void CrossFade (string clip, float fadeLength) { Turn (clip); }

		void Turn (string clip)
		{
			if (playing != clip)
				Engine.Log ("[animation] " + name + " plays " + clip);
			playing = clip;
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission, maxEmission;
	}
}
