// Stands in for the AppsFlyer analytics SDK (v4 Unity API, global namespace): prints each event it is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AppsFlyer : MonoBehaviour
{
	public static void setAppsFlyerKey(string key) { }

	public static void setAppID(string appleAppId) { }

	public static void init(string devKey, string callbackObject) { }

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		Debug.Log("AppsFlyer event " + eventName + ": " + string.Join(", ", eventValues.Select(v => v.Key + "=" + v.Value)));
	}
}
