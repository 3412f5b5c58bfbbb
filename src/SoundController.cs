/*
 * Plays the game's sound effects from child AudioSources that Start creates under this object, but
 * only if GameManager.soundOnOff is set at that moment. Other code triggers effects through the
 * public methods, most of which also require the play state. FixedUpdate keeps the looping skier
 * sound going, with its volume tied to the Skier's speed. A singleton, found or created on first
 * use, gives global access.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
	private Transform thisTransform;

	static SoundController instance = null;
	/// <summary>
	/// Returns the first SoundController found in the scene, or adds one to a new object when there
	/// is none; the lookup runs again whenever the cached object has been destroyed.
	/// </summary>
	public static SoundController Instance {		
		get {
			if (!instance) {
				instance = FindObjectOfType (typeof(SoundController)) as SoundController;
				if (!instance) {
					GameObject obj = new GameObject("SoundController");
					instance = obj.AddComponent<SoundController>();
				}
			}
			return instance;
		}
	}

	public AudioClip startSound;
	public AudioClip selectSound;
	public AudioClip skierSound;
	public AudioClip turnSound;
	public AudioClip woohooSound;
	public AudioClip deadSound;
	public AudioClip[] swipeSwooshSounds;

	private Skier skier;

	private AudioSource startSource;
	private AudioSource selectSource;
	private AudioSource skierSource;
	private AudioSource turnSource;
	private AudioSource woohooSource;
	private AudioSource deadSource;
	private AudioSource swipeSwooshSource;

	void Awake () 
	{
		thisTransform = transform;

		skier = GetComponent<Skier>();
	}


	void Start () 
	{
		// With sound off no sources are created, so each public method below must return before it
		// touches them.
		if (!GameManager.soundOnOff) return;
		
		startSource = CreateAudioSource (startSound, false, false, Vector3.zero, "audioStart");
		selectSource = CreateAudioSource (selectSound, false, false, Vector3.zero, "audioSelect");
		// The skier loop starts playing at once, though CreateAudioSource zeroes the volume of
		// looped sources; the 1.0 set next is later overwritten by ApplySkierSound on each fixed
		// step.
		skierSource = CreateAudioSource (skierSound, true, true, Vector3.zero, "audioSkier");
		skierSource.volume = 1.0f;
		turnSource = CreateAudioSource (turnSound, false, false, Vector3.zero, "audioTurn");
		woohooSource = CreateAudioSource (woohooSound, false, false, Vector3.zero, "audioWoohoo");
		deadSource = CreateAudioSource (deadSound, false, false, Vector3.zero, "audioDead");
		// Created without a clip because ApplySwipeSwooshSound passes a random clip to PlayOneShot
		// on every call.
		swipeSwooshSource = CreateAudioSource (null, false, false, Vector3.zero, "audioSwipeSwoosh");
		swipeSwooshSource.volume = GameManager.soundVolume * 1.1f;
	}

	AudioSource CreateAudioSource (AudioClip clip, bool loop, bool playImmediately, Vector3 position, string audioName = "audio") 
	{
		GameObject newAudio = new GameObject (audioName);
		newAudio.transform.parent = thisTransform;
		newAudio.transform.localPosition = position;
		newAudio.transform.localRotation = Quaternion.identity;
		AudioSource sound = newAudio.AddComponent<AudioSource>();
		if (clip != null) {
			newAudio.audio.clip = clip;
		}
		newAudio.audio.playOnAwake = false;
		// Non-looped sources get soundVolume times 0.96, so 0.768 at the default 0.8.
		newAudio.audio.volume = GameManager.soundVolume * 0.8f * 1.2f;
		newAudio.audio.rolloffMode = AudioRolloffMode.Custom;
		newAudio.audio.velocityUpdateMode = AudioVelocityUpdateMode.Fixed;
		newAudio.audio.dopplerLevel = 0.0f;
		if (loop) {
			newAudio.audio.volume = 0.0f;
			newAudio.audio.loop = true;
		}
		else newAudio.audio.loop = false;
		sound.maxDistance = 256;
		sound.minDistance = 32;
		sound.ignoreListenerVolume = true;
		sound.priority = 0;
		if (playImmediately) newAudio.audio.Play();

		return (newAudio.audio);
	}

	public void StopSounds()
	{
		if (!GameManager.soundOnOff) return;

		// The condition holds exactly when the state is not play, so during play nothing is
		// stopped.
		if (GameManager.gameState == Enums.GameState.gameOver || GameManager.gameState != Enums.GameState.play) {
			if (skierSource != null) skierSource.Stop();
			if (turnSource != null) turnSource.Stop();
			if (woohooSource != null) woohooSource.Stop();
			if (swipeSwooshSource != null) swipeSwooshSource.Stop();
		}
		else return; // no stopping skier sound
	}
	
	void FixedUpdate ()
	{
		if (!GameManager.soundOnOff || GameManager.gameState != Enums.GameState.play) return;

		// Skier sounds
		ApplySkierSound();
	}

	public void StartSound()
	{
		if(!GameManager.soundOnOff) return;

		if (!startSource.isPlaying) startSource.Play();
	}

	public void ApplySelectSound()
	{
		if(!GameManager.soundOnOff) return;

		selectSource.PlayOneShot(selectSound);
	}

	private void ApplySkierSound()
	{
		// When the loop is not playing, it is restarted with a one-second iTween fade toward
		// soundVolume times 0.77, while the line below also sets the volume directly on each step.
		if (!skierSource.isPlaying) FadeInOutSound(skierSource, 1.0f, GameManager.soundVolume * 0.7f * 1.1f);
		// Volume follows speed every fixed step, scaled by the sound setting. Speed 20 at
		// soundVolume 1 gives 0.5, and Unity caps volume at 1 from speed 40 up.
		skierSource.volume = skier.speed / 40.0f * GameManager.soundVolume;
	}

	public void ApplyTurnSound()
	{
		if(!GameManager.soundOnOff || GameManager.gameState != Enums.GameState.play) return;

		if (!turnSource.isPlaying) turnSource.Play();
	}

	public void ApplyWoohooSound()
	{
		if(!GameManager.soundOnOff || GameManager.gameState != Enums.GameState.play) return;
		
		if (!woohooSource.isPlaying) woohooSource.Play();
	}

	public void ApplyDeadSound()
	{
		if(!GameManager.soundOnOff || GameManager.gameState != Enums.GameState.play) return;

		deadSource.PlayOneShot(deadSound);
	}

	public void ApplySwipeSwooshSound()
	{
		if(!GameManager.soundOnOff || GameManager.gameState != Enums.GameState.play) return;

		// Random.Range with int bounds excludes the upper bound, so any index of the array can be
		// chosen.
		swipeSwooshSource.PlayOneShot(swipeSwooshSounds[Random.Range(0, swipeSwooshSounds.Length)]);
	}
	
	// Sound Helper Methods -------------------------
	private void FadeInOutSound (AudioSource audioSource, float time, float volume)
	{
		audioSource.Play();
		iTween.AudioTo (audioSource.gameObject, iTween.Hash ("time", time, "volume", volume));
	}
}
