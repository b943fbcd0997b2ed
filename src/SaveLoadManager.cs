/*
 * Persists player progress and settings as PlayerPrefs entries through static getters and setters,
 * each passing its own default when a key is missing. Many setters also refresh UI through
 * GameManager.instance.components.uiManager or report to AnalyticsManager, so those singletons
 * must exist when they run. The end-of-run path is checkBestScore, then setBest for a new record,
 * which calls setBestHeight; both outcomes then zero the shared GameManager.bestHeight and
 * ScoreHandler.score. Heart count and heart type together decide how ContinueTimer pays for a
 * continue.
 */
using System;
using UnityEngine;

public class SaveLoadManager : MonoBehaviour
{
    
    const string KEY_ATTEMPT = "attempt";
    const string KEY_BEST = "best";
    const string KEY_PLAYER_SKIN = "";
    const string KEY_STAR = "star";
    const string KEY_CLICK_COUNT = "AdclickCount";
    const string KEY_AD_IMPRESSION = "AdImpCount";
    const string KEY_REWARDED_IMPRESSION = "RewImpCount";
    const string KEY_HEART = "heart";
    const string KEY_HEART_TYPE = "heart_Type";
    const string KEY_BEST_HEIGHT = "bestHeight";
    const string KEY_CONFIG_TEST = "configSet";
    const string KEY_THEME = "theme";
    const string KEY_LANGUAGE = "language";
    const string KEY_SLOW_MODE = "slowMode";
    const string KEY_MY_SEASON_SUCCESS = "seasonSuccess";
    const string KEY_CRNT_SEASON = "crnt_Season";

    public static int getAttempt() => PlayerPrefs.GetInt(KEY_ATTEMPT, 0);
    public static void increaseAttempt()
    {
        // Default 0, so the first call stores 1 and shows "#1".
        PlayerPrefs.SetInt(KEY_ATTEMPT, PlayerPrefs.GetInt(KEY_ATTEMPT, 0) + 1);
        GameManager.instance.components.uiManager.txts.attempt.text = "#" + getAttempt().ToString();
    }

    /// <summary>
    /// Type 0 only sets the base marker. Any other type counts once: its first call adds one to
    /// PlayedWithTotal, which reads as 1 when unset, so types 3, 3, 5 give totals 2, 2, 3.
    /// </summary>
    public static void increasePlayedBallsCount(int type)
    {
        // Marks the first ball played on this device.
        if (!PlayerPrefs.HasKey("PlayedBubble"))
            PlayerPrefs.SetInt("PlayedBubble", 1);

        if (type == 0) return;

        if (PlayerPrefs.HasKey("PlayedBubble" + type)) return;

        PlayerPrefs.SetInt("PlayedBubble" + type, 1);
        PlayerPrefs.SetInt("PlayedWithTotal", getPlayedWithBallsCount() + 1);
    }

    public static int getBest() => PlayerPrefs.GetInt(KEY_BEST, 0);
    public static void setBest(int i)
    {
        // The best line is first placed at the height stored for the previous record;
        // setBestHeight below moves it to this run's height.
        PlayerPrefs.SetInt(KEY_BEST, i);
        GameManager.instance.components.uiManager.txts.best.text = i.ToString();
        GameManager.instance.components.uiManager.txts.bestLineScore.text = i.ToString();
        GameManager.instance.components.uiManager.bestLine.gameObject.SetActive(true);
        GameManager.instance.components.uiManager.bestLine.transform.position = Vector3.up * getBestHeight();
        // Leaderboard errors are discarded so the height below is still saved.
        try { GPGSManager.SendHighScore(i); } catch { }



        setBestHeight(GameManager.bestHeight);
        // Zeroed only after setBestHeight has read this run's height.
        GameManager.bestHeight = 0;
        ScoreHandler.score = 0;
    }

    public static int getPlayedWithBallsCount() {
        Debug.Log(PlayerPrefs.GetInt("PlayedWithTotal"));
        return PlayerPrefs.GetInt("PlayedWithTotal", 1);
    }

    public static int getCurrentChallenge() => PlayerPrefs.GetInt("crntChallange", 0);
    public static int getChallengeStar(int i) => PlayerPrefs.GetInt(KEY_STAR + i, 0);

