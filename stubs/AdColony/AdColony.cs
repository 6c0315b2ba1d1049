// Stand-in for the AdColony SDK, an ad service: a requested interstitial arrives for its zone on the
// next frame, and showing one closes it on the next frame. No ad is shown.
using System;
using UnityEngine;

namespace AdColony
{
	public enum AdOrientationType { AdColonyOrientationAll }

	public class AppOptions
	{
		public string UserId;
		public AdOrientationType AdOrientation;
	}

	public class AdOptions { }

	public class InterstitialAd
	{
		public string ZoneId;
	}

	public static class Ads
	{
		static Ads()
		{
			Engine.resets.Add(() => { OnRequestInterstitial = null; OnExpiring = null; OnClosed = null; });
		}

		public static event Action<InterstitialAd> OnRequestInterstitial;
		public static event Action<InterstitialAd> OnExpiring;
		public static event Action<InterstitialAd> OnClosed;

		public static void Configure(string appId, AppOptions options, params string[] zoneIds) { }

		public static void RequestInterstitialAd(string zoneId, AdOptions options)
		{
			var ad = new InterstitialAd { ZoneId = zoneId };
			Engine.NextFrame(() => OnRequestInterstitial?.Invoke(ad));
		}

		public static void ShowAd(InterstitialAd ad)
		{
			Console.Error.WriteLine("adcolony ad " + ad.ZoneId);
			Engine.NextFrame(() => OnClosed?.Invoke(ad));
		}
	}
}
