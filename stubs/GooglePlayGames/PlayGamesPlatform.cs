// Stand-in for Google Play Games, a sign-in service: activating makes it Social.Active, the local
// user signs in on the next frame after asking, each leaderboard keeps its best score and the
// leaderboard screen of a signed-in user is written to standard error.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }
			public void Authenticate(Action<bool> callback)
			{
				Engine.NextFrame(() => { authenticated = true; callback(true); });
			}
		}

		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; private set; }

		/// <summary>Each board's best score, by leaderboard id.</summary>
		public readonly SortedDictionary<string, long> scores = new SortedDictionary<string, long>();
		public ILocalUser localUser { get; } = new LocalUser();

		static PlayGamesPlatform() { Engine.resets.Add(() => Instance = null); }

		public static PlayGamesPlatform Activate()
		{
			if (Instance == null) Instance = new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = localUser.authenticated;
			if (ok) scores[board] = scores.TryGetValue(board, out long best) ? Math.Max(best, score) : score;
			callback(ok);
		}

		public void ShowLeaderboardUI()
		{
			if (!localUser.authenticated) {
				Console.Error.WriteLine("leaderboards: not shown, not signed in");
				return;
			}
			Console.Error.WriteLine("leaderboards:");
			foreach (var board in scores) Console.Error.WriteLine("  " + board.Key + " " + board.Value);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	/// <summary>The namespace the scripts import; nothing of it is called.</summary>
	internal static class Namespace { }
}
