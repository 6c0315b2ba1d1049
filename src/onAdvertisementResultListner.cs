/// <summary>
/// Receives the outcome of a rewarded video that AdvertisementManager shows.
/// </summary>
public interface onAdvertisementResultListner
{
	void onAdvertisementFailedToLoad();
	void onSuccessfullyShownRewardedVideoAds();
	void onRewardedVideoSkipped();
}
