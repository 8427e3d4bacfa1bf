// Stand-in for IronSource (ironSource ads SDK for Unity): logs what it is given; it has no ads, so no rewarded video is ever available and showing one fails.
using System;
using UnityEngine;

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
}

public class IronSourcePlacement
{
    private readonly string _name;
    public IronSourcePlacement(string name) { _name = name; }
    public override string ToString() => _name;
}

public class IronSourceError
{
    private readonly int _code;
    private readonly string _description;
    public IronSourceError(int code, string description) { _code = code; _description = description; }
    public int getCode() => _code;
    public string getDescription() => _description;
    public override string ToString() => _code + " : " + _description;
}

public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    internal static void ShowFailed(IronSourceError error) => onRewardedVideoAdShowFailedEvent?.Invoke(error);
}

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    public void init(string appKey, params string[] adUnits) => Debug.Log($"[IronSource] init {appKey} {string.Join(",", adUnits)}");
    public void onApplicationPause(bool isPaused) => Debug.Log("[IronSource] onApplicationPause " + isPaused);
    public bool isRewardedVideoAvailable() => false;

    public void showRewardedVideo()
    {
        Debug.Log("[IronSource] showRewardedVideo: no ads in the stand-in");
        // The failure event fires before showRewardedVideo returns; the SDK reports show results
        // later through its callbacks.
        IronSourceEvents.ShowFailed(new IronSourceError(509, "No ads to show"));
    }
}
