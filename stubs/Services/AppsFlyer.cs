// Stands in for the AppsFlyer analytics SDK: every call is only logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each call only logs its arguments, while the AppsFlyer SDK reports them to its service.
/// </summary>
public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) => Debug.Log("AppsFlyer.setAppsFlyerKey " + key);

    public static void setAppID(string appId) => Debug.Log("AppsFlyer.setAppID " + appId);

    public static void init(string key, string callbackObject) => Debug.Log("AppsFlyer.init " + key + " " + callbackObject);

    public static void trackAppLaunch() => Debug.Log("AppsFlyer.trackAppLaunch");

    public static void trackEvent(string eventName, string eventValue) => Debug.Log("AppsFlyer.trackEvent " + eventName + ": " + eventValue);

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) =>
        Debug.Log("AppsFlyer.trackRichEvent " + eventName + ": " + string.Join(", ", eventValues.Select(p => p.Key + "=" + p.Value)));
}
