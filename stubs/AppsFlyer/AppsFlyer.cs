// Stand-in for AppsFlyer (AppsFlyer attribution SDK for Unity): logs what it is given (Debug.Log) and sends nothing.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) => Debug.Log("[AppsFlyer] setAppsFlyerKey " + key);
    public static void setAppID(string appId) => Debug.Log("[AppsFlyer] setAppID " + appId);
    public static void init(string devKey) => Debug.Log("[AppsFlyer] init " + devKey);
    public static void trackAppLaunch() => Debug.Log("[AppsFlyer] trackAppLaunch");

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) =>
        Debug.Log($"[AppsFlyer] trackRichEvent {eventName} {{{string.Join(", ", (eventValues ?? new Dictionary<string, string>()).Select(p => p.Key + "=" + p.Value))}}}");
}
