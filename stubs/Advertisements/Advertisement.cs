// Stands in for Unity Ads (UnityEngine.Advertisements, legacy API): always ready; Show reports the result to the
// callback on a later frame: Finished, or what env GAME_AD_RESULT asks (Skipped, Failed).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool IsReady(string placementId)
		{
			return true;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			string asked = Environment.GetEnvironmentVariable("GAME_AD_RESULT");
			ShowResult result = string.IsNullOrEmpty(asked) ? ShowResult.Finished : (ShowResult)Enum.Parse(typeof(ShowResult), asked, true);
			Debug.Log("Ad " + placementId + " shown: " + result);
			ServiceAnswers.Later(() => options.resultCallback(result));
		}
	}
}
