/*
 * Drives the settings screen: Awake finds the NGUI widgets by object name, loads saved music and
 * sound volume, acceleration and controller mode from PlayerPrefs into GameManager's shared fields
 * and the widgets, then hooks change handlers that update those fields live. Leaving through
 * BackOnClick, or the Escape key on Android or iPhone, writes everything back to PlayerPrefs and
 * loads the loading screen bound for the main menu. On mobile, entering also shows the banner and
 * may show an interstitial ad.
 */
using UnityEngine;

public class Settings : MonoBehaviour
{
	private SoundController soundController;
	private UILabel lblMusic;
	private UISlider musicSlider;
	private UILabel lblSound;
	private UISlider soundSlider;
	private UILabel lblAcceleration;
	private UIToggle cbAcceleration;
	private UILabel lblControllerMode;
	private UIPopupList cbControllerMode;
	private UILabel lblBack;
	private GameObject musicManagerObject;
	private MusicManager musicManager;
	private int gameControllerMode;
	
	void Awake()
	{
		soundController = GetComponent<SoundController>();

		lblMusic = (UILabel)GameObject.Find("lblMusic").GetComponent(typeof(UILabel));
		musicSlider = (UISlider)GameObject.Find("MusicSlider").GetComponent(typeof(UISlider));
		lblSound = (UILabel)GameObject.Find("lblSound").GetComponent(typeof(UILabel));
		soundSlider = (UISlider)GameObject.Find("SoundSlider").GetComponent(typeof(UISlider));
		lblAcceleration = (UILabel)GameObject.Find("lblAcceleration").GetComponent(typeof(UILabel));
		cbAcceleration = (UIToggle)GameObject.Find("cbAcceleration").GetComponent(typeof(UIToggle));
		lblControllerMode = (UILabel)GameObject.Find("lblControllerMode").GetComponent(typeof(UILabel));
		cbControllerMode = (UIPopupList)GameObject.Find("cbControllerMode").GetComponent(typeof(UIPopupList));
		lblBack = (UILabel)GameObject.Find("lblBack").GetComponent(typeof(UILabel));

		// Current GameManager values serve as defaults when nothing has been saved; acceleration
		// defaults to false and controller mode to 0.
		GameManager.musicVolume = PlayerPrefs.GetFloat("MusicVolume", GameManager.musicVolume);
		GameManager.soundVolume = PlayerPrefs.GetFloat("SoundVolume", GameManager.soundVolume);
		GameManager.isAutomatic = PlayerPrefsX.GetBool("Acceleration", false);
		gameControllerMode = PlayerPrefs.GetInt("GameControllerMode", 0);
		
		musicSlider.value = GameManager.musicVolume;
		EventDelegate.Add(musicSlider.onChange, OnMusicValueChange);
		soundSlider.value = GameManager.soundVolume;
		EventDelegate.Add(soundSlider.onChange, OnSoundValueChange);
		cbAcceleration.value = GameManager.isAutomatic;
		SetControllerMode();
		EventDelegate.Add(cbControllerMode.onChange, OnControllerModeSelectionChange);
		
		musicManagerObject = GameObject.FindGameObjectWithTag("MusicManager");
		// The music manager is optional; without a tagged object, music changes only update
		// GameManager.musicVolume.
		if(musicManagerObject) {
			musicManager = musicManagerObject.GetComponent<MusicManager>();
		}
	}
	
	private void Start()
	{
		// The counter lives in GameManager, so it grows across visits to this screen until
		// CheckInterstitial resets it.
		GameManager.interstitialCount++;
		
		CheckInterstitial();

		if (IsMobile())
		{
			AdMobManager.instance.BannerShow();
		}
	}
	
	private void Update()
	{
		if (IsMobile())
		{
			// GetKey is true on every frame the key is held, not just the first.
			if (Input.GetKey(KeyCode.Escape))
			{
				BackOnClick();
			}
		}
	}
	
	private void OnMusicValueChange() {
		GameManager.musicVolume = musicSlider.value;
		if(musicManager) {
			musicManager.SetMusicVolume();
		}
	}
	
	private void OnSoundValueChange() {
		GameManager.soundVolume = soundSlider.value;
	}
	
/** Control */
	private void SetControllerMode() {
		cbControllerMode.items.Clear ();
		cbControllerMode.items.Add(GameManager.tiltAccelerometer);
		cbControllerMode.items.Add(GameManager.manual);
		// Stored index 0 means Tilt; any other value means Manual.
		GameManager.gameControllerMode = (gameControllerMode == 0) ? Enums.ControllerMode.Tilt : Enums.ControllerMode.Manual;
		cbControllerMode.value = (gameControllerMode == 0) ? GameManager.tiltAccelerometer : GameManager.manual;
	}
	
	private void OnControllerModeSelectionChange() {
		// Items are added tilt first, so index 0 is Tilt and 1 Manual; a value not in the list
		// gives -1, which also maps to Manual.
		gameControllerMode = cbControllerMode.items.IndexOf(cbControllerMode.value);
		GameManager.gameControllerMode = (gameControllerMode == 0) ? Enums.ControllerMode.Tilt : Enums.ControllerMode.Manual;
	}
	
	public void BackOnClick()
	{
		soundController.ApplySelectSound();
		SaveSettings();
		
		if (IsMobile())
		{
			AdMobManager.instance.BannerHide();
		}
		
		GameManager.scene = "MainMenu";
		Application.LoadLevel("LoadingScreen");
	}
	
	private void SaveSettings()
	{
		// Reads the sliders and the toggle again so the stored values match what is shown.
		GameManager.musicVolume = musicSlider.value;
		GameManager.soundVolume = soundSlider.value;
		GameManager.isAutomatic = cbAcceleration.value;
		
		PlayerPrefs.SetFloat("MusicVolume", GameManager.musicVolume);
		PlayerPrefs.SetFloat("SoundVolume", GameManager.soundVolume);
		PlayerPrefsX.SetBool("Acceleration", GameManager.isAutomatic);
		// The mode is stored as the popup index, matching how Awake reads it back.
		PlayerPrefs.SetInt("GameControllerMode", gameControllerMode);
	}
	
	private void CheckInterstitial()
	{
		if (IsMobile())
		{
			AdMobManager.instance.BannerShow();
			// Strictly greater: with a maximum of 3 the ad shows on the fourth counted visit, then
			// the count restarts at 0.
			if(GameManager.interstitialCount > GameManager.interstitialMax){
				GameManager.interstitialCount = 0;
				AdMobManager.instance.InterstitialShow();
			}
		}
	}

	private static bool IsMobile()
	{
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}
}
