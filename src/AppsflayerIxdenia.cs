/*
 * Sets up the AppsFlyer SDK when the object starts and keeps a static instance so other code can
 * report purchases. Purchase packs the type, content id and revenue into an af_purchase rich
 * event, with the currency fixed to USD.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppsflayerIxdenia : MonoBehaviour
{
    public static AppsflayerIxdenia instance;
    // Use this for initialization
    void Start()
    {
        instance = this;
        // The key and app id are set before init is called.
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");

        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
    }

    /// <summary>
    /// The revenue comes in as a string and is passed on unchanged, so the SDK receives exactly
    /// what the caller formatted, for example "0.99".
    /// </summary>
    public void Purchase(string type,string content_id, string revenue)
    {
        Debug.Log("Purchase start: "+content_id+" $" + revenue);
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        eventValues.Add("af_revenue", revenue);
        eventValues.Add("af_content_type", type);
        eventValues.Add("af_content_id", content_id);
        eventValues.Add("af_currency", "USD");
        AppsFlyer.trackRichEvent("af_purchase", eventValues);
        Debug.Log("Purchase Finish: "+ content_id + " $" + revenue);
    }


}
