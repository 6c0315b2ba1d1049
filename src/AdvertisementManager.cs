/*
 * Shows ads through three providers: a Unity Ads rewarded video, an AdColony interstitial used as
 * the fallback when that video fails, and a Chartboost static interstitial run by a component
 * added at start. Outcomes go back to the game through monAdvertisementResultListner, which must
 * be assigned before any ad result arrives because the result handlers call it. Start runs
 * initAdManager, which configures AdColony, requests an interstitial and subscribes to AdColony
 * events. The loaded ad stays in _ad until PlayAdcolonyAd shows it.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using AdColony;

public class AdvertisementManager : MonoBehaviour
{
	public onAdvertisementResultListner monAdvertisementResultListner;

	/// <summary>
	/// Set only by the OnRequestInterstitial event; while it is null, PlayAdcolonyAd reports a load
	/// failure instead of showing anything.
	/// </summary>
	private InterstitialAd _ad;

	private AdvertisementStaticInterstial mAdvertisementStaticInterstial;
	// Use this for initialization
	void Start()
	{
		initAdManager();
	}

	public void initAdManager()
	{
		// The static interstitial component is added to this GameObject at runtime and starts
		// caching at once, so showStaticInsterstial needs initAdManager to have run first.
		mAdvertisementStaticInterstial = gameObject.AddComponent<AdvertisementStaticInterstial>();
		mAdvertisementStaticInterstial.initStaticAds();

		ConfigureAdcolonyAds();
		// AdColony is configured before the first interstitial request is made.
		RequestAd();
	}


	public void showRewardedVideoAds()
	{
		showUnityVideoAds();
	}

	public void showUnityVideoAds(){
		var options = new ShowOptions { resultCallback = HandleShowResult };
		Advertisement.Show(unityPlacementId,options);
    }

    private void HandleShowResult(ShowResult result)
    {
		switch (result)
		{
			case ShowResult.Finished:
				Debug.Log("Video completed - Offer a reward to the player");
				monAdvertisementResultListner.onSuccessfullyShownRewardedVideoAds();
				break;
			case ShowResult.Skipped:
				Debug.LogWarning("Video was skipped - Do NOT reward the player");
				monAdvertisementResultListner.onRewardedVideoSkipped();
				break;
			case ShowResult.Failed:
				Debug.LogError("Video failed to show");
				// A failed Unity video falls back to the AdColony interstitial; if none is loaded,
				// the listener gets onAdvertisementFailedToLoad.
				PlayAdcolonyAd();
				break;
		}
	}

    private string unityPlacementId = "rewardedVideo";


	public void ConfigureAdcolonyAds()
	{
		AppOptions appConfig = new AppOptions();
		appConfig.UserId = "player@example.com";
		appConfig.AdOrientation = AdOrientationType.AdColonyOrientationAll;


		// Cross-promotion zones. Include every cross-promo zone declared in the Ad Colony dashboard
		string[] crosspromoZones = new string[] {"YOUR_ADCOLONY_INTERSTITIAL_ZONE_ID"};

		// Rewarded-video zones. Include every rewarded-video zone declared in the Ad Colony dashboard
		string[] rewardedZones = new string[] {"YOUR_ADCOLONY_REWARDED_ZONE_ID"};


		Ads.Configure("YOUR_ADCOLONY_APP_ID",    // App ID retrieved in the AdColony Publisher portal
					  appConfig,
					  crosspromoZones
					 );
	}

	private void RequestAd(){
		Ads.RequestInterstitialAd("YOUR_ADCOLONY_INTERSTITIAL_ZONE_ID", null);
			RegisterForAdsCallbacks();
	}

	/// <summary>
	/// A newly loaded ad replaces _ad. An expiring or closed ad triggers a new request for the same
	/// zone, so another one is fetched. Closing also reports a completed rewarded video to the
	/// listener.
	/// </summary>
	private void RegisterForAdsCallbacks()
	{
		Ads.OnRequestInterstitial += (InterstitialAd ad) => {
			_ad = ad;
		};

		Ads.OnExpiring += (InterstitialAd ad) => {
			Ads.RequestInterstitialAd(ad.ZoneId, null);
		};

		Ads.OnClosed += (InterstitialAd ad) => {
			Ads.RequestInterstitialAd(ad.ZoneId, null);
			monAdvertisementResultListner.onSuccessfullyShownRewardedVideoAds();
		};
	}

	/// <summary>
	/// Returns true when the cached ad was passed to Ads.ShowAd. It notifies the listener and
	/// returns false otherwise. _ad is not cleared here.
	/// </summary>
	public bool PlayAdcolonyAd()
	{
		if (_ad != null)
		{
			Debug.Log("ads open" + monAdvertisementResultListner.ToString());
			Ads.ShowAd(_ad);
			return true;
		}
		else
		{
			monAdvertisementResultListner.onAdvertisementFailedToLoad();
			return false;
		}
	}

	public void showStaticInsterstial()
	{
		mAdvertisementStaticInterstial.showInsterstialAds();
	}

}
