/*
 * Wraps the IronSource ad SDK in a singleton that persists across scenes, shows rewarded videos
 * and interstitials, and turns their callbacks into game rewards and analytics events. Callers
 * choose what a reward is for through reduceBalloonRemaining, reduceProtectorRemaining or
 * showRewardedForHeart, which set the isForBalloon and isForProtector flags before showRewarded.
 * RewardedVideoAdRewardedEvent later reads those flags to pick the reward, then clears them. The
 * static lastInterstitialTime is refreshed by interstitial closes and rewarded-video events, and
 * showInterstitial uses it to enforce interstitialCooldown after the attempt-count checks.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Traceback;

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the first Awake; static helpers such as showRewarded dereference it, so they
    /// rely on that Awake having run.
    /// </summary>
    public static AdManager instance;
    public static float interstitialCooldown = 30F;
    /// <summary>
    /// Starts far in the past so the first interstitial is not held back: at 5 s of runtime, 5 -
    /// (-99999) exceeds any cooldown.
    /// </summary>
    public static float lastInterstitialTime = -99999F;
    public static int rewardedRevealStep = 2;

    static bool rewarded_completed = false;

    bool isForBalloon = false;

    bool isForProtector = false;

    int reduceBalloonNo;
    int reduceProtectorNo;

    private static int gameOverCount;

    /// <summary>
    /// Attempt counts at which showInterstitial opens the subscription panel instead of an ad.
    /// </summary>
    public int[] subsRevealLevels;

    void Awake()
    {
        // The first instance survives scene loads and later copies are destroyed, so Init
        // registers the event handlers once.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            Init();
        }
        else
        {
            Destroy(gameObject);
        }

        string soomlaGameKey = "YOUR_SOOMLA_GAME_KEY";
        SoomlaTraceback.Initialize(soomlaGameKey);
    }

    void Init()
    {

       // Overrides the field's 30 s default: iOS waits 35 s between interstitials and every other
       // platform waits 55 s.
       if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            interstitialCooldown = 35F;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            interstitialCooldown = 55F;
        }
        else
        {
            interstitialCooldown = 55F;
        }

        string key = string.Empty;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            key = "YOUR_IRONSOURCE_IOS_APP_KEY";
        else if (Application.platform == RuntimePlatform.Android)
            key = "YOUR_IRONSOURCE_ANDROID_APP_KEY";

        // Initializes both ad units and preloads an interstitial so one can be ready when
        // showInterstitial first checks.
        IronSource.Agent.init(key, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL);
        IronSource.Agent.loadInterstitial();



        //Ad Events
        IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;

        IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;

        IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;

        IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;

        IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;

        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;

        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;

        IronSourceEvents.onRewardedVideoAdClickedEvent += RewardedAdClick;

        IronSourceEvents.onInterstitialAdClosedEvent += InterClosed;
        IronSourceEvents.onInterstitialAdClickedEvent += InterClicked;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterSuccess;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterFailedLoad;
        // The show-failed event has two handlers: RewardedVideoAdShowFailedEvent logs, and
        // RewardedShowFail asks showRewarded again.
        IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedShowFail;
    }
    void InterClicked()
    {
        Debug.Log("************ INTERSTITIAL CLICKED**********");
        SaveLoadManager.increaseClickCount();
        AnalyticsManager.instance.sendAdjustEvent(AnalyticsManager.ADJUST_KEY_INTERSTITIAL_CLICKED);
        AnalyticsManager.instance.SendEvent(AnalyticsManager.EVENT_ADS_INTERSTITIAL_CLICKED, "1");
    }

    /// <summary>
    /// Stamps the close time so the cooldown counts from here, then preloads the next interstitial.
    /// </summary>
    void InterClosed()
    {
        Debug.Log("************INTERTITAL CLOSED************");
        AdManager.lastInterstitialTime = Time.realtimeSinceStartup;
        IronSource.Agent.loadInterstitial();
        AnalyticsManager.instance.sendAdjustEvent(AnalyticsManager.ADJUST_KEY_INTERSTITIAL_CLOSED);
    }

    void InterSuccess()
    {
        Debug.Log("************INTERSTITIAL SUCCESS************");
        SaveLoadManager.increaseAdImpression();
        AnalyticsManager.instance.sendAdjustEvent(AnalyticsManager.ADJUST_KEY_INTERSTITIAL_SUCCESS);
        AnalyticsManager.instance.SendEvent(AnalyticsManager.EVENT_ADS_INTERSTITIAL_IMPRESSION, string.Empty);
    }

    void InterFailedLoad(IronSourceError e)
    {
        IronSource.Agent.loadInterstitial();
    }


    #region Ad Callback methods
    //Indicates that the ad has been opened, this ad unit is full screen and will cover the application
    void RewardedVideoAdOpenedEvent()
    {
        Debug.Log("*************REWARDED VIDEO OPENED**********");
        // Rewarded-video events also stamp lastInterstitialTime, so no interstitial follows a
        // rewarded video within the cooldown.
        AdManager.lastInterstitialTime = Time.realtimeSinceStartup;
        AnalyticsManager.instance.sendAdjustEvent(AnalyticsManager.ADJUST_KEY_REWARDED_SHOW);
        AnalyticsManager.instance.SendEvent(AnalyticsManager.EVENT_ADS_REWARDED_IMPRESSION, "1");
    }

    void RewardedAdClick(IronSourcePlacement placement)
    {
        Debug.Log("*************REWARDED VIDEO CLICKED**********");
        SaveLoadManager.increaseClickCount();
        AnalyticsManager.instance.sendAdjustEvent(AnalyticsManager.ADJUST_KEY_REWARDED_CLICK);
        AnalyticsManager.instance.SendEvent("RewardedClick", string.Empty);
    }


    void RewardedVideoAdClosedEvent()
    {
        Debug.Log("*************REWARDED VIDEO CLOSED********** :");
    }

    void RewardedVideoAvailabilityChangedEvent(bool available)
    {
        GameManager.instance.components.uiManager.AdAvailabilityChanged(available);
        Debug.Log("*************REWARDED VIDEO READY********** :" + available);
    }

    void RewardedVideoAdStartedEvent()
    {

        Debug.Log("*************REWARDED VIDEO STARTED**********");
        AdManager.lastInterstitialTime = Time.realtimeSinceStartup;
    }

    void RewardedVideoAdEndedEvent()
    {

        Debug.Log("*************REWARDED VIDEO ENDED**********");
        AdManager.lastInterstitialTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Balloon takes precedence over protector, and with neither flag set the reward goes to
    /// continueGame. Both flags are cleared afterwards, so the next video defaults to continueGame.
    /// </summary>
    void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
    {
        if (isForBalloon)
            SaveLoadManager.decreaseRemainingAdsForBalloon(reduceBalloonNo);
        else if (isForProtector)
            SaveLoadManager.decreaseRemainingAdsForProtector(reduceProtectorNo);
        else
            continueGame();
        isForBalloon = false;
        isForProtector = false;

        AdManager.lastInterstitialTime = Time.realtimeSinceStartup;
        Debug.Log("*************REWARDED VIDEO REWARDED**********");
    }

    /// <summary>
    /// showRewarded shows a video only if the SDK still reports one available, and otherwise just
    /// logs.
    /// </summary>
    void RewardedShowFail(IronSourceError e)
    {
        showRewarded();
    }

    /// <summary>
    /// With no video available it returns before touching the flags or reduceBalloonNo. Otherwise
    /// it records i for RewardedVideoAdRewardedEvent and disables touch input.
    /// </summary>
    public void reduceBalloonRemaining(int i)
    {
        if (!isRewardedReady())
            return;
        isForBalloon = true;
        isForProtector = false;
        reduceBalloonNo = i;
        showRewarded();
        GameManager.instance.components.touchController.SetActive(false, true);
    }
    /// <summary>
    /// Same flow as reduceBalloonRemaining, but touch input is turned off before the video is
    /// requested.
    /// </summary>
    public void reduceProtectorRemaining(int i)
    {
        if (isRewardedReady() == false)
        {
            return;
        }

        GameManager.instance.components.touchController.SetActive(false, true);

        isForProtector = true;
        isForBalloon = false;

        reduceProtectorNo = i;
        Debug.Log(reduceProtectorNo);
        showRewarded();
    }
    /// <summary>
    /// Clears the balloon and protector flags that a video closed before its reward left set, so
    /// the reward reaches continueGame.
    /// </summary>
    public void showRewardedForHeart()
    {
        isForBalloon = false;
        isForProtector = false;
        showRewarded();
    }

    /// <summary>
    /// Counts the rewarded view. Heart type "Z" then calls the current mode's continue or reset
    /// method, while any other heart type just adds a heart.
    /// </summary>
    void continueGame()
    {
        SaveLoadManager.IncreaseRewardedCount();
        if (SaveLoadManager.getHeartType() == "Z")
        {
            if (GameManager.instance.mode == GameManager.Mode.Normal)
            {
                GameManager.instance.Continue();
            }
            else if (GameManager.instance.mode == GameManager.Mode.Challenge)
            {
                GameManager.instance.ResetForChallenge(false);
            }
            else if (GameManager.instance.mode == GameManager.Mode.NewYear)
            {
                GameManager.instance.ResetForNewYear(false);
            }
            else
            {
                // Any mode other than Normal, Challenge or NewYear falls through to the season
                // reset.
                GameManager.instance.ResetForSeason(true);
            }
        }
        else
        {
            SaveLoadManager.increaseHeart();
        }
    }

    void RewardedVideoAdShowFailedEvent(IronSourceError error)
    {

        Debug.Log("*************REWARDED VIDEO FAILED**********");
    }
    #endregion


    #region Utilities
    /// <summary>
    /// Reflects only SDK availability, not subscription or no-ads status, so the reduce methods
    /// return early without a video even for those players.
    /// </summary>
    public static bool isRewardedReady()
    {
        return IronSource.Agent.isRewardedVideoAvailable();
    }

    public static void showRewarded()
    {

        // Subscribers and no-ads owners skip the video only for the continue or heart reward;
        // balloon and protector rewards still need a watched video.
        if (SaveLoadManager.hasSubscription() || SaveLoadManager.hasNoAds())
        {
            if (instance.isForBalloon == false && instance.isForProtector == false)
            {
                instance.continueGame();
                return;
            }
        }



        // When nothing is loaded, the caller's flags stay set until the next reward or
        // showRewardedForHeart clears them.
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            Debug.Log("************ SHOWING REWARDED*************");
            IronSource.Agent.showRewardedVideo();
        }
        else
        {
            Debug.Log("************ REWARDED NOT LOADED*************");
        }
    }
    #endregion


    /// <summary>
    /// Each check returns early, in this order: fewer than 2 attempts, then a review prompt at
    /// attempts 5 and 20 (shown even to no-ads or subscribed players), then no-ads and
    /// subscription, then the reveal levels, then the cooldown. Only after all of these is an
    /// interstitial shown.
    /// </summary>
    public static void showInterstitial()
    {
        Debug.Log("SHOW ADS");

        if (SaveLoadManager.getAttempt() < 2)
        {
            return;
        }

        if (SaveLoadManager.getAttempt() == 5 || SaveLoadManager.getAttempt() == 20)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                NativeReviewRequest.RequestReview();
            }
            else
            {
                GameManager.instance.components.uiManager.panels.pnl_androidRateUs.SetActive(true);
            }
            return;
        }

        if (SaveLoadManager.hasNoAds())
        {
            return;
        }

        if (SaveLoadManager.hasSubscription())
        {
            return;
        }


        foreach (var item in AdManager.instance.subsRevealLevels)
        {
            Debug.Log(item + " Pop Up Subs");
        }

        if (AdManager.instance.subsRevealLevels != null && AdManager.instance.subsRevealLevels.Length > 0)
        {
            bool show = false;

            foreach (var item in AdManager.instance.subsRevealLevels)
            {
                if (item == SaveLoadManager.getAttempt())
                {
                    show = true;
                }
            }

            if (show)
            {
                GameManager.instance.components.uiManager.panels.subscription.SetActive(true);
                return;
            }

        }


        // With Android's 55 s cooldown, an ad closed at 100 s blocks a call at 140 s (40 < 55),
        // while a call at 160 s proceeds.
        if (Time.realtimeSinceStartup - AdManager.lastInterstitialTime < interstitialCooldown)
        {
            return;
        }

        if (IronSource.Agent.isInterstitialReady())
        {
            IronSource.Agent.showInterstitial();
        }
        else
        {
            Debug.Log("*******************INTERSTITIAL NOT READY*******************");
            IronSource.Agent.loadInterstitial();
        }
    }
}
