/*
 * Runs the main menu. Awake looks up NGUI labels and buttons by object name, fills their text from
 * GameManager strings, fades in the music that persists across scenes, and leaves the message
 * panel hidden. Start, Escape and the button handlers change GameManager.interstitialCount, a
 * counter shared across scenes, and CheckInterstitial shows an interstitial on mobile once that
 * counter passes interstitialMax. While the message panel is open, every menu button except Yes,
 * No and OK does nothing. Navigation handlers set GameManager.scene and then load the
 * LoadingScreen scene.
 */
using UnityEngine;

using System;

public class MainMenu : MonoBehaviour
{
	private SoundController soundController;
    private GameObject musicManagerObject;
    private MusicManager musicManager;
	
	private UIWidget pnlMessage;
	private UILabel lblMessage;
	private UIButton btnYes;
	private UIButton btnNo;
	private UIButton btnOK;

    private void Awake()
    {
        soundController = GetComponent<SoundController>();

        musicManagerObject = GameObject.FindGameObjectWithTag("MusicManager");
        if(musicManagerObject)
        {
            musicManager = musicManagerObject.GetComponent<MusicManager>();
            // FadeInMusic returns early when the music is already playing, so coming back to the
            // menu does not restart the track.
            if(MusicManager.Instance != null)
                MusicManager.Instance.FadeInMusic(1);
        }
		
		UILabel lblPlay = GameObject.Find("lblPlay").GetComponent("UILabel") as UILabel;
		lblPlay.text = GameManager.play;
		UILabel lblSettings = GameObject.Find("lblSettings").GetComponent("UILabel") as UILabel;
		lblSettings.text = GameManager.settings;

		pnlMessage = (UIWidget)GameObject.Find("pnlMessage").GetComponent(typeof(UIWidget));
		lblMessage = GameObject.Find("lblMessage").GetComponent("UILabel") as UILabel;
		btnYes = (UIButton)GameObject.Find("btnYes").GetComponent(typeof(UIButton));
		btnNo = (UIButton)GameObject.Find("btnNo").GetComponent(typeof(UIButton));
		btnOK = (UIButton)GameObject.Find("btnOK").GetComponent(typeof(UIButton));

		UILabel lblYes = GameObject.Find("lblYes").GetComponent("UILabel") as UILabel;
		lblYes.text = GameManager.yes;
		UILabel lblNo = GameObject.Find("lblNo").GetComponent("UILabel") as UILabel;
		lblNo.text = GameManager.no;
		UILabel lblOK = GameObject.Find("lblOK").GetComponent("UILabel") as UILabel;
		lblOK.text = GameManager.OK;
		
		// Hiding with the Exit type also sets the Yes/No buttons on and OK off, so the panel shows
		// that layout the next time it opens.
		ShowMessage(Enums.MessageType.Exit, GameManager.exit, false);
    }
	
	private void Start()
	{
		// Setting the count to 99 makes CheckInterstitial's increment give 100, which passes
		// interstitialMax whenever that limit is below 100. This always happens on the first run
		// and only sometimes on later visits.
		if(GameManager.firstRun == true)
		{
			GameManager.firstRun = false;
			GameManager.interstitialCount = 99;
		}
		else
		{
			// The integer overload of Random.Range excludes its upper bound, so this returns 0 or
			// 1 and forces an ad half the time.
			if(UnityEngine.Random.Range(0, 2) == 1)
				GameManager.interstitialCount = 99;
		}
        CheckInterstitial();	
	}
	
