// Stand-in for Unity's social platform (UnityEngine.Social, UnityEngine.SocialPlatforms), a sign-in service:
// each report and the achievements screen are written to the log.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LogPlatform : SocialPlatforms.ISocialPlatform
		{
			public void ReportProgress(string achievementID, double progress, Action<bool> callback)
			{
				Debug.Log("Social.ReportProgress: " + achievementID + " " + progress);
				callback?.Invoke(true);
			}

			public void ShowAchievementsUI() => Debug.Log("Social.ShowAchievementsUI");
		}

		public static SocialPlatforms.ISocialPlatform Active = new LogPlatform();
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
	}
}

// Stand-in for Unity's scene management: the game only names the namespace.
namespace UnityEngine.SceneManagement
{
	internal static class SceneManager { }
}
