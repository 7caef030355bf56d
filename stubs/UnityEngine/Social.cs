// Stand-in for Unity's Social and ISocialPlatform (UnityEngine, UnityEngine.SocialPlatforms), see README.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	// Forwards to the active platform (GooglePlayGames' PlayGamesPlatform once activated); with none, reports fail.
	public static class Social
	{
		public static ISocialPlatform Active { get; set; }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (Active != null) Active.ReportProgress(achievementID, progress, callback);
			else if (callback != null) callback(false);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (Active != null) Active.ReportScore(score, board, callback);
			else if (callback != null) callback(false);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
	}
}
