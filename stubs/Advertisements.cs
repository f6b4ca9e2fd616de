// Stand-in for the Unity Ads service (UnityEngine.Advertisements): an ad is always ready, and showing one
// ends at once with the result set in result: finished, or skipped by the viewer.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Finished, Skipped }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static ShowResult result = ShowResult.Finished;

		public static bool IsReady(string placementId) => true;

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("Advertisement shown: " + placementId);
			showOptions?.resultCallback?.Invoke(result);
		}
	}
}