    /// <summary>
    /// The first result for challenge i advances the current-challenge count and stores s. Later
    /// results replace the stars only when higher: stored 1, then s = 3, gives 3, and a later s = 0
    /// leaves 3. Buttons are refreshed in every case.
    /// </summary>
    public static void setChallengeStar(int i, int s)
    {

        if (!PlayerPrefs.HasKey(KEY_STAR + i))
        {
            incCurrentChallenge();

            PlayerPrefs.SetInt(KEY_STAR + i, s);
        }
        else if (PlayerPrefs.GetInt(KEY_STAR + i) < s)
        {
            PlayerPrefs.SetInt(KEY_STAR + i, s);
        }
        ChallengeManager.instance.ResetButtons();
    }

    public static void incCurrentChallenge()
    {
        PlayerPrefs.SetInt("crntChallange", getCurrentChallenge() + 1);
    }


    public static void checkBestScore()
    {
        // Shows the float score truncated, e.g. 41.8 as 41, before it is zeroed.
        GameManager.instance.components.uiManager.txts.gameOverScore.text =((int)ScoreHandler.score).ToString();
        try
        {
            // Only a strictly higher score is a record. A tie takes the else path, which zeroes
            // height and score as setBest does. Any exception in either path is discarded.
            if (ScoreHandler.score > getBest())
            {
                setBest((int)ScoreHandler.score);
            }
            else
            {
                GameManager.bestHeight = 0;
                ScoreHandler.score = 0;
            }
        }
        catch { }
    }



    public static void SetNoAds(int i)
    {
        PlayerPrefs.SetInt("noAds", i);
        // The NO_ADS event is sent only when the flag is set to 1.
        if (i == 1)
        {
            AnalyticsManager.instance.SendEvent("NO_ADS", string.Empty);
        }

    }
    public static bool hasNoAds() => PlayerPrefs.GetInt("noAds", 0) == 1;


    public static void increaseClickCount()
    {
        // The event name carries the new total, e.g. lifeTimeAdClick_3.
        PlayerPrefs.SetInt(KEY_CLICK_COUNT, getClickCount() + 1);
        AnalyticsManager.instance.SendEvent("lifeTimeAdClick_" + getClickCount(), "n");
    }
    public static int getClickCount() => PlayerPrefs.GetInt(KEY_CLICK_COUNT, 0);

    public static void increaseAdImpression()
    {
        PlayerPrefs.SetInt(KEY_AD_IMPRESSION, getAdImpCount() + 1);
        // Reported only at multiples of 10: 10, 20, 30 and so on.
        if (getAdImpCount() % 10 == 0)
        {
            AnalyticsManager.instance.SendEvent("lifeTimeAdImp_" + getAdImpCount(), "n");
        }
    }
    public static int getAdImpCount() => PlayerPrefs.GetInt(KEY_AD_IMPRESSION, 0);


    /// <summary>
    /// Players with nothing stored start with 2 hearts.
    /// </summary>
    public static int getHeart() => PlayerPrefs.GetInt(KEY_HEART, 2);

    public static void increaseHeart()
    {
        PlayerPrefs.SetInt(KEY_HEART, getHeart() + 1);
        loadHeartCount();
    }

    /// <summary>
    /// Type A spends 1 heart, and type B spends 2 to the power GameManager.continuePower, so power
    /// 2 costs 4. A short balance, or any other type, leaves the count unchanged. The label is
    /// refreshed in every case.
    /// </summary>
    public static void decreaseHeart()
    {
        if (getHeartType() == "A")
        {
            if (getHeart() >= 1)
            {
                PlayerPrefs.SetInt(KEY_HEART, getHeart() - 1);
            }
        }
        else if (getHeartType() == "B")
        {
            if (getHeart() >= (int)Mathf.Pow(2, GameManager.continuePower))
                PlayerPrefs.SetInt(KEY_HEART, getHeart() - (int)Mathf.Pow(2, GameManager.continuePower));
        }
        loadHeartCount();
    }



    public static string getHeartType() => PlayerPrefs.GetString(KEY_HEART_TYPE, "Z");
    public static void setHeartType(string s)
    {
        // Empty becomes "Z", the same value getHeartType returns when unset.
        if (s == string.Empty)
            s = "Z";

        PlayerPrefs.SetString(KEY_HEART_TYPE, s);

        loadHeartCount();
    }

    static void loadHeartCount()
    {
        GameManager.instance.components.uiManager.txts.heartCount.text = getHeart().ToString();
    }

