// Stand-in for Unity's Social and ILocalUser (not Unity): signing in succeeds, reports are kept and logged, the UI calls are logged and counted.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Unity's ILocalUser also carries IUserProfile's name, id, friends and more; only two members
	/// here.
	/// </summary>
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			/// <summary>
			/// Always succeeds at once here; in Unity the active social platform decides.
			/// </summary>
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				callback?.Invoke(true);
			}
		}

		public static ILocalUser localUser { get; private set; } = new LocalUser();
		public static readonly Dictionary<string, double> progress = new Dictionary<string, double>();
		public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public static int achievementsUIShown, leaderboardUIShown;

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Social.progress[achievementID] = progress;
			Engine.Log?.Invoke("Social.ReportProgress " + achievementID + " " + progress);
			callback?.Invoke(true);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = score;
			Engine.Log?.Invoke("Social.ReportScore " + board + " " + score);
			callback?.Invoke(true);
		}

		public static void ShowAchievementsUI()
		{
			achievementsUIShown++;
			Engine.Log?.Invoke("Social.ShowAchievementsUI");
		}

		public static void ShowLeaderboardUI()
		{
			leaderboardUIShown++;
			Engine.Log?.Invoke("Social.ShowLeaderboardUI");
		}

		public static void ResetState()
		{
			localUser = new LocalUser();
			progress.Clear();
			scores.Clear();
			achievementsUIShown = leaderboardUIShown = 0;
		}
	}
}
