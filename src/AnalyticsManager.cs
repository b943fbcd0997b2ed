/*
 * Forwards game and ad events to Firebase Analytics and Adjust through one singleton that persists
 * across scenes. Awake keeps the first instance and destroys any later duplicate, so callers
 * should go through the static instance after that Awake has run. Each Firebase event carries one
 * parameter: ad events use "ads" plus a suffix with value 1, level results use a per-level event
 * name, and challenge results send 1 or 0.
 */
using com.adjust.sdk;
using Firebase.Analytics;
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{
    /// <summary>
    /// Null until the first AnalyticsManager's Awake runs.
    /// </summary>
    public static AnalyticsManager instance;


    public const string ADJUST_KEY_CHALLENGE_5 = "yay4ka";
    public const string ADJUST_KEY_CHALLENGE_10 = "qlomgk";
    public const string ADJUST_KEY_CHALLENGE_15 = "fzmrs6";
    public const string ADJUST_KEY_CHALLENGE_20 = "vb71qg";
    public const string ADJUST_KEY_GAMEOVER = "s7h3me";

    public const string ADJUST_KEY_INTERSTITIAL_CLICKED = "9fpfa3";
    public const string ADJUST_KEY_INTERSTITIAL_CLOSED = "no40pn";
    public const string ADJUST_KEY_INTERSTITIAL_SUCCESS = "eydx67";

    public const string ADJUST_KEY_REWARDED_SHOW = "goyfhd";
    public const string ADJUST_KEY_REWARDED_CLICK = "msugbn";
    public const string ADJUST_KEY_NO_ADS = "mzbcxj";

    //Reporting Events
    public const string EVENT_ADS_INTERSTITIAL_IMPRESSION = "interstitialImpression";
    public const string EVENT_ADS_INTERSTITIAL_CLICKED = "interstitialClick";
    public const string EVENT_ADS_REWARDED_IMPRESSION = "rewardedImpression";
    public const string EVENT_LEVEL_WIN = "win";
    public const string EVENT_LEVEL_FAIL = "fail";


    public const string EVENT_CHALLENGE_WIN = "challenge_win";
    public const string EVENT_CHALLENGE_FAIL = "challenge_fail";

    public const string EVENT_AD_CLICK_1 = "Ad_click_1";
    public const string EVENT_AD_CLICK_2 = "Ad_click_2";
    public const string EVENT_AD_CLICK_3 = "Ad_click_3";
    public const string EVENT_AD_INT_WATCHED_10 = "Inter_Imp_10";
    public const string EVENT_AD_INT_WATCHED_20 = "Inter_Imp_20";
    public const string EVENT_AD_INT_WATCHED_30 = "Inter_Imp_30";

    public const string EVENT_FIRST_GAME_EVER = "FIRST_GAME";

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A copy created by reloading a scene removes its own GameObject, leaving the first
            // instance in place.
            Destroy(gameObject);
        }
    }
    public void SendEvent(string KEY, string next = "")
    {
        sendFirebaseEvent(KEY, next);
    }
    public void SendLevelCompletedEvent(int lvlNo, bool isSuccess)
    {
        // The level number goes into the event name: lvlNo 7 gives "Level_Suc_7", with parameter
        // "win" or "fail" set to 1.
        FirebaseAnalytics.LogEvent("Level_Suc_" + lvlNo.ToString().Trim(), isSuccess ? EVENT_LEVEL_WIN : EVENT_LEVEL_FAIL, 1);
    }
    public void SendChallengeEvent( int no, bool isSuccess)
    {
        // For example, no 3 logs "challenge" with parameter "n_3" set to 1 on success and 0 on
        // failure.
        FirebaseAnalytics.LogEvent("challenge", ("n_" + no.ToString()).Trim(),(isSuccess?1:0));
    }
    void sendFirebaseEvent(string KEY, string next = "")
    {
        // The parameter name is "ads" plus next; the default empty suffix gives just "ads".
        FirebaseAnalytics.LogEvent(KEY, "ads" + next, 1);
    }

    public void sendAdjustEvent(string KEY)
    {
        AdjustEvent adjustEvent = new AdjustEvent(KEY);
        Adjust.trackEvent(adjustEvent);
    }
}
