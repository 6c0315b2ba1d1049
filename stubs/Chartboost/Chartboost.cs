// Stand-in for the Chartboost SDK, an ad service: caching marks a location, showing writes that it
// showed, clears the mark and reports the dismissal. No ad is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public static readonly CBLocation Default = new CBLocation("Default");
		public override string ToString() { return name; }
	}

	public enum CBImpressionError { NoAdFound }

	public static class Chartboost
	{
		static readonly HashSet<CBLocation> cached = new HashSet<CBLocation>();

		static Chartboost()
		{
			Engine.resets.Add(() => { cached.Clear(); didFailToLoadInterstitial = null; didDismissInterstitial = null; });
		}

		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;

		public static void cacheInterstitial(CBLocation location) { cached.Add(location); }

		public static bool hasInterstitial(CBLocation location) { return cached.Contains(location); }

		public static void showInterstitial(CBLocation location)
		{
			Console.Error.WriteLine("chartboost interstitial " + location);
			cached.Remove(location);
			didDismissInterstitial?.Invoke(location);
		}
	}
}
