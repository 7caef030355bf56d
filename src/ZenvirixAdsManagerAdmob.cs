using GoogleMobileAds.Api;

public class ZenvirixAdsManagerAdmob : ZenvirixAdsManagerAbstract
{

	/// <summary>
	/// The loading banner position is left at the enum default unless set.
	/// </summary>
	public AdPosition positionBannerPlay = AdPosition.Bottom;
	public AdPosition positionBannerLoading;

	public override void InitAdsense ()
	{
		// Only missing ads are created, so re-enabling the manager reuses banners and the
		// interstitial kept in SceneProperties.
		if( SceneProperties.bannerViewPlayScreen == null )
		{
			CheckBannerPlayScreen();
		}
		
		if (SceneProperties.bannerViewLoadingScreen == null)
		{
			CheckBannerLoadingScreen ();
		}
		
		if( SceneProperties.interstitialFinishGame == null )
		{
			SceneProperties.interstitialFinishGame = CreateAndLoadInterstitial ();
		}
	}
	
	/// <summary>
	/// Destroys the ads that exist and clears the references, so InitAdsense will
	/// recreate them.
	/// </summary>
	public override void DestroyAdsense()
	{
		DestroyBannerPlayScreen();
		DestroyBannerLoadingScreen();
		if( SceneProperties.interstitialFinishGame != null )
		{
			SceneProperties.interstitialFinishGame.Destroy();
			SceneProperties.interstitialFinishGame = null;
		}
	}

	public override void ShowInterstitialBanner ()
	{
		// An interstitial made here starts loading but is usually not yet loaded, so this call
		// shows nothing.
		if( SceneProperties.interstitialFinishGame == null )
		{
			SceneProperties.interstitialFinishGame = CreateAndLoadInterstitial ();
		}
		if( SceneProperties.interstitialFinishGame.IsLoaded() )
		{
			// Both banners are hidden before the full-screen ad and their IsShow flags cleared,
			// so a later Show call for that screen shows it again.
			if( SceneProperties.bannerViewLoadingScreen != null )
			{
				SceneProperties.bannerViewLoadingScreen.Hide ();
			}
			
			if( SceneProperties.bannerViewPlayScreen != null )
			{
				SceneProperties.bannerViewPlayScreen.Hide ();
			}
			SceneProperties.IsShowBannerLoadingScreen = false;
			SceneProperties.IsShowBannerPlayScreen = false;
			
			SceneProperties.interstitialFinishGame.Show ();
		}
	}
	
	public override void ShowBannerPlayScreen ()
	{
		// The flag, not the banner object, decides; it is set even when no banner exists, so a
		// banner created later is not shown by this call.
		if( !SceneProperties.IsShowBannerPlayScreen)
		{
			// Keeps the two banners exclusive.
			HideBannerLoadingScreen();
			if( SceneProperties.bannerViewPlayScreen != null )
			{
				SceneProperties.bannerViewPlayScreen.Show ();
			}
			SceneProperties.IsShowBannerPlayScreen = true;
		}
	}
	
	public override void ShowBannerLoadingScreen ()
	{
		if( !SceneProperties.IsShowBannerLoadingScreen)
		{
			HideBannerPlayScreen();
			if( SceneProperties.bannerViewLoadingScreen != null )
			{
				SceneProperties.bannerViewLoadingScreen.Show ();
			}
			SceneProperties.IsShowBannerLoadingScreen = true;
		}
	}
	
	public override void HideBannerPlayScreen ()
	{
		// Clears the flag even if the banner is missing, keeping flag and intent in step.
		if( SceneProperties.IsShowBannerPlayScreen )
		{
			if( SceneProperties.bannerViewPlayScreen != null )
			{
				SceneProperties.bannerViewPlayScreen.Hide ();
			}
			SceneProperties.IsShowBannerPlayScreen = false;
		}
	}
	
