using UnityEngine;
using ChartboostSDK;

/// <summary>
/// Chartboost interstitials limited to one every interstialAdsInterval seconds, measured in
/// unscaled time so pauses with timeScale 0 still count.
/// </summary>
public class AdvertisementStaticInterstial : MonoBehaviour
{
	private float lastInterstialTime = 0;

	public float interstialAdsInterval = 120f;
	

	// Use this for initialization
	void Start()
	{
	}

	public void initStaticAds()
	{
		cacheChartBoostInsterstial();

	}

	public void showInsterstialAds()
	{
		
		// With lastInterstialTime at 0 the first call only shows once the app has run past the
		// interval, e.g. after 120 s.
		if (Time.unscaledTime - lastInterstialTime > interstialAdsInterval)
		{
			showChartBoostInsterstial();
		}
	}


	#region Chart_boost 
	public void showChartBoostInsterstial()
	{
		if (Chartboost.hasInterstitial(CBLocation.Default))
		{
			Chartboost.showInterstitial(CBLocation.Default);
		}
		// The timer restarts even when nothing was cached, so a missing ad still blocks another
		// try for a full interval.
		lastInterstialTime = Time.unscaledTime;
	}

	public void cacheChartBoostInsterstial()
	{
		Chartboost.cacheInterstitial(CBLocation.Default);
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the static Chartboost events from
	/// calling a disabled component.
	/// </summary>
	void OnEnable()
	{
		//Listen to events happening with CBInterstitials
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial += didDismissInterstitial;
	}

	void OnDisable()
	{
		//Remove event handlers
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial -= didDismissInterstitial;
	}

	/// <summary>
	/// Called after an interstitial has attempted to load but failed.
	/// </summary>
	void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
	{
		//Log any error
		Debug.Log(string.Format("didFailToLoadInterstitial: {0} at location {1}", error, location));
		//We are going to cache an interstitial for the same location so we are ready to display a new one in the future.
		cacheChartBoostInsterstial();
	}

	/// <summary>
	/// Called after an interstitial has been dismissed.
	/// </summary>
	/// <param name="location">Location.</param>
	void didDismissInterstitial(CBLocation location)
	{
		Debug.Log("didDismissInterstitial: " + location);
		cacheChartBoostInsterstial();
	}

	#endregion

}
