// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api), see README.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Top,
		Bottom
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	// Loads at once and shows nothing; showing and hiding it are printed.
	public class BannerView
	{
		readonly string adUnitId;
		bool shown;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
		}

		public void Show()
		{
			shown = true;
			Debug.Log("AdMob: banner " + adUnitId + " shown (nothing drawn)");
		}

		public void Hide()
		{
			if (shown)
				Debug.Log("AdMob: banner " + adUnitId + " hidden");
			shown = false;
		}

		public void Destroy()
		{
		}
	}

	// Loads at once; Show opens and closes it again at once, as nothing is drawn. Events are raised on
	// the caller's (main) thread.
	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			Raise(AdLoaded);
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			Debug.Log("AdMob: interstitial " + adUnitId + " shown (nothing drawn)");
			Raise(AdOpened);
			Raise(AdClosing);
			Raise(AdClosed);
		}

		public void Destroy()
		{
			loaded = false;
		}

		void Raise(EventHandler<EventArgs> e)
		{
			if (e != null)
				e(this, EventArgs.Empty);
		}
	}
}
