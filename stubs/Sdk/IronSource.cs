// Stand-in for the IronSource ads SDK (IronSource, IronSourceEvents, IronSourceAdUnits,
// IronSourceError, IronSourcePlacement): a plain local ad source. After init a rewarded video is
// available and an interstitial loads; showing one raises the SDK's events in the order a real show
// does. Events arrive on a later frame, as the SDK's dispatcher delivers them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IronSourceError { }

public class IronSourcePlacement { }

public static class IronSourceAdUnits
{
    public static string REWARDED_VIDEO = "rewardedvideo";
    public static string INTERSTITIAL = "interstitial";
}

#pragma warning disable CS0414 // the local ad source is never clicked
public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent,
        onRewardedVideoAdStartedEvent, onRewardedVideoAdEndedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent, onRewardedVideoAdClickedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent, onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdClosedEvent, onInterstitialAdClickedEvent, onInterstitialAdShowSucceededEvent;

    internal static void Clear()
    {
        onRewardedVideoAdOpenedEvent = onRewardedVideoAdClosedEvent = onRewardedVideoAdStartedEvent = onRewardedVideoAdEndedEvent = null;
        onRewardedVideoAvailabilityChangedEvent = null;
        onRewardedVideoAdRewardedEvent = onRewardedVideoAdClickedEvent = null;
        onRewardedVideoAdShowFailedEvent = onInterstitialAdLoadFailedEvent = null;
        onInterstitialAdClosedEvent = onInterstitialAdClickedEvent = onInterstitialAdShowSucceededEvent = null;
    }

    internal static void RewardedShown(IronSourcePlacement p, bool rewarded)
    {
        onRewardedVideoAdOpenedEvent?.Invoke();
        onRewardedVideoAdStartedEvent?.Invoke();
        onRewardedVideoAdEndedEvent?.Invoke();
        if (rewarded) onRewardedVideoAdRewardedEvent?.Invoke(p);
        onRewardedVideoAdClosedEvent?.Invoke();
    }
    internal static void RewardedFailed(IronSourceError e) => onRewardedVideoAdShowFailedEvent?.Invoke(e);
    internal static void Availability(bool available) => onRewardedVideoAvailabilityChangedEvent?.Invoke(available);
    internal static void InterstitialShown()
    {
        onInterstitialAdShowSucceededEvent?.Invoke();
        onInterstitialAdClosedEvent?.Invoke();
    }
}

public class IronSource
{
    public static IronSource Agent { get; private set; } = new IronSource();

    /// <summary>What was shown, in order ("rewarded", "interstitial").</summary>
    public static readonly List<string> shown = new List<string>();

    /// <summary>The viewer closes each rewarded video before its end, so no reward comes (a test sets it).</summary>
    public static bool closeEarly;

    bool initialized, interstitialLoaded, rewardedAvailable;
    readonly Queue<Action> pending = new Queue<Action>();
    readonly Action<float> tick;

    IronSource() { tick = _ => Dispatch(); }

    internal static void Reset()
    {
        Agent = new IronSource();
        shown.Clear();
        closeEarly = false;
        IronSourceEvents.Clear();
    }

    /// <summary>Delivers the SDK's callbacks on the next frame, one frame's worth at a time.</summary>
    void Later(Action a)
    {
        if (!Engine.tickers.Contains(tick)) Engine.tickers.Add(tick);
        pending.Enqueue(a);
    }

    void Dispatch()
    {
        for (int n = pending.Count; n > 0; n--) pending.Dequeue()();
    }

    public void init(string appKey, params string[] adUnits)
    {
        initialized = true;
        if (Array.IndexOf(adUnits, IronSourceAdUnits.REWARDED_VIDEO) >= 0) Later(() =>
        {
            rewardedAvailable = true;
            IronSourceEvents.Availability(true);
        });
    }

    public void loadInterstitial()
    {
        if (!initialized) return;
        Later(() => interstitialLoaded = true);
    }

    public bool isInterstitialReady() => interstitialLoaded;

    public void showInterstitial()
    {
        if (!isInterstitialReady()) return;
        interstitialLoaded = false;
        shown.Add("interstitial");
        Later(IronSourceEvents.InterstitialShown);
    }

    public bool isRewardedVideoAvailable() => rewardedAvailable;

    public void showRewardedVideo()
    {
        if (!isRewardedVideoAvailable())
        {
            Later(() => IronSourceEvents.RewardedFailed(new IronSourceError()));
            return;
        }
        shown.Add("rewarded");
        bool rewarded = !closeEarly;
        Later(() => IronSourceEvents.RewardedShown(new IronSourcePlacement(), rewarded));
    }
}
