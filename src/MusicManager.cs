using UnityEngine;

public class MusicManager : MonoBehaviour 
{
	private static MusicManager instance = null;
    public static MusicManager Instance
    {
        get { return instance; }
    }
	
	private AudioSource audioSource;
	public AudioClip startMusic;

	private void Awake()
    {
        // The first instance survives scene loads. Copies placed in later scenes destroy
        // themselves before touching audio, so the music is not restarted.
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }
		
		if(GameManager.soundOnOff == true)
		{
			// The AudioSource is created when sound is on and a clip is set; it plays only when the
			// volume is above 0, so a later SetMusicVolume can start it.
			if(startMusic)
			{
                instance.audioSource = transform.gameObject.AddComponent<AudioSource>();
                instance.audioSource.clip = startMusic;
		        instance.audioSource.rolloffMode = AudioRolloffMode.Custom;
                instance.audioSource.loop = true;
                // Music plays at 45% of the stored setting, e.g. musicVolume 1 gives 0.45.
                instance.audioSource.volume = GameManager.musicVolume * 0.45f;
                if(GameManager.musicVolume > 0)
                    instance.audioSource.Play();
			}
		}
		
		DontDestroyOnLoad(this.gameObject);
    }
	
	public void SetMusicVolume()
	{
        if(GameManager.soundOnOff == false)
            return;

        if(GameManager.musicVolume > 0)
        {
            // Pause, then Play resumes from the same position at the new volume.
            instance.audioSource.Pause();
            instance.audioSource.volume = GameManager.musicVolume * 0.45f;
            instance.audioSource.Play();
        }
        else
        {
            instance.audioSource.Stop();
        }
	}
	
	public void FadeInMusic(float time)
	{
		// Already playing means it was carried over from an earlier scene, so no fade is needed.
		if(instance.audioSource.isPlaying == true)
			return;

        // ignoretimescale keeps the fade running when Time.timeScale is 0. Play runs first, from
        // silence, so the volume is heard rising.
        instance.audioSource.volume = 0f;
        PlayMusic();
        iTween.AudioTo(instance.gameObject, iTween.Hash("time", time, "volume", GameManager.musicVolume * 0.45f, "ignoretimescale", true));
	}
	
	public void FadeOutMusic(float time)
	{
		if(instance.audioSource.isPlaying == false)
			return;

        iTween.AudioTo(instance.gameObject, iTween.Hash("time", time, "volume", 0f, "oncompletetarget", instance.gameObject, "oncomplete", "PauseMusic", "ignoretimescale", true));
	}

    /// <summary>
    /// The fade in calls this directly; PauseMusic is called by name through iTween's oncomplete, so
    /// renaming it breaks the fade out.
    /// </summary>
    private void PlayMusic()
    {
        instance.audioSource.Play();
    }

    private void PauseMusic()
    {
        instance.audioSource.Pause();
    }
}