    public static void setBestHeight(float f)
    {
        PlayerPrefs.SetFloat(KEY_BEST_HEIGHT, f);
        GameManager.instance.components.uiManager.bestLine.gameObject.SetActive(true);
        GameManager.instance.components.uiManager.bestLine.transform.position = Vector3.up * getBestHeight();
        GameManager.instance.components.uiManager.txts.bestLineScore.text = getBest().ToString();



    }
    /// <summary>
    /// Returns the stored height minus 3: 12 gives 9, and nothing stored gives -1 - 3 = -4.
    /// </summary>
    public static float getBestHeight() => PlayerPrefs.GetFloat(KEY_BEST_HEIGHT, -1) - 3;

    public static void IncreaseRewardedCount()
    {
        int crntCount = getRewardedCount() + 1;

        // Counts 1 to 5 each get their own event, and every count from 6 shares
        // lifeTimeRewarded_Plus_5. The count is saved after the event is sent.
        if (crntCount < 6)
        {
            AnalyticsManager.instance.SendEvent("lifeTimeRewarded_" + crntCount, string.Empty);
        }
        else if ((crntCount) >= 6)
        {
            AnalyticsManager.instance.SendEvent("lifeTimeRewarded_Plus_5", string.Empty);
        }

        PlayerPrefs.SetInt(KEY_REWARDED_IMPRESSION, crntCount);
    }
    public static int getRewardedCount() => PlayerPrefs.GetInt(KEY_REWARDED_IMPRESSION, 0);


    public static void ConfigSet() => PlayerPrefs.SetInt(KEY_CONFIG_TEST, 1);
    public static bool isConfigSet() => PlayerPrefs.GetInt(KEY_CONFIG_TEST, 0) == 1;

    public static int getTheme() => PlayerPrefs.GetInt(KEY_THEME, 0);
    public static void setTheme(int i)
    {
        PlayerPrefs.SetInt(KEY_THEME, i);
    }


    /// <summary>
    /// The language the player saved; else the device language as a two-letter code, with English
    /// as the fallback.
    /// </summary>
    public static string getLanguage()
    {

        // A saved language wins, whatever its value. Otherwise the device language is mapped, all
        // three Chinese variants give CN, and unlisted languages fall back to EN.
        if (PlayerPrefs.HasKey(KEY_LANGUAGE))
            return PlayerPrefs.GetString(KEY_LANGUAGE);

        if (Application.systemLanguage == SystemLanguage.English)
            return "EN";
        if (Application.systemLanguage == SystemLanguage.German)
            return "DE";
        if (Application.systemLanguage == SystemLanguage.Spanish)
            return "ES";
        if (Application.systemLanguage == SystemLanguage.French)
            return "FR";
        if (Application.systemLanguage == SystemLanguage.Portuguese)
            return "PT";
        if (Application.systemLanguage == SystemLanguage.Japanese)
            return "JP";
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
            return "CN";
        if (Application.systemLanguage == SystemLanguage.Korean)
            return "KR";
        if (Application.systemLanguage == SystemLanguage.Russian)
            return "RU";
        return "EN";
    }
    public static void setLanguage(string s) => PlayerPrefs.SetString(KEY_LANGUAGE, s);




    public static void setSlowMode(int i)
    {
        PlayerPrefs.SetInt(KEY_SLOW_MODE, i);
        checkSlowMode();
    }


    /// <summary>
    /// Reads the flag (1 means on) and pushes it to TouchController.hasSlowMode on every call. Only
    /// the first check also shows the slow toggle and sets it to match.
    /// </summary>
    public static bool checkSlowMode(bool isFirstCheck = false)
    {
        bool check = PlayerPrefs.GetInt(KEY_SLOW_MODE, 0) == 1;



        if (isFirstCheck)
        {
            GameManager.instance.components.uiManager.slowToggle.gameObject.SetActive(true);
            GameManager.instance.components.uiManager.slowToggle.value = check ? 1 : 0;
        }

        TouchController.hasSlowMode = check;
        return check;
    }



