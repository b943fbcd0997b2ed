/*
 * Pins down the game's rules by launching it with preset PlayerPrefs values, driving it through
 * scripted steps such as taps, waits and hits, and then checking panels, texts, saved counters and
 * component state. The values are seeded through the callback passed to Launch, and each test sets
 * its own. Tests that need a subscription set UnityPurchasing.approvePurchases before tapping the
 * buy button. The level-stack test reaches LevelSpawner's private draw method and used-number
 * stack through reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The rules the jobs rest on, grouped by part.</summary>
public class RuleTests : GameTest
{
    // ---- unlock rules ----
    [Fact]
    public void BalloonUnlockRules()
    {
        // The best score, attempt count and PlayedWithTotal are chosen so that exactly the listed
        // balloons count as done. With remainingAdsBalloon13 at zero, balloon 13 is expected to be
        // unlocked as well.
        Launch(() =>
        {
            PlayerPrefs.SetInt("best", 1000);
            PlayerPrefs.SetInt("attempt", 50);
            PlayerPrefs.SetInt("PlayedWithTotal", 5);
            PlayerPrefs.SetInt("remainingAdsBalloon13", 0);
        });
        Do("tap missions", "wait 0.1");
        var unlocked = new[] { 0, 1, 2, 5, 6, 9, 13 };
        // The 17 panels are named Balloon00 to Balloon16 through the "00" format. Each panel's
        // lock image must be enabled exactly when that panel is not done.
        for (int i = 0; i < 17; i++)
        {
            var panel = Get<BalloonSelectionPanel>("Balloon" + i.ToString("00"));
            Assert.Equal(unlocked.Contains(i), panel.isDone);
            Assert.Equal(!panel.isDone, panel.img_lock.enabled);
        }
    }

    [Fact]
    public void ProtectorUnlockRules()
    {
        Launch(() =>
        {
            // Protector 6 with no ads left is expected to be unlocked, while protector 8 with one
            // ad remaining stays locked.
            PlayerPrefs.SetInt("crntChallange", 6);
            PlayerPrefs.SetInt("remainingAdsProtector6", 0);
            PlayerPrefs.SetInt("remainingAdsProtector8", 1);
        });
        // Approving purchases lets the subscription buy go through. The unlock state is then
        // checked after a relaunch.
        UnityPurchasing.approvePurchases = true;
        Do("tap season", "tap buySubscriptionOnMenu");
        Relaunch();
        Do("tap missions", "tap tgl_protector", "wait 0.1");
        var unlocked = new[] { 0, 1, 2, 3, 6, 9, 13, 14 };
        for (int i = 0; i < 15; i++)
            Assert.Equal(unlocked.Contains(i), Get<ProtectorSelectionPanel>("Protector" + i.ToString("00")).isDone);
    }

    [Fact]
    public void MissionRules()
    {
        Launch(() =>
        {
            PlayerPrefs.SetInt("best", 2000);
            PlayerPrefs.SetInt("attempt", 200);
            PlayerPrefs.SetInt("PlayedWithTotal", 10);
        });
        Do("tap missions", "wait 0.1");
        // With these saved values, missions 4 and 8 are the only ones expected to stay undone.
        var done = new[] { 0, 1, 2, 3, 5, 6, 7, 9, 10 };
        for (int i = 0; i < 11; i++)
        {
            var mission = Get<MissionRuler>("Mission" + i.ToString("00"));
            Assert.Equal(done.Contains(i), mission.isDone);
            // Assert.Same compares references. Done missions must show their own reward sprite,
            // and the others the shared inactive sprite from MissionManager.
            Assert.Same(done.Contains(i) ? mission.sprite_reward : MissionManager.instance.sp_inactiveBaloon, mission.img_baloon.sprite);
        }
    }

    // ---- the run and its continue ----
    [Fact]
    public void LaterAttemptsStartWithoutATouch()
    {
        // At attempt 4, one second after play the hand hint must be hidden and the camera already
        // between 2.5 and 3 on y, so the run has begun without a touch.
        Launch(() => PlayerPrefs.SetInt("attempt", 4));
        Do("tap play", "wait 1");
        Assert.False(Shown("handAnim"));
        Assert.InRange(Camera.main.transform.position.y, 2.5f, 3);
    }

    [Fact]
    public void HeartTypeBDoublesTheCostOfEachContinue()
    {
        Launch(() =>
        {
            PlayerPrefs.SetInt("attempt", 5);
            PlayerPrefs.SetString("heart_Type", "B");
        });
        // Thirty seconds of play and a hit end the life. With heart type B, the heart continue
        // button shows instead of the plain one, asking for 1 heart while 2 are held.
        Do("tap play", "wait 30", "hit", "wait 3");
        Assert.True(Shown("contineuHeartbtn"));
        Assert.False(Shown("continueBtn"));
        Assert.Equal(("1", "2"), (Text("reqHeartForCont"), Text("contheartCount")));

        // Spending one heart leaves 1. After the second death the price reads 2, so the button
        // cannot be pressed with only 1 heart: the cost went from 1 to 2.
        Do("tap contineuHeartbtn", "wait 16", "hit", "wait 3");
        Assert.Equal(1, SaveLoadManager.getHeart());
        Assert.True(Shown("pnl_continue"));
        Assert.Equal("2", Text("reqHeartForCont"));
        Assert.False(UI.btns.contineuHeartbtn.interactable);

        // Declining goes to game over and leaves the heart count unchanged.
        Do("tap noThanks", "wait 1");
        Assert.True(Shown("pnl_gameOver"));
        Assert.Equal(1, SaveLoadManager.getHeart());
    }

    [Fact]
    public void TheCountdownRunningOutEndsTheRun()
    {
        Launch(() => PlayerPrefs.SetInt("attempt", 5));
        Do("tap play", "wait 30", "hit", "wait 3");
        Assert.True(Shown("pnl_continue"));
        // Eleven more seconds with no input must close the continue panel and show game over, and
        // the attempt count rises from 5 to 6.
        Do("wait 11");
        Assert.False(Shown("pnl_continue"));
        Assert.True(Shown("pnl_gameOver"));
        Assert.Equal(6, SaveLoadManager.getAttempt());
    }

    // ---- ads ----
    [Fact]
    public void InterstitialRules()
    {
        Launch();
        // Sets the attempt count, asks for an interstitial, and waits briefly so any panel it
        // opens can appear.
        void At(int attempt)
        {
            PlayerPrefs.SetInt("attempt", attempt);
            AdManager.showInterstitial();
            Do("wait 0.1");
        }

        // Attempt 1 shows nothing and attempt 5 shows the Android rate-us panel. On an iPhone
        // platform, attempt 20 makes one native review request. Attempt 3 shows the subscription
        // offer and still no ad.
        At(1);
        Assert.Empty(IronSource.shown);
        At(5);
        Assert.True(Shown("pnl_androidRateUs"));
        Application.platformOverride = RuntimePlatform.IPhonePlayer;
        At(20);
        Assert.Equal(1, NativeReviewRequest.requests);
        Application.platformOverride = null;
        At(3);
        Assert.True(Shown("subscription"));
        Assert.Empty(IronSource.shown);

        // Attempt 7 gives the first real interstitial. A call for attempt 8 straight after shows
        // none, but after 56 seconds the same call shows a second one.
        At(7);
        Assert.Equal(new[] { "interstitial" }, IronSource.shown);
        At(8);
        Assert.Single(IronSource.shown);
        Do("wait 56");
        At(8);
        Assert.Equal(2, IronSource.shown.Count);

        // Once noAds is 1, no further ad is shown, even after the same 56-second wait.
        PlayerPrefs.SetInt("noAds", 1);
        Do("wait 56");
        At(9);
        Assert.Equal(2, IronSource.shown.Count);
    }

    // ---- the level stack ----
    [Fact]
    public void LevelStack_NoRepeatUntilThePoolIsUsedAndExcludedLevelsNeverDrawn()
    {
        Launch();
        var spawner = GameManager.instance.components.levelSpawner;
        var pick = typeof(LevelSpawner).GetMethod("getRandomLevel", BindingFlags.NonPublic | BindingFlags.Instance);
        var used = (Stack<int>)typeof(LevelSpawner).GetField("list_createdNumbers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(spawner);
        var excluded = new[] { 30, 32, 33, 35, 39, 44, 46, 50, 51, 52, 53, 55, 54 };
        var seen = new List<int>();
        // Forty draws must each fall in 1 to 53, avoid the 13 excluded levels and never repeat.
        // Each draw is pushed onto the used stack by hand. Forty plus 13 covers all 53 numbers.
        for (int i = 0; i < 40; i++)
        {
            int n = (int)pick.Invoke(spawner, null);
            Assert.InRange(n, 1, 53);
            Assert.DoesNotContain(n, excluded);
            Assert.DoesNotContain(n, seen);
            seen.Add(n);
            used.Push(n);
        }
        // The 41st draw finds the pool used up, and afterwards the stack is expected to hold only
        // 13 entries.
        pick.Invoke(spawner, null);
        Assert.Equal(excluded.Length, used.Count);

        // One extra entry makes 14. A reset while a continue is used keeps it, and a reset without
        // one takes the stack back to 13.
        used.Push(seen[0]);
        GameManager.isContinueUsed = true;
        spawner.ResetLevels();
        Assert.Equal(excluded.Length + 1, used.Count);
        GameManager.isContinueUsed = false;
        spawner.ResetLevels();
        Assert.Equal(excluded.Length, used.Count);
    }

    // ---- season ----
    [Fact]
    public void EveryTenthSeasonSuccessOpensTheSuccessPanel()
    {
        // Starting from 9 saved successes, one won summer run brings the total to 10, which must
        // open the season success panel and its text.
        Launch(() => PlayerPrefs.SetInt("GlobalSuccess", 9));
        UnityPurchasing.approvePurchases = true;
        Do("tap season", "tap buySubscriptionOnMenu", "tap summer", "wait 1", "down 540 1500", "wait 60");
        Assert.Equal(10, SaveLoadManager.getGlobalSuccess());
        Assert.True(Shown("pnl_SeasonSuccess"));
        Assert.True(Shown("seasonSuccessText"));

        // Next season closes the success panel and shows the in-game view. Home returns to the
        // main panel, hides season progress and stops the run.
        Do("tap nextSeason", "wait 1");
        Assert.False(Shown("pnl_SeasonSuccess"));
        Assert.True(Shown("seasonGameIn"));
        Do("tap seasonHome", "wait 1");
        Assert.True(Shown("pnl_main"));
        Assert.False(Shown("seasonProgress"));
        Assert.False(GameManager.isRunning);
    }

    [Fact]
    public void SpaceSuccessRaisesTheSpaceLevel()
    {
        Launch();
        UnityPurchasing.approvePurchases = true;
        // One won space run from a fresh launch must leave space level 2, a space attempt count of
        // 1, and the start label showing 2.
        Do("tap season", "tap buySubscriptionOnMenu", "tap space", "wait 1", "down 540 1500", "wait 60");
        Assert.Equal(2, SaveLoadManager.getSpaceLevel());
        Assert.Equal(1, SaveLoadManager.getSpaceAttempt());
        Assert.Equal("2", Text("seasonLevel_start"));
    }

    // ---- level pieces ----
    [Fact]
    public void DestroyersRemoveOnlyWhatLeavesTheScreen()
    {
        Launch();
        // Moving builds a gravity-free tagged body with a set velocity. Edge builds a collider
        // carrying the given component at a position.
        GameObject Moving(string tag, float vx, float vy, float x = 0)
        {
            var go = new GameObject(tag, typeof(BoxCollider2D), typeof(Rigidbody2D)) { tag = tag };
            var body = go.GetComponent<Rigidbody2D>();
            body.gravityScale = 0;
            body.velocity = new Vector2(vx, vy);
            go.transform.position = new Vector3(x, 0, 0);
            return go;
        }
        GameObject Edge<T>(float x, float y) where T : Component
        {
            var go = new GameObject(typeof(T).Name, typeof(BoxCollider2D), typeof(T));
            go.transform.position = new Vector3(x, y, 0);
            return go;
        }

        var right = Edge<Destroyer>(5, 0);
        var bottom = Edge<Destroyer>(0, -10);
        var leaving = Moving("Enemy", 1, 0);
        var coming = Moving("Enemy", -1, 0);
        var falling = Moving("Enemy", 0, -1);
        var wall = Moving("Wall", 1, 0);
        // The right destroyer touches objects moving away from the screen and toward it, plus a
        // Wall. The bottom one touches a falling object.
        foreach (var o in new[] { leaving, coming, wall }) Engine.Contact(right, o, true);
        Engine.Contact(bottom, falling, true);
        Do("wait 2.1");
        // Unity's overloaded == reports destroyed objects as null. After 2.1 s the outgoing and
        // falling enemies are gone, while the incoming one and the wall remain.
        Assert.True(leaving == null && falling == null);
        Assert.True(coming != null && wall != null);
        Do("wait 3");
        // The wall is removed only later, by 5.1 s in total, and the incoming enemy is never
        // removed.
        Assert.True(wall == null && coming != null);

        // With isLeft set, the bar destroyer removes only the object moving left, within 0.1 s.
        var left = Edge<DestroyerBars>(-5, 0);
        left.GetComponent<DestroyerBars>().isLeft = true;
        var outward = Moving("Enemy", -1, 0);
        var inward = Moving("Enemy", 1, 0);
        Engine.Contact(left, outward, true);
        Engine.Contact(left, inward, true);
        Do("wait 0.1");
        Assert.True(outward == null && inward != null);

        // At x 9.5 and moving 60 units per second, the object carrying MDestroyer must be gone
        // within 0.1 s.
        var drifting = Moving("Enemy", 60, 0, 9.5f);
        drifting.AddComponent<MDestroyer>();
        Do("wait 0.1");
        Assert.True(drifting == null);
    }

    [Fact]
    public void LevelPiecesTakeTheirStartValues()
    {
        Launch();
        // Level is expected to find its LevelBack sprite, give it sorting order 10 and local y of
        // -12, and pick up the TextMesh child.
        var prefab = Engine.Asset(() =>
        {
            var go = new GameObject("Level");
            go.AddComponent<Level>();
            new GameObject("LevelBack", typeof(SpriteRenderer)).transform.SetParent(go.transform);
            new GameObject("Label", typeof(TextMesh)).transform.SetParent(go.transform);
            return go;
        });
        var level = Object.Instantiate(prefab).GetComponent<Level>();
        Assert.Equal("LevelBack", level.bg.name);
        Assert.Equal(10, level.bg.sortingOrder);
        Assert.Equal(-12, level.bg.transform.localPosition.y);
        Assert.NotNull(level.txt_level);

        // The object stays inactive while StartValues is added and configured, so its values are
        // in place when it is activated. The body's own gravity is set to 0 first.
        var obstacle = new GameObject("Obstacle", typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(HingeJoint2D), typeof(TurnAround));
        obstacle.SetActive(false);
        var start = obstacle.AddComponent<StartValues>();
        start.velocity = new Vector3(2, 0, 0);
        start.gravityScale = 1;
        start.gravityHeight = -50;
        obstacle.GetComponent<Rigidbody2D>().gravityScale = 0;
        obstacle.SetActive(true);
        // From a start velocity of (2, 0, 0), the body is expected to end up at x 3 and y 2.01, to
        // three places.
        Assert.Equal(3, obstacle.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Equal(2.01f, obstacle.GetComponent<Rigidbody2D>().velocity.y, 3);

        var other = new GameObject("Other", typeof(CircleCollider2D));
        // The first contact with another collider must set gravity to 0.2 and disable both the
        // hinge and TurnAround.
        Engine.Contact(obstacle, other, false);
        Assert.Equal(0.2f, obstacle.GetComponent<Rigidbody2D>().gravityScale);
        Assert.False(obstacle.GetComponent<HingeJoint2D>().enabled);
        Assert.False(obstacle.GetComponent<TurnAround>().enabled);
    }

    [Fact]
    public void Level9DropsFifteenSquares()
    {
        Launch();
        var square = Engine.Asset(() => new GameObject("Square", typeof(Rigidbody2D)));
        var go = new GameObject("Level9");
        // The square prefab is assigned while the object is inactive, so it is set before Level9
        // runs on activation. Twelve seconds later, 15 bodies named Level9 must exist.
        go.SetActive(false);
        go.AddComponent<Level9>().squarePrefab = square;
        go.SetActive(true);
        Do("wait 12");
        Assert.Equal(15, Engine.Objects().Count(o => o.name == "Level9" && o.GetComponent<Rigidbody2D>() != null));
    }

    [Fact]
    public void SkinTogglesShowOnePickerAndTheSeasonTimerShowsFullHearts()
    {
        Launch();
        // Each skin toggle shows only its own picker, and the balloon picker is shown again when
        // the season panel is tapped.
        Do("tap missions", "tap tgl_protector");
        Assert.True(Shown("pnl_Protector"));
        Assert.False(Shown("pnl_Balloon"));
        Do("tap tgl_balloon", "tap season");
        Assert.True(Shown("pnl_Balloon"));

        // With a countdown started and no waiting time, play is offered, the rewarded-ad button is
        // hidden, and the timer reads zero.
        SeasonTimer.instance.startCountDown();
        Assert.True(Obj("btn_Play").activeSelf);
        Assert.False(Obj("btn_WatchRewarded").activeSelf);
        Assert.Equal("00:00:00", Text("txt_countDown"));
    }

    // ---- languages ----
    [Fact]
    public void EveryLanguageHoldsEveryKey()
    {
        Launch();
        // English keys are the reference set. The loaded language codes must match the scene list,
        // and each table must hold the same keys with no empty values.
        var keys = LanguageHandler.all_dics["EN"].Keys.OrderBy(k => k);
        Assert.Equal(Host.GameScenes.Languages.OrderBy(c => c), LanguageHandler.all_dics.Keys.OrderBy(c => c));
        foreach (var table in LanguageHandler.all_dics.Values)
        {
            Assert.Equal(keys, table.Keys.OrderBy(k => k));
            Assert.DoesNotContain("", table.Values);
        }
    }
}
