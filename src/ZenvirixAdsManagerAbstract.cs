/// <summary>
/// Lists what an ad backend must provide: setup and teardown, one interstitial, and show, hide and
/// destroy for two banners.
/// </summary>
public abstract class ZenvirixAdsManagerAbstract
{

	public abstract void InitAdsense();
	public abstract void DestroyAdsense();

	public abstract void ShowInterstitialBanner();
	
	public abstract void ShowBannerPlayScreen();
	public abstract void ShowBannerLoadingScreen();

	public abstract void HideBannerPlayScreen();
	public abstract void HideBannerLoadingScreen();

	public abstract void DestroyBannerPlayScreen();
	public abstract void DestroyBannerLoadingScreen();

}
