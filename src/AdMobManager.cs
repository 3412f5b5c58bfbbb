/*
 * Keeps one persistent ad manager that owns a single banner and a single interstitial ad. Start
 * builds the banner, loaded but hidden, and requests the first interstitial. Callers show or hide
 * the banner and ask for the interstitial. A coroutine shows the interstitial once it has loaded.
 * Closing an interstitial runs InterstitialDelegate, which destroys it and loads a fresh one, so
 * another ad is loading for the next show. The remaining event handlers only log.
 */
using UnityEngine;
using System.Collections;
using System;
using GoogleMobileAds.Api;



public class AdMobManager : MonoBehaviour {

    //Singleton 
    private static AdMobManager mInstance = null;
    /// <summary>
    /// Returns the first instance whose Awake ran, or null before any Awake has run.
    /// </summary>
    public static AdMobManager instance {
        get {
            return mInstance;
        }
    }

    /// <summary>
    /// The first instance claims the singleton and survives scene loads; any later copy destroys
    /// its own GameObject, so only one manager owns the ads.
    /// </summary>
    public void Awake() {
        if (mInstance == null) {
            mInstance = this;
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
        } else {
            if (this != instance) {
                Destroy(gameObject);
                return;
            } else {
                return;
            }
        }
    }


    //AdMobID(https://apps.admob.com/)
    [SerializeField]
    private string iosAdmobBannerID = "ca-app-pub-0000000000000000/0000000000";

    [SerializeField]
    private string iosAdmobInterstitialID = "ca-app-pub-0000000000000000/0000000001";

    [SerializeField]
    private string androidAdmobBannerID = "ca-app-pub-0000000000000000/0000000002";

    [SerializeField]
    private string androidAdmobInterstitialID = "ca-app-pub-0000000000000000/0000000003";


    private BannerView bannerView;
    private InterstitialAd interstitial;

    void Start() {
        // Only the singleton creates ads, so a duplicate whose destruction is still pending cannot
        // request a second banner or interstitial.
        if (this != instance) {
            return;
        }
        RequestBanner();
        // Reuses the close handler with null arguments, since its only job is to request an
        // interstitial.
        InterstitialDelegate(null, null);
    }

    public void BannerShow() {

        // RequestBanner leaves the new banner hidden, and the Show call that follows makes it
        // visible.
        if (bannerView == null) {
            RequestBanner();
        }
        bannerView.Show();
    }

    public void BannerHide() {

        if (bannerView == null) {
            return;
        }
        bannerView.Hide();
    }


    public void InterstitialDelegate(object sender, EventArgs args) {

        RequestInterstitial();

    }

    public void InterstitialShow() {

        if (interstitial == null) {
            RequestInterstitial();
        }

        // Stopping by name before starting leaves at most one waiting coroutine, even if this is
        // called repeatedly before the ad loads; stopping by string only affects coroutines that
        // were started by string.
        StopCoroutine("ShowInterstitial");
        StartCoroutine("ShowInterstitial");
    }


    IEnumerator ShowInterstitial() {
        // Polls once per frame and re-reads the field on each check, so it waits on whichever
        // interstitial is current at that moment.
        while (!interstitial.IsLoaded()) {
            yield return null;
        }
        interstitial.Show();
    }


    /// <summary>
    /// Once the field is null, the next InterstitialShow requests a new ad before waiting on it.
    /// </summary>
    public void InterstitialDestroy() {

        if (interstitial != null) {
            interstitial.Destroy();
            interstitial = null;
        }
    }


    /// <summary>
    /// Each call builds a new BannerView and overwrites the field. The banner is loaded and then
    /// hidden, so it appears only when BannerShow is called.
    /// </summary>
    private void RequestBanner() {
        string adUnitId = androidAdmobBannerID;

        // Create a smart banner at the top of the screen.
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);

        // Register for ad events.
        bannerView.AdLoaded += this.HandleAdLoaded;
        bannerView.AdFailedToLoad += this.HandleAdFailedToLoad;
        bannerView.AdOpened += this.HandleAdOpened;
        bannerView.AdClosing += this.HandleAdClosing;
        bannerView.AdClosed += this.HandleAdClosed;
        bannerView.AdLeftApplication += this.HandleAdLeftApplication;

        // Load a banner ad.
        bannerView.LoadAd(createAdRequest());
        bannerView.Hide();
    }




    private void RequestInterstitial() {

        // The previous interstitial is destroyed before the field is replaced.
        if (interstitial != null) {
            interstitial.Destroy();
        }

        // Initialize an InterstitialAd.
        string adUnitId = androidAdmobInterstitialID;

        interstitial = new InterstitialAd(adUnitId);

        // Register for ad events.
        interstitial.AdLoaded += this.HandleInterstitialLoaded;
        interstitial.AdFailedToLoad += this.HandleInterstitialFailedToLoad;
        interstitial.AdOpened += this.HandleInterstitialOpened;
        interstitial.AdClosing += this.HandleInterstitialClosing;
        // Removing the handler before adding it keeps exactly one subscription to the close reload
        // on this object.
        interstitial.AdClosed -= this.InterstitialDelegate;
        interstitial.AdClosed += this.InterstitialDelegate;
        interstitial.AdLeftApplication += this.HandleInterstitialLeftApplication;



        // IAPハンドラの実装例
        GoogleMobileAdsDemoHandler gma = new GoogleMobileAdsDemoHandler();
        // IAPハンドラのセット
        interstitial.SetInAppPurchaseHandler(gma);


        // Load an interstitial ad.
        interstitial.LoadAd(createAdRequest());
    }

    // Returns an ad request with custom ad targeting.
    private AdRequest createAdRequest() {
        // Every banner and interstitial load uses this same request, with one extra key-value pair
        // added.
        return new AdRequest.Builder()
            .AddExtra("color_bg", "9B30FF")
            .Build();
    }

    /// <summary>
    /// The banner event handlers below only print to the log.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args) {
        print("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        print("HandleFailedToReceiveAd event received with message: "
                            + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args) {
        print("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args) {
        print("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args) {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args) {
        print("HandleAdLeftApplication event received");
    }



    /// <summary>
    /// The interstitial handlers below only log. The reload on close is done by
    /// InterstitialDelegate, not by these handlers.
    /// </summary>
    public void HandleInterstitialLoaded(object sender, EventArgs args) {
        print("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        print("HandleInterstitialFailedToLoad event received with message: "
                            + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args) {
        print("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args) {
        print("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args) {
        print("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args) {
        print("HandleInterstitialLeftApplication event received");
    }
}
