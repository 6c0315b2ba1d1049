// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: the active platform, its local
// user and score reports. Without a platform the local user can't sign in and reports fail.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		class NoUser : ILocalUser
		{
			public bool authenticated { get { return false; } }
			public void Authenticate(Action<bool> callback) { callback(false); }
		}

		class NoPlatform : ISocialPlatform
		{
			public ILocalUser localUser { get; } = new NoUser();
			public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
		}

		static Social() { Engine.resets.Add(() => Active = new NoPlatform()); }

		public static ISocialPlatform Active { get; set; } = new NoPlatform();
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
	}
}
