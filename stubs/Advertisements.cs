// Stand-in for the Unity Ads service (UnityEngine.Advertisements): an ad is always ready, and showing one
// finishes at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool IsReady(string placementId) => true;

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("Advertisement shown: " + placementId);
			showOptions?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
