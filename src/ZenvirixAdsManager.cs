/*
 * Picks the ad unit IDs for the current platform and passes them to an AdMob wrapper through
 * SceneProperties. Show, hide and destroy requests are forwarded to that wrapper. Android takes
 * the first three ID fields, and every other platform takes the IAd fields. Each forwarding method
 * does nothing until OnEnableManager has created the wrapper.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class ZenvirixAdsManager : AbstractZenvirixManager
{

	public string adUnitIdPlayScreen;
	public string adUnitIdLoadingScreen;
	public string adUnitIdInterstitialScreen;
	
	public string adUnitIdPlayScreenIAd;
	public string adUnitIdLoadingScreenIAd;
	public string adUnitIdInterstitialScreenIAd;
	
	public bool loadInsterstitialStartUp;

	private ZenvirixAdsManagerAdmob adsense;

	protected override void OnEnableManager()
	{
		adsense = new ZenvirixAdsManagerAdmob();

		if( Application.platform == RuntimePlatform.Android )
		{
			// The IDs must be set before InitAdsense, because the wrapper builds its banners and
			// its interstitial from SceneProperties.
			SceneProperties.AdUnitIdPlayScreen = adUnitIdPlayScreen;
			SceneProperties.AdUnitIdLoadingScreen = adUnitIdLoadingScreen;
			SceneProperties.AdUnitIdInterstitialScreen = adUnitIdInterstitialScreen;
		} else {
			SceneProperties.AdUnitIdPlayScreen = adUnitIdPlayScreenIAd;
			SceneProperties.AdUnitIdLoadingScreen = adUnitIdLoadingScreenIAd;
			SceneProperties.AdUnitIdInterstitialScreen = adUnitIdInterstitialScreenIAd;
		}


		InitAdsense();
		
		// Reports a loading progress of 0.1 to listeners of UpdateProgressLoadGame.
		NotificationCenter.DefaultCenter().PostNotification(this.gameObject, "UpdateProgressLoadGame", new UpdateProgressData("Load Admob..",0.1f));
	}
	
	protected override void OnDisableManager()
	{
		// Banners are hidden before the wrapper destroys the ads and clears their SceneProperties
		// references.
		HideBannerALL();
		DestroyAdsense();
	}

    public void HideBannerALL()
    {
        HideBannerPlayScreen();
        HideBannerLoadingScreen();
    }

	#region Adsense

	//Init Ad
	protected virtual void InitAdsense () 
	{
		if (adsense != null) 
		{
			adsense.InitAdsense();
		}
	}

	//Destroy Ad
	protected virtual void DestroyAdsense() 
	{
		if( adsense != null )
		{
			adsense.DestroyAdsense();
		}
	}

	/// <summary>
	/// The interstitial is shown only once it has loaded, and both banners are hidden first.
	/// </summary>
	public virtual void ShowInterstitialBanner()
	{
		if (adsense != null) {
			adsense.ShowInterstitialBanner();
		}
	}
	
	public virtual void ShowBannerPlayScreen () {
		if (adsense != null) {
			adsense.ShowBannerPlayScreen();
		}
	}
	
	public virtual void ShowBannerLoadingScreen () {
		if (adsense != null) {
			adsense.ShowBannerLoadingScreen();
		}
	}


	public virtual void HideBannerPlayScreen () {
		if (adsense != null) {
			adsense.HideBannerPlayScreen();
		}
	}
	
	public virtual void HideBannerLoadingScreen () {
		if (adsense != null) {
			adsense.HideBannerLoadingScreen();
		}
	}

	public virtual void DestroyBannerPlayScreen()
	{
		if( adsense != null )
		{
			adsense.DestroyBannerPlayScreen();
		}
	}

	public virtual void DestroyBannerLoadingScreen()
	{
		if( adsense != null )
		{
			adsense.DestroyBannerLoadingScreen();
		}
	}

	#endregion


}
