// Stand-in for the Google Play Games plug-in's platform and configuration (GooglePlayGames), see README.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);

	public struct PlayGamesClientConfiguration
	{
		internal InvitationReceivedDelegate invitationDelegate;

		public class Builder
		{
			PlayGamesClientConfiguration config;

			// The saved games client is always there.
			public Builder EnableSavedGames()
			{
				return this;
			}

			public Builder WithInvitationDelegate(InvitationReceivedDelegate invitationDelegate)
			{
				config.invitationDelegate = invitationDelegate;
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return config;
			}
		}
	}
}

namespace GooglePlayGames
{
	// Signs in the local player (GAME_PLAYER_NAME, GAME_PLAYER_ID); achievements and scores are kept in
	// memory, the Play Games screens are printed to standard output.
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;
		PlayGamesClientConfiguration config;
		bool signedIn;
		readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		readonly MirrorRoom room = new MirrorRoom();
		readonly SavedGames savedGames = new SavedGames();

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
					instance = new PlayGamesPlatform();
				return instance;
			}
		}

		public IRealTimeMultiplayerClient RealTime
		{
			get { return room; }
		}

		public ISavedGameClient SavedGame
		{
			get { return savedGames; }
		}

		internal InvitationReceivedDelegate InvitationDelegate
		{
			get { return config.invitationDelegate; }
		}

		internal static string PlayerName
		{
			get { return Setting("GAME_PLAYER_NAME", "Player"); }
		}

		internal static string PlayerId
		{
			get { return Setting("GAME_PLAYER_ID", "100001"); }
		}

		static string Setting(string name, string fallback)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? fallback : value;
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			Instance.config = configuration;
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		/// <summary>
		/// Signs in at once with no sign-in screen and always reports true, where the plug-in goes
		/// through Google sign-in, which can fail or be cancelled.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			signedIn = true;
			Debug.Log("Play Games: signed in as " + PlayerName);
			if (callback != null)
				callback(true);
		}

		public bool IsAuthenticated()
		{
			return signedIn;
		}

		public void SignOut()
		{
			signedIn = false;
			Debug.Log("Play Games: signed out");
		}

		public string GetUserId()
		{
			return signedIn ? PlayerId : "";
		}

		public string GetUserDisplayName()
		{
			return signedIn ? PlayerName : "";
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (signedIn)
			{
				double old;
				achievements.TryGetValue(achievementID, out old);
				achievements[achievementID] = Math.Max(old, progress);
			}
			if (callback != null)
				callback(signedIn);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (signedIn)
			{
				long old;
				if (!scores.TryGetValue(board, out old) || score > old)
					scores[board] = score;
			}
			if (callback != null)
				callback(signedIn);
		}

		public void ShowAchievementsUI()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, double> a in achievements)
				lines.Add(a.Key + " " + a.Value + "%");
			Debug.Log("Play Games achievements: " + (lines.Count > 0 ? string.Join(", ", lines) : "none"));
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			long best;
			Debug.Log("Play Games leaderboard " + leaderboardId + ": " + (scores.TryGetValue(leaderboardId, out best) ? PlayerName + " " + best : "no scores"));
		}
	}
}
