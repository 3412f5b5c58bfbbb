// Stand-in for the Google Mobile Ads plugin, an ad service that is not rebuilt here: ads load at
// once, and showing one prints it; an interstitial closes as soon as it has been shown. No
// purchase is ever offered, so GoogleMobileAdsDemoHandler, the plugin's sample purchase handler,
// never completes one.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		AdRequest () { }

		/// <summary>The stand-in service shows no real ads, so the extras change nothing.</summary>
		public class Builder
		{
			public Builder AddExtra (string key, string value) { return this; }
			public AdRequest Build () { return new AdRequest (); }
		}
	}

	public class AdSize
	{
		readonly string name;
		AdSize (string name) { this.name = name; }
		public static readonly AdSize SmartBanner = new AdSize ("SmartBanner");
		public override string ToString () { return name; }
	}

	public enum AdPosition { Top }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public interface IInAppPurchaseHandler
	{
	}

#pragma warning disable CS0067 // the service never fails, and no ad is clicked through
	public abstract class Ad
	{
		readonly string kind;
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		protected bool loaded;

		protected Ad (string kind) { this.kind = kind; }

		public void LoadAd (AdRequest request)
		{
			loaded = true;
			Engine.Log ("[ads] " + kind + " loaded");
			AdLoaded?.Invoke (this, EventArgs.Empty);
		}

		protected void Print (string what) { Engine.Log ("[ads] " + kind + " " + what); }

		protected void Open ()
		{
			Print ("shown");
			AdOpened?.Invoke (this, EventArgs.Empty);
		}

		protected void Close () { AdClosed?.Invoke (this, EventArgs.Empty); }

		public bool IsLoaded () { return loaded; }
	}
#pragma warning restore CS0067

	public class BannerView : Ad
	{
		public BannerView (string adUnitId, AdSize adSize, AdPosition position) : base ("banner " + adUnitId + " " + adSize + " " + position) { }
		public void Show () { Open (); }
		public void Hide () { Print ("hidden"); }
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd (string adUnitId) : base ("interstitial " + adUnitId) { }
		public void SetInAppPurchaseHandler (IInAppPurchaseHandler handler) { }
		public void Show ()
		{
			Open ();
			Close ();
		}
		/// <summary>A destroyed ad is no longer loaded.</summary>
		public void Destroy ()
		{
			loaded = false;
			Print ("destroyed");
		}
	}
}

public class GoogleMobileAdsDemoHandler : GoogleMobileAds.Api.IInAppPurchaseHandler
{
}