	private void Update()
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// GetKey stays true on every frame the key is held. The activeSelf check stops any
			// repeat once the first frame has opened the panel.
			if(Input.GetKey(KeyCode.Escape))
			{
				if(pnlMessage.gameObject.activeSelf == true)
					return;
				
				if(UnityEngine.Random.Range(0, 2) == 1)
					GameManager.interstitialCount = 99;
                CheckInterstitial();
					
				ShowMessage(Enums.MessageType.Exit, GameManager.exit, true);
			}
		}
	}
	
	/// <summary>
	/// status only sets the panel's visibility, and the button set is switched either way. Any
	/// message type other than Exit or OK leaves the buttons as they are.
	/// </summary>
	private void ShowMessage(Enums.MessageType messageType, string message, bool status)
	{
		lblMessage.text = message;
		NGUITools.SetActive(pnlMessage.gameObject, status);
		switch(messageType)
		{
		case Enums.MessageType.Exit:
			NGUITools.SetActive(btnYes.gameObject, true);
			NGUITools.SetActive(btnNo.gameObject, true);
			NGUITools.SetActive(btnOK.gameObject, false);
			break;
		case Enums.MessageType.OK:
			NGUITools.SetActive(btnYes.gameObject, false);
			NGUITools.SetActive(btnNo.gameObject, false);
			NGUITools.SetActive(btnOK.gameObject, true);
			break;
		}
	}

	public void PlayOnClick()
    {
        if(pnlMessage.gameObject.activeSelf == true)
            return;
        soundController.ApplySelectSound();
        // Each navigation adds one to the counter. The total is checked the next time
        // CheckInterstitial runs.
        GameManager.interstitialCount++;
        if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            AdMobManager.instance.BannerHide();
        GC.Collect();
        GameManager.gameModeType = Enums.GameMode.slalom;
        GameManager.scene = "PlayGame";
        Application.LoadLevel("LoadingScreen");
    }
	
	public void TestOnClick()
    {
        if(pnlMessage.gameObject.activeSelf == true)
            return;
        soundController.ApplySelectSound();
        GameManager.interstitialCount++;
        if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            AdMobManager.instance.BannerHide();
        GC.Collect();
        GameManager.gameModeType = Enums.GameMode.freeStyle;
        GameManager.scene = "PlayGame";
        Application.LoadLevel("LoadingScreen");
    }

    public void SettingsOnClick()
    {
        if(pnlMessage.gameObject.activeSelf == true)
            return;
        soundController.ApplySelectSound();
        GameManager.interstitialCount++;
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
	        AdMobManager.instance.BannerHide();
        GC.Collect();
        GameManager.scene = "Settings";
        Application.LoadLevel("LoadingScreen");
    }
	
	public void ExitOnClick()
    {
        if(pnlMessage.gameObject.activeSelf == true)
            return;
		// Forces the interstitial check to pass before the exit question appears.
		GameManager.interstitialCount = 99;
		CheckInterstitial();
		ShowMessage(Enums.MessageType.Exit, GameManager.exit, true);
	}
	
    public void YesOnClick()
    {
        Application.Quit();
    }

    public void NoOnClick()
    {
        soundController.ApplySelectSound();
        ShowMessage(Enums.MessageType.Exit, GameManager.exit, false);
    }
	
	public void OkOnClick()
	{
		// Hides the panel and restores the Yes/No layout before the ad check runs.
		ShowMessage(Enums.MessageType.Exit, GameManager.exit, false);
		CheckInterstitial();
        soundController.ApplySelectSound();
	}
    
	public void RateOnClick()
    {
        if(pnlMessage.gameObject.activeSelf == true)
            return;
        GlobalUtils.OpenApplicationPage();
    }

    public void FacebookOnClick()
    {
        if(pnlMessage.gameObject.activeSelf == true)
            return;
        GlobalUtils.OpenFacebookPage();
    }

    public void TwitterOnClick()
    {
        if(pnlMessage.gameObject.activeSelf == true)
            return;
        GlobalUtils.OpenTwitterPage();
    }

    private void CheckInterstitial()
    {
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			AdMobManager.instance.BannerShow();
			GameManager.interstitialCount++;
			// For example, with interstitialMax at 5 and a count of 5, the increment gives 6,
			// which is greater than 5, so the count resets to 0 and an interstitial shows. On
			// other platforms the counter does not change.
			if(GameManager.interstitialCount > GameManager.interstitialMax)
			{
				GameManager.interstitialCount = 0;
				AdMobManager.instance.InterstitialShow();
			}
		} 
    }
}
