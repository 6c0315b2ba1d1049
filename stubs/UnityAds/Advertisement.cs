// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service: no ad is shown; Show answers
// through the options' callback on the next frame, Finished unless a test set another result.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static Advertisement() { Engine.resets.Add(() => result = ShowResult.Finished); }

		/// <summary>The result the next shows report; only a test sets it.</summary>
		public static ShowResult result = ShowResult.Finished;

		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult r = result;
			Console.Error.WriteLine("ad " + placementId + ": " + r);
			Engine.NextFrame(() => options.resultCallback?.Invoke(r));
		}
	}
}