	public override void HideBannerLoadingScreen ()
	{
		if( SceneProperties.IsShowBannerLoadingScreen )
		{
			if( SceneProperties.bannerViewLoadingScreen != null )
			{
				SceneProperties.bannerViewLoadingScreen.Hide ();
			}
			SceneProperties.IsShowBannerLoadingScreen = false;
		}
	}

	public override void DestroyBannerPlayScreen()
	{
		if( SceneProperties.bannerViewPlayScreen != null )
		{
			SceneProperties.bannerViewPlayScreen.Destroy ();
			// Clearing the reference lets InitAdsense build a fresh banner next time.
			SceneProperties.bannerViewPlayScreen = null;
		}
	}
	
	public override void DestroyBannerLoadingScreen()
	{
		if( SceneProperties.bannerViewLoadingScreen != null )
		{
			SceneProperties.bannerViewLoadingScreen.Destroy ();
			SceneProperties.bannerViewLoadingScreen = null;
		}
	}



	void CheckBannerPlayScreen()
	{
		if (SceneProperties.bannerViewPlayScreen == null) {
			SceneProperties.bannerViewPlayScreen = new BannerView(SceneProperties.AdUnitIdPlayScreen, AdSize.SmartBanner, positionBannerPlay);
			// Create an empty ad request.
			AdRequest request = new AdRequest.Builder()
				.Build();
			// Load the banner with the request.
			SceneProperties.bannerViewPlayScreen.LoadAd(request);
		}
		
		// A new or existing play banner is shown only during gameplay and hidden otherwise; this
		// also updates IsShowBannerPlayScreen.
		if (SceneProperties.IsGamePlay) {
			SceneProperties.bannerViewPlayScreen.Show ();
			SceneProperties.IsShowBannerPlayScreen = true;
		} else {
			SceneProperties.bannerViewPlayScreen.Hide();			
			SceneProperties.IsShowBannerPlayScreen = false;
		}
	}
	
	void CheckBannerLoadingScreen ()
	{
		
		if (SceneProperties.bannerViewLoadingScreen == null) {
			SceneProperties.bannerViewLoadingScreen = new BannerView(SceneProperties.AdUnitIdLoadingScreen, AdSize.SmartBanner, positionBannerLoading);
			// Create an empty ad request.
			AdRequest request = new AdRequest.Builder()
				.Build();
			// Load the banner with the request.
			SceneProperties.bannerViewLoadingScreen.LoadAd(request);
		}
		
		// The loading banner always starts hidden; ShowBannerLoadingScreen makes it visible.
		SceneProperties.bannerViewLoadingScreen.Hide ();
	}
	
	InterstitialAd CreateAndLoadInterstitial()
	{
		InterstitialAd interstitial = new InterstitialAd( SceneProperties.AdUnitIdInterstitialScreen );
		
		// Called when an ad request has successfully loaded.
		interstitial.AdLoaded += (sender, args) => {
		};
		// Called when an ad request failed to load.
		interstitial.AdFailedToLoad += (sender, args) => {
			if (SceneProperties.interstitialFinishGame == interstitial)
			{
				interstitial.Destroy ();
				SceneProperties.interstitialFinishGame = null;
			}
		};
		// Called when an ad is shown.
		interstitial.AdOpened += (sender, args) => {
		};
		// Called when the ad is closing.
		interstitial.AdClosing += (sender, args) => {
		};
		
		// Called when the ad is closed.
		interstitial.AdClosed += (sender, args) => {
			// After each close the used ad is destroyed and a new one requested, so the next
			// ShowInterstitialBanner has one ready; the check skips this if the shared reference
			// was cleared.
			if (SceneProperties.interstitialFinishGame != null)
			{
				SceneProperties.interstitialFinishGame.Destroy ();
				SceneProperties.interstitialFinishGame = CreateAndLoadInterstitial ();
			}
		};
		
		// Called when the ad click caused the user to leave the application.
		interstitial.AdLeftApplication += (sender, args) => {
		};
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder()
			.Build();
		// Load the interstitial with the request.
		interstitial.LoadAd(request);
		// Returned while still loading; callers must check IsLoaded before Show.
		return interstitial;
	}


}
