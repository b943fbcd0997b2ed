/*
 * Plays the game end to end through the host, one test per feature. Each test launches with chosen
 * PlayerPrefs and drives the player with Do commands such as taps, finger presses, drags, waits
 * and hits. It then reads the scene's texts and shown panels, PlayerPrefs, and what the stub
 * store, ad, analytics and games services recorded. Launch and Relaunch come from GameTest, which
 * resets the game's statics between launches and checks at disposal that no exception was logged.
 * Relaunch keeps PlayerPrefs and purchases, so tests use it to check what the game reads back at
 * start-up.
 */
using System.IO;
using System.Linq;
using com.adjust.sdk;
using Facebook.Unity;
using Firebase.Analytics;
using GooglePlayGames;
using Soomla.Traceback;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each of the game's jobs, played as a player would.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void EndlessRun_StacksLevelsAndAHitEndsIt()
    {
        Launch();
        Do("tap play", "wait 2");
        Assert.True(Shown("handAnim"));
        // Before any touch the camera stays at height 0, compared to two decimal places.
        Assert.Equal(0, Camera.main.transform.position.y, 2);

        // 540 is the horizontal centre of the 1080-pixel-wide screen. After a press there and 30
        // seconds, the hand hint is gone and the run is on level 2 of 45.
        Do("down 540 1500", "wait 30");
        Assert.False(Shown("handAnim"));
        Assert.Equal("2 / 45", Text("gameInLevel"));
        Assert.InRange(int.Parse(Text("gameInScore")), 300, 340);

        // The hit ends the run. The game-over score text must equal the saved best, and this first
        // run is counted as attempt 1, shown as "#1".
        Do("hit", "wait 5");
        Assert.False(GameManager.isRunning);
        Assert.True(Shown("pnl_gameOver"));
        Assert.Equal("2 / 45", Text("gameOverLevel"));
        Assert.Equal(PlayerPrefs.GetInt("best").ToString(), Text("gameOverScore"));
        Assert.InRange(PlayerPrefs.GetInt("best"), 300, 360);
        Assert.InRange(PlayerPrefs.GetFloat("bestHeight"), 75, 90);
        Assert.Equal(1, PlayerPrefs.GetInt("attempt"));
        Assert.Equal("#1", Text("attempt"));
    }

    [Fact]
    public void Shield_FollowsTheFingerAndSlowModeSlowsTimeWhileItIsUp()
    {
        Launch(() => PlayerPrefs.SetInt("attempt", 4));
        // 960 is half the 1920-pixel height, so the finger is at the camera's centre height, which
        // is why y is compared with the camera's y. With the orthographic size from the formula
        // StartUp checks, 7.5 * 1920 / 1080 * 0.5 ≈ 6.67, and aspect 1080 / 1920 = 0.5625, the
        // stub's ScreenToWorldPoint puts x 810 at (810 / 1080 − 0.5) * 2 * 6.67 * 0.5625 ≈ 1.875
        // from the camera's x, inside 1.7..1.9.
        Do("tap slowToggle", "tap play", "down 540 960", "drag 810 960", "wait 1");
        var shield = TouchController.instance.transform.position;
        Assert.InRange(shield.x, 1.7f, 1.9f);
        Assert.InRange(shield.y - Camera.main.transform.position.y, -0.1f, 0.1f);

        // With slow mode toggled on, lifting the finger brings timeScale down to at most 0.16.
        // Pressing again brings it back near 1 within a second.
        Do("up", "wait 1");
        Assert.InRange(Time.timeScale, 0.05f, 0.16f);
        Do("down 810 960", "wait 1");
        Assert.InRange(Time.timeScale, 0.94f, 1);
    }

    [Fact]
    public void Continue_AnAdContinuesTheRunWithItsLevels()
    {
        Launch(() => PlayerPrefs.SetInt("attempt", 5));
        Do("tap play", "wait 30", "hit", "wait 3");
        Assert.True(Shown("pnl_continue"));
        Assert.InRange(int.Parse(Text("txt_counter")), 8, 10);

        // Tapping continue plays one rewarded ad, as IronSource.shown records, and resumes the
        // same run. The level stays at 2 / 45, and 25 more seconds reach level 3.
        Do("tap continueBtn", "wait 1");
        Assert.True(GameManager.isRunning);
        Assert.False(Shown("pnl_continue"));
        Assert.Equal(new[] { "rewarded" }, IronSource.shown);
        Assert.Equal("2 / 45", Text("gameInLevel"));
        Do("wait 25");
        Assert.Equal("3 / 45", Text("gameInLevel"));
    }

    [Fact]
    public void Challenge_ThreeLevelsUnlockTheNextAndAHitOffersARetry()
    {
        Launch(() => PlayerPrefs.SetInt("attempt", 1));
        Do("tap challenge", "wait 1");
        Assert.True(Shown("pnl_challengeGameIn"));
        Assert.Equal("1", Text("white_start"));
        Do("wait 3");
        Assert.Equal(0, Camera.main.transform.position.y, 2);

        // The first challenge is played through a hit and a continue, then 50 seconds. Winning it
        // earns star0, moves the saved challenge index to 1, shown one higher as "2", and logs n_0
        // = 1 under the challenge event to Firebase.
        Do("down 540 1500", "wait 3", "hit", "wait 3", "tap continueBtn", "wait 1", "down 540 1500", "wait 50");
        Assert.True(Shown("pnl_challengeSucc"));
        Assert.Equal(1, PlayerPrefs.GetInt("star0"));
        Assert.Equal(1, SaveLoadManager.getCurrentChallenge());
        Assert.Equal("2", Text("crntChallenceNumber"));
        Assert.Contains(("challenge", "n_0", (object)1), FirebaseAnalytics.logged);

        // In the next challenge, refusing the continue with noThanks restarts the same challenge
        // from step 0 instead of leaving it.
        Do("tap nextChallenge", "wait 1", "down 540 1500", "wait 3", "hit", "wait 3");
        Assert.True(Shown("pnl_continue"));
        Do("tap noThanks", "wait 1");
        Assert.True(Shown("pnl_challengeGameIn"));
        Assert.Equal("2", Text("white_start"));
        Assert.Equal(0, ChallengeManager.crnt_challenge_step);

        // After a second success, going home must hide the success panel and put the camera back
        // at 0. A normal endless run must then still start and end on the game-over panel.
        Do("down 540 1500", "wait 50", "tap homeChallenge", "wait 1");
        Assert.True(Shown("pnl_main"));
        Assert.False(Shown("pnl_challengeSucc"));
        Assert.Equal(0, Camera.main.transform.position.y, 2);
        Do("tap play", "wait 1", "hit", "wait 5");
        Assert.True(Shown("pnl_gameOver"));
    }

    [Fact]
    public void Season_PremiumPlaysThreeLevelsAndCountsTheSuccess()
    {
        Launch(() => PlayerPrefs.SetInt("attempt", 1));
        Do("tap season");
        Assert.False(Shown("summer"));
        // The summer button stays hidden until premium is bought. approvePurchases makes the stub
        // store accept the subscription bought from the menu.
        UnityPurchasing.approvePurchases = true;
        Do("tap buySubscriptionOnMenu", "tap summer", "wait 1");
        Assert.Equal(GameManager.Mode.Season, GameManager.instance.mode);
        Assert.Equal("1", Text("seasonLevel_start"));

        Do("down 540 1500", "wait 20");
        Assert.InRange(UI.img.seasonProgress.fillAmount, 0.3f, 0.7f);
        Do("wait 40");
        Assert.Equal(2, PlayerPrefs.GetInt("GlobalSuccess"));
        Assert.Equal(1, PlayerPrefs.GetInt("SeasonAttempt"));
        Assert.Equal("2", Text("seasonLevel_start"));

        // A failed second season run still saves a positive SeasonBest. After Relaunch the menu
        // shows that best and the attempt count "#2".
        Do("down 540 1500", "wait 3", "hit", "wait 3", "tap noThanks", "wait 1");
        Assert.True(PlayerPrefs.GetInt("SeasonBest") > 0);
        Relaunch();
        Assert.Equal(PlayerPrefs.GetInt("SeasonBest").ToString(), Text("seasonBest"));
        Assert.Equal("#2", Text("seasonAttempt"));
    }

    [Fact]
    public void NewYear_HiddenAfterItsDateButItsRunStillPlaysFiveSteps()
    {
        Launch(() =>
        {
            PlayerPrefs.SetInt("attempt", 1);
            PlayerPrefs.SetInt("best", 2000);
        });
        Assert.False(Shown("btn_newYear"));

        // onClick.Invoke calls the listeners directly, without Button.Click's check that the
        // button is active, so the hidden button's handler still runs.
        Get<Button>("btn_newYear").onClick.Invoke();
        Do("tap playNewYear", "wait 1");
        Assert.Equal(GameManager.Mode.NewYear, GameManager.instance.mode);
        Assert.True(Shown("pnl_newYearGameIn"));
        // 75 seconds of play spawn exactly five levels and show the success mark.
        Do("down 540 1500", "wait 75");
        Assert.Equal(5, GameManager.instance.components.levelSpawner.list_createdLevels.Count);
        Assert.True(Shown("challenge_succ"));

        Do("tap homeNewYear", "wait 1");
        Assert.True(Shown("pnl_main"));
        Assert.False(Shown("pnl_newYearGameIn"));
        Assert.Equal(0, Camera.main.transform.position.y, 2);
    }

    [Fact]
    public void BalloonSkins_UnlockRulesProgressSelectAndAds()
    {
        // A best of 499 is one point short of the 500 that Balloon01 asks, so its select button is
        // off. After a scored run it can be selected and is saved as selectedChar 1.
        Launch(() => PlayerPrefs.SetInt("best", 499));
        Do("tap missions", "wait 0.1", "tap Balloon01", "wait 0.1");
        Assert.Equal("Score 500 Points", Obj("Balloon01").transform.Find("txt_progress").GetComponent<Text>().text);
        Assert.False(UI.btns.selectBalloon.interactable);

        Do("tap closeSkins", "tap play", "down 540 1500", "wait 50", "hit", "wait 5", "tap missions", "wait 0.1");
        Do("tap Balloon01", "tap selectBalloon", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("selectedChar"));
        Assert.Equal("SELECTED", Text("lbl_selectBalloon"));

        // Balloon13 needs three ads. Two watched leave "1", and the third finishes it and hides
        // the watch button.
        Do("tap Balloon13");
        Assert.Equal("3", Text("adsRemainingforBalloon"));
        Do("tap watchAdsForBalloon", "wait 0.1", "tap watchAdsForBalloon", "wait 0.1");
        Assert.Equal("1", Text("adsRemainingforBalloon"));
        Do("tap watchAdsForBalloon", "wait 0.1");
        Assert.True(Get<BalloonSelectionPanel>("Balloon13").isDone);
        Assert.False(Shown("watchAdsForBalloon"));
    }

    [Fact]
    public void Protectors_ChoosingOneAppliesItsSpriteScaleAndCollider()
    {
        Launch(() =>
        {
            // crntChallange (the key as it is spelled) is set to 4. Protector01 is not done until
            // that challenge is played through.
            PlayerPrefs.SetInt("attempt", 4);
            PlayerPrefs.SetInt("crntChallange", 4);
        });
        Do("tap missions", "tap tgl_protector", "wait 0.1", "tap closeSkins");
        Assert.False(Get<ProtectorSelectionPanel>("Protector01").isDone);
        Do("tap challenge", "wait 1", "down 540 1500", "wait 50", "tap homeChallenge", "wait 1", "tap missions", "wait 0.1");
        Assert.True(Get<ProtectorSelectionPanel>("Protector01").isDone);
        // Protector02 cannot be selected without a subscription, which the panel offers instead.
        Do("tap Protector02");
        Assert.False(UI.btns.selectProtector.interactable);
        Assert.True(Shown("buySubscriptionForProtector"));

        // Protector entry 1 gives the shield its sprite, a 1.05 scale and a 0.55 collider radius,
        // and its collider is the only one enabled.
        Do("tap Protector01", "tap selectProtector", "tap closeSkins", "tap play", "wait 0.5");
        var touch = TouchController.instance;
        Assert.Equal(1, PlayerPrefs.GetInt("selectedProtector"));
        Assert.Same(touch.properties[1].sprite, touch.spriteRenderer.sprite);
        Assert.Equal(1.05f, touch.transform.localScale.x, 3);
        Assert.Equal(0.55f, ((CircleCollider2D)touch.properties[1].collider).radius, 3);
        Assert.Equal(new[] { 1 }, Enumerable.Range(0, touch.properties.Length).Where(i => touch.properties[i].collider.enabled));
    }

    [Fact]
    public void Missions_ShowTheirRewardOnceTheRuleHolds()
    {
        // With attempt 10, Mission05's rule holds and shows its reward sprite, while Mission06
        // keeps the inactive balloon.
        Launch(() => PlayerPrefs.SetInt("attempt", 10));
        Do("tap missions", "wait 0.1");
        var reached = Get<MissionRuler>("Mission05");
        var notYet = Get<MissionRuler>("Mission06");
        Assert.Same(reached.sprite_reward, reached.img_baloon.sprite);
        Assert.Same(MissionManager.instance.sp_inactiveBaloon, notYet.img_baloon.sprite);
    }

    [Fact]
    public void Languages_TheDeviceLanguagePicksTheTableAndSwitchingRewritesEveryText()
    {
        // Only the UI culture, German, decides the stub's systemLanguage. The Turkish
        // CurrentCulture, whose casing of i differs from the invariant culture's, must not change
        // the lookups.
        System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo("de-DE");
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("tr-TR");
        Launch();
        Do("wait 0.1");
        // The German device language is saved as "DE", and the English table is loaded alongside
        // it.
        Assert.Equal("DE", PlayerPrefs.GetString("language"));
        Assert.Equal("NEW SKINS", LanguageHandler.all_dics["EN"]["newskins"]);
        Assert.Equal(LanguageHandler.all_dics["DE"]["endless"], Text("lbl_endless"));

        // Japanese survives a relaunch. Every active LanguageText with a key must start with the
        // JP entry up to its first 'X', so a text that fills in what follows still matches.
        Do("tap lang_JP");
        Relaunch();
        Do("wait 0.1");
        foreach (var text in Engine.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<LanguageText>()).Where(t => t != null && t.KEY != ""))
            Assert.StartsWith(LanguageHandler.all_dics["JP"][text.KEY].Split('X')[0], text.GetComponent<Text>().text);
    }

    [Fact]
    public void Themes_SwitchingSwapsEveryThemedSprite()
    {
        Launch();
        Do("tap theme2");
        Assert.Equal("theme2", Get<ThemeImage>("themeImage").sprite.name);
        Assert.Equal("theme2", Get<SpriteRenderer>("bg").sprite.name);
        Relaunch();
        Do("wait 0.1");
        Assert.Equal("theme2", Get<SpriteRenderer>("bg").sprite.name);
        // Destroying one ThemeImage before switching back checks that the switch still reaches the
        // background when a themed object is gone.
        Object.Destroy(Obj("themeImage"));
        Do("wait 0.1", "tap theme1");
        Assert.Equal("theme1", Get<SpriteRenderer>("bg").sprite.name);
    }

    [Fact]
    public void Purchases_DeclinedUnlessApprovedAndPremiumReadFromReceipts()
    {
        // The stub store gets premium's price so the subscription panel can print "THEN 2.99 USD
        // PER WEEK".
        UnityPurchasing.prices["premium.riseup"] = (2.99m, "USD");
        Launch();
        // Purchases are declined unless approved, and GameTest's constructor resets the store. So
        // the no-ads product is recorded as declined and not owned.
        Do("tap removeAds");
        Assert.Equal(new[] { "com.riseup.game.riseupnoads" }, UnityPurchasing.declined);
        Assert.False(SaveLoadManager.hasNoAds());

        UnityPurchasing.approvePurchases = true;
        Do("tap season", "tap buySubscriptionOnMenu", "tap restore");
        Assert.True(SaveLoadManager.hasSubscription());
        Assert.False(SaveLoadManager.hasNoAds());
        Obj("subscription").SetActive(true);
        Do("wait 0.1");
        Assert.Equal("THEN 2.99 USD PER WEEK", Text("lbl_thenxprice"));

        Relaunch();
        Do("wait 0.1");
        Assert.True(SaveLoadManager.hasSubscription());
        Assert.True(Obj("activeSubs").activeSelf);
        // Clearing the store's owned products and relaunching removes the subscription, so premium
        // is read from the store at start-up and not kept in PlayerPrefs alone.
        UnityPurchasing.owned.Clear();
        Relaunch();
        Do("wait 0.1");
        Assert.False(SaveLoadManager.hasSubscription());
    }

    [Fact]
    public void Ads_RewardedAdGivesAHeart()
    {
        Launch(() => PlayerPrefs.SetString("heart_Type", "A"));
        // An ad closed early gives no reward, so Balloon13 still needs 3 ads. The later full ad
        // for a heart brings the heart count to 3.
        IronSource.closeEarly = true;
        Do("tap missions", "wait 0.1", "tap Balloon13", "tap watchAdsForBalloon", "wait 0.1", "tap closeSkins");
        IronSource.closeEarly = false;
        Do("tap btn_getHeart", "wait 0.1");
        Assert.Equal(3, SaveLoadManager.getHeart());
        Assert.Equal("3", Text("heartCount"));
        Assert.Equal("3", Text("adsRemainingforBalloon"));
    }

    [Fact]
    public void Analytics_GameEventsReachFirebaseAndAdjust()
    {
        Launch(() => PlayerPrefs.SetInt("attempt", 4));
        Do("tap play", "wait 15", "hit", "wait 3");
        Assert.Contains(("Level_Suc_0", "win", (object)1), FirebaseAnalytics.logged);
        Assert.Contains(AnalyticsManager.ADJUST_KEY_GAMEOVER, Adjust.tracked);
    }

    [Fact]
    public void PlayGames_SignsInPostsTheHighScoreAndShowsTheBoard()
    {
        var log = new StringWriter();
        Debug.writer = log;
        Launch(() => PlayerPrefs.SetInt("attempt", 4));
        Assert.True(Social.localUser.authenticated);
        Assert.IsType<PlayGamesPlatform>(Social.Active);

        Do("tap play", "wait 10", "hit", "wait 3", "tap leaderboard");
        // Debug.writer is static, so it is cleared here to keep later tests from writing into this
        // test's log.
        Debug.writer = null;
        Assert.Equal(PlayerPrefs.GetInt("best"), PlayGamesPlatform.Instance.scores["YOUR_LEADERBOARD_ID"]);
        Assert.Contains("Leaderboard YOUR_LEADERBOARD_ID: ", log.ToString());
    }

    [Fact]
    public void StartUp_LoadsTheGameStartsTheSdksAndFitsANarrowScreen()
    {
        Launch(width: 1125, height: 2436);
        Assert.Equal("Game", Engine.ActiveScene);
        Assert.True(FB.IsInitialized);
        Assert.Single(SoomlaTraceback.integrations);
        // The camera size grows with the taller screen: 7.5 * 2436 / 1125 * 0.5 ≈ 8.12.
        // matchWidthOrHeight 0 fits the canvas to the width. IphoneXScaler.scale is (1125 / 2436)
        // / (750 / 1334) ≈ 0.821, and it scales TopContainer, which sits at y −70.
        Assert.Equal(7.5f * 2436 / 1125 * 0.5f, Camera.main.orthographicSize, 3);
        Assert.Equal(0, UI.canvasScaler.matchWidthOrHeight);
        Assert.Equal(1125f / 2436 / (750f / 1334), IphoneXScaler.scale, 3);
        Assert.Equal(IphoneXScaler.scale, Obj("TopContainer").transform.localScale.x, 3);
        Assert.Equal(-70, Obj("TopContainer").transform.localPosition.y, 3);
    }

    [Fact]
    public void LevelPick_ATypedNumberForcesThatLevel()
    {
        Launch(() => PlayerPrefs.SetInt("attempt", 1));
        var spawner = GameManager.instance.components.levelSpawner;
        // "abc" is not a number, so no level is forced and none after the first is level 0. After
        // typing 7, the next run spawns 0, then 7 and 7.
        Do("type input abc", "tap setLevel", "down 540 1500", "wait 30");
        Assert.DoesNotContain(0, spawner.list_createdLevels.Skip(1).Select(l => l.GetComponent<Level>().number));

        Do("hit", "wait 5", "type input 7", "tap setLevel", "down 540 1500", "wait 30");
        Assert.Equal(new[] { 0, 7, 7 }, spawner.list_createdLevels.Select(l => l.GetComponent<Level>().number));
    }

    [Fact]
    public void ABTest_PoolsFeedTheFirstAttempts()
    {
        Launch(() => PlayerPrefs.SetInt("attempt", 4));
        var go = new GameObject("AB");
        // The object is made inactive so that test and groups are set before it becomes active.
        go.SetActive(false);
        var ab = go.AddComponent<ABTesting>();
        ab.test = ABTesting.Test.INT;
        ab.groups = new[] { new ABTesting.Group { levels = new[] { 10, 11, 12, 13, 14 } }, new ABTesting.Group { levels = new[] { 20, 21, 22, 23, 24 } } };
        go.SetActive(true);

        // 45 seconds spawn four levels. The first two are not checked, and the rest must come from
        // one of the two pools.
        Do("tap play", "wait 45");
        var levels = GameManager.instance.components.levelSpawner.list_createdLevels.Select(l => l.GetComponent<Level>().number).ToList();
        Assert.Equal(4, levels.Count);
        Assert.All(levels.Skip(2), n => Assert.Contains(n, ab.groups.SelectMany(g => g.levels)));
    }
}
