using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class IxdeniaAds
{

    public static Action successCallback;
    public static Action failCallback;
    public static Action skippedCallback;
    public static void ShowRewardedAd (Action successCallback, Action failCallback, Action skippedCallback)
    {
        // Stored statically because HandleShowResult gets only the result; a second call before
        // the ad closes replaces these callbacks.
        IxdeniaAds.successCallback = successCallback;
        IxdeniaAds.failCallback = failCallback;
        IxdeniaAds.skippedCallback = skippedCallback;
        if (Advertisement.IsReady ("rewardedVideo")) {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show ("rewardedVideo", options);
        } else {
            // When no ad is ready, failure is reported synchronously, before this method returns.
            IxdeniaAds.failCallback.Invoke ();
        }
    }

    public static bool IsReady ()
    {
        return Advertisement.IsReady ("rewardedVideo");
    }

    private static void HandleShowResult (ShowResult result)
    {
        // All three callbacks must be non-null.
        switch (result) {
            case ShowResult.Finished:
                successCallback.Invoke ();
                break;
            case ShowResult.Skipped:
                skippedCallback.Invoke ();
                break;
            case ShowResult.Failed:
                failCallback.Invoke ();
                break;
        }
    }
}