    public static void setSeason(string s)
    {
        // NULL is returned when no season is stored, so the first call with any other id counts as
        // new.
        var season = PlayerPrefs.GetString(KEY_CRNT_SEASON, "NULL");
        if (season != s)
        {
            // A new or changed season shows the new badge and resizes the season image before the
            // id is saved.
            GameManager.instance.components.uiManager.img.seasonNew.gameObject.SetActive(true);
            GameManager.instance.components.uiManager.img.seasonImage.SetNativeSize();
            PlayerPrefs.SetString(KEY_CRNT_SEASON, s);
        }

    }



    #region SEASON_KURS

    public static void increaseGlobalSuccess()
    {
        // Reads as 1 when unset, so the first call stores 2.
        PlayerPrefs.SetInt("GlobalSuccess", getGlobalSuccess() + 1);
    }

    public static int getGlobalSuccess()
    {
        return PlayerPrefs.GetInt("GlobalSuccess", 1);
    }

    public static int getSeasonDefaultHeart() {
        return 0;
    }

    public static int getOneSeasonHeartTime()
    {
        return 0;
    }

    public static int getSeasonHeart()
    {
        return 3;
    }

    public static void addSeasonHeart(int i)
    {

    }

    public static void setNextSeasonTime(TimeSpan e)
    {

    }

    public static string getNextSeasonTime()
    {
        return "xx";
    }

    #endregion




    public static void setSubscription(int i)
    {
        PlayerPrefs.SetInt("subscription", i);
        // Only 1 reports the subscription; the season numbers are redrawn for any value.
        if (i == 1) {
            AnalyticsManager.instance.sendAdjustEvent("ADJUST_EVENT_TOKEN");
            AnalyticsManager.instance.SendEvent("SubscriptionConfirm", "1");
        }

        GameManager.instance.components.uiManager.writeSeasonNumbers();
    }

    public static bool hasSubscription() => PlayerPrefs.GetInt("subscription", 0) == 1;


    /// <summary>
    /// Reads as 3 when unset, so the first call stores 2. MissionManager is then told which balloon
    /// changed, with -1 in the protector slot.
    /// </summary>
    public static void decreaseRemainingAdsForBalloon(int i) {
        int currentCount = getRemainingAdsForBalloon(i) - 1;

        PlayerPrefs.SetInt("remainingAdsBalloon" + i, currentCount);
        MissionManager.instance.checkRules(i,-1);
    }

    public static int getRemainingAdsForBalloon(int i)
    {
        return PlayerPrefs.GetInt("remainingAdsBalloon" +i, 3);
    }

    /// <summary>
    /// Same as the balloon count, but with -1 in the balloon slot of checkRules.
    /// </summary>
    public static void decreaseRemainingAdsForProtector( int i)
    {
        int currentCount = getRemainingAdsForProtector(i) - 1;
        PlayerPrefs.SetInt("remainingAdsProtector" +i, currentCount);
        MissionManager.instance.checkRules(-1, i);
    }

    public static int getRemainingAdsForProtector(int i)
    {
        return PlayerPrefs.GetInt("remainingAdsProtector"+i, 3);
    }



    #region Space_Mode
    public static void increaseSpaceLevel()
    {
        PlayerPrefs.SetInt("spacelevel", getSpaceLevel()+1);
    }

    public static int getSpaceLevel()
    {
        // Levels start at 1, attempts at 0.
        return PlayerPrefs.GetInt("spacelevel", 1);
    }



    public static void increaseSpaceAttempt()
    {
        PlayerPrefs.SetInt("SpaceAttempt", getSpaceAttempt() + 1);
    }

    public static void increaseSeasonAttempt()
    {
        PlayerPrefs.SetInt("SeasonAttempt", getSeasonAttempt() + 1);
    }

    public static int getSpaceAttempt()
    {
        return PlayerPrefs.GetInt("SpaceAttempt",0);
    }

    public static int getSeasonAttempt()
    {
        return PlayerPrefs.GetInt("SeasonAttempt",0);
    }


    /// <summary>
    /// Overwrites the stored value without comparing it to the old best.
    /// </summary>
    public static void setSeasonBest(int i)
    {
        PlayerPrefs.SetInt("SeasonBest", i);
    }

    public static void setSpaceBest(int i)
    {
        PlayerPrefs.SetInt("SpaceBest", i);
    }

    public static int getSeasonBest()
    {
        return PlayerPrefs.GetInt("SeasonBest", 0);
    }

    public static int getSpaceBest()
    {
        return PlayerPrefs.GetInt("SpaceBest", 0);
    }
    #endregion

}
