/*
 * Drives the game's menus and in-game HUD: on Start it sizes the canvas for the screen aspect,
 * fills score and season labels from SaveLoadManager, and fades panels in and out with DOTween.
 * Each frame it turns camera height into progress-bar fill for the challenge, new-year and season
 * modes. On death, GameOverAnim slows time and plays a flash, then GameOverRoutine asks
 * canContinue whether to offer a continue or hands control to GameManager's reset for the current
 * mode. Snow and the season-button glow are timed effects started by name, so the same string
 * names are what stop them.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Its width/height match is set once in Start from the screen aspect.
    /// </summary>
    public CanvasScaler canvasScaler;
    /// <summary>
    /// Serializable lets Unity show and save these nested groups of references in the inspector;
    /// the fields are wired there, not in code.
    /// </summary>
    [System.Serializable]
    public class Panels
    {
        public GameObject pnl_main;
        public GameObject pnl_newYear;
        public GameObject pnl_newYearGameIn;
        public GameObject pnl_continue;
        public GameObject pnl_gameIn;
        public GameObject pnl_gameOver;
        public GameObject pnl_nextLevel;
        public GameObject pnl_androidRateUs;
        public GameObject pnl_challengeGameIn;
        public GameObject pnl_challengeSucc;
        public GameObject pnl_challengeFail;
        public GameObject challenge_succ;
        public GameObject seasonGameIn;
        public GameObject seasonProgress;
        public GameObject pnl_SeasonSuccess;
        public GameObject deactiveSubs;
        public GameObject activeSubs;
        public GameObject subscription;
    }
    public Panels panels;

    [System.Serializable]
    public class Images
    {
        public Image logo;
        public Image flash;
        public Image continueBg;
        public Image challengeBigBaloons;
        public Image challengeResult;
        public Image challenge_progress;
        public Image newYear_progress;
        public Image seasonImage;
        public Image seasonGlow;
        public Image seasonProgress;
        public Image seasonNew;
        public Image seasonSuccessBG;
        public Image seasonLock;
        public Image spcaeLock;
    }
    public Images img;

    [System.Serializable]
    public class Txts
    {
        public Text best;
        public Text gameOverScore;
        public Text gameInScore;
        public Text gameInLevel;
        public Text gameOverLevel;
        public Text attempt;
        public Text challengeResult;
        public Text crntChallenceNumber;
        public Text heartCount;
        public Text reqHeartForCont;
        public Text contheartCount;
        public Text colorfull_start;
        public Text colorfull_end;
        public Text white_start;
        public Text white_end;
        public Text colorfull_NYstart;
        public Text colorfull_NYend;
        public Text white_NYstart;
        public Text white_NYend;
        public Text white_endseason_global;
        public Text season_success;
        public Text seasonLevel_start;
        public Text seasonLevel_end;
        public Text seasonSuccessText;
        public Text adsRemainingforBalloon;
        public Text adsRemainingForProtector;
        public Text seasonBest;
        public Text seasonAttempt;
        public Text spaceBest;
        public Text spaceAttempt;
        public Text scoreSeason;
        public TextMesh bestLineScore;
    }
    public Txts txts;

    [System.Serializable]
    public class Btns
    {
        public Button challenge;
        public Button btn_newYear;
        public Button newYearHome;
        public Button nextChallenge;
        public Button homeChallenge;
        public Button continueBtn;
        public Button contineuHeartbtn;
        public Button btn_getHeart;
        public Button challengeHome;
        public Button noThanks;
        public Button play;
        public Button season;
        public Button seasonHome;
        public Button summer;
        public Button space;
        public Button buySubscriptionForProtector;
        public Button buySubscriptionForBalloon;
        public Button watchAdsForProtector;
        public Button watchAdsForBalloon;
        public Button buySubscriptionOnMenu;
        public Button selectProtector;
        public Button selectBalloon;
    }
    public Btns btns;

    [System.Serializable]
    public class Sprites
    {
        public Sprite seasonNew;
        public Sprite seasonOld;
        public Sprite bgNormal;
        public Sprite bgSeason;
    }
    public Sprites sprites;

    /// <summary>
    /// Shown and moved to the saved best height only when that height is above zero.
    /// </summary>
    public GameObject bestLine;
    /// <summary>
    /// Shown only while the new-year event runs; its emission rate is changed by ActivateSnow and
    /// FadeOutSnow.
    /// </summary>
    public ParticleSystem snow;
    /// <summary>
    /// Shown on the continue panel only for heart types A and B.
    /// </summary>
    public GameObject heart_myCount;
    public GameObject txt_protectBalloon;
    /// <summary>
    /// Treated as a 0/1 switch for slow mode by OnSliderChange and OnSliderClick.
    /// </summary>
    public Slider slowToggle;
    /// <summary>
    /// Get-heart button images swapped by AdAvailabilityChanged.
    /// </summary>
    public Sprite sp_adAvaliable, sp_adUnavaliable;
    /// <summary>
    /// Text parsed by setAndPlay as a level index to force.
    /// </summary>
    public InputField input;

    // Update is called once per frame
    void Update()
    {
        // Challenge bar: the fill is the camera height over 107.0731 plus the share of steps
        // already passed, written only while the guard keeps the total at or under 1 and the
        // height term above 0.
        if (GameManager.isRunning && GameManager.instance.mode == GameManager.Mode.Challenge)
        {
            // 107.0731 is about three times 35.691032, so with a three-step challenge the guard
            // and the fill use the same height term. Example: total 3, passed 1, camera y
            // 35.691032 gives 0.333 + 0.333 = 0.667, which passes the guard and becomes the fill.
            if (Camera.main.transform.position.y / (35.691032f * ChallengeManager.crnt_challenge_total_step) + ChallengeManager.cont_passed_count * 1f / ChallengeManager.crnt_challenge_total_step <= 1f)
            {
                if (Camera.main.transform.position.y / 107.0731f > 0f)
                {
                    // Multiplying by 1f makes the passed/total ratio a float division, so 1 of 3
                    // adds 0.333 instead of 0.
                    GameManager.instance.components.uiManager.img.challenge_progress.fillAmount = 
                        Camera.main.transform.position.y / 107.0731f + ChallengeManager.cont_passed_count * 1f / ChallengeManager.crnt_challenge_total_step;
                }
            }
        }
        if (GameManager.isRunning && GameManager.instance.mode == GameManager.Mode.NewYear)
        {
            // Same guard as the challenge bar, using the new-year step total.
            if (Camera.main.transform.position.y / (35.691032f * ChallengeManager.crnt_newyear_total_step) + ChallengeManager.cont_passed_count * 1f / ChallengeManager.crnt_newyear_total_step <= 1f)
            {
                if (Camera.main.transform.position.y / 107.0731f > 0f)
                {
                    // The sum is scaled by 3/5, so a full sum of 1 fills the bar only to 0.6.
                    GameManager.instance.components.uiManager.img.newYear_progress.fillAmount = 
                        (Camera.main.transform.position.y / 107.0731f + ChallengeManager.cont_passed_count * 1f / ChallengeManager.crnt_newyear_total_step) * 3f / 5f;
                }
            }
        }
        if(GameManager.instance.mode == GameManager.Mode.Season && GameManager.isRunning)
        {
            // The season guard uses the height term alone, so the bar stops updating once camera y
            // passes 107.0731.
            if (Camera.main.transform.position.y / 107.0731f <= 1f)
            {
                if (Camera.main.transform.position.y / 107.0731f > 0f)
                {
                    // After a continue, a base of (seasonGameOverLevelCount - 1) / 3 is added; for
                    // example, a count of 2 adds 0.333 to the height term.
                    GameManager.instance.components.uiManager.img.seasonProgress.fillAmount = !GameManager.isContinueUsed ? 
                        Camera.main.transform.position.y / 107.0731f :
                        Camera.main.transform.position.y / 107.0731f + (GameManager.instance.components.levelSpawner.seasonGameOverLevelCount - 1f) / 3f;
                }
            }
        }
    }
    void Start()
    {
        // Casting to float first keeps width/height from being an integer division.
        float aspect = (float)Screen.width / Screen.height;
        float match = 0.5f;
        
        // Narrow screens match width, middle ratios blend, and wider ones match height: 1080x1920
        // gives 0.5625 and match 0.4, while 720x1600 gives 0.45 and match 0.
        if (aspect < 0.56f)
        {
            
            match = 0;
        }
        else if (aspect >= 0.56f && aspect < 0.65f)
        {
            
            match = 0.4f;
        }
        else
        {
            
            match = 1;
        }
        canvasScaler.matchWidthOrHeight = match;

        txts.best.text = SaveLoadManager.getBest().ToString();
        // Starts the repeating season-button glow, which stopSeasonGlow cancels.
        GameManager.instance.components.uiManager.startSeasonBtnGlow();
        
        // A best line is drawn only when a positive best height has been saved; it sits at that
        // world height and shows the best score.
        if(SaveLoadManager.getBestHeight() > 0)
        {
            bestLine.gameObject.SetActive(true);
            bestLine.transform.position = Vector3.up * SaveLoadManager.getBestHeight();
            txts.bestLineScore.text = SaveLoadManager.getBest().ToString();
        }
        if(GPGSManager.hasCon())
        {
            // A failed host lookup is logged with its stack trace, and Start carries on.
            try
            {
                var ipadress = Dns.GetHostEntry("answers.unity3d.com").AddressList.FirstOrDefault(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
            }
            catch (Exception e)
            {
                Debug.Log("IP ERROR AT UIMANAGER LINE 51 : "+e.StackTrace);
            }
        }
        // A negative day count means the event date has passed, so the new-year button is hidden;
        // otherwise snow, the festive background and the button are turned on.
        if (newYearEventCheck() < 0)
        {
            btns.btn_newYear.gameObject.SetActive(false);
        }
        else
        {
            snow.gameObject.SetActive(true);
            Vector3 pos = snow.transform.position;
            // Places the emitter 3 units above orthographicSize, the half-height of the
            // orthographic view, so snow begins above the top edge when the camera is centred at y
            // 0.
            pos.y = Camera.main.orthographicSize + 3f;
            snow.transform.position = pos;
            GameManager.instance.bg.sprite = Resources.Load<Sprite>("NewYearbg/christmas_bg");
            btns.btn_newYear.gameObject.SetActive(true);
        }
        // Season and space labels and the subscription panels are filled last, after the event
        // setup.
        writeSeasonNumbers();

    }
    
    /// <summary>
    /// Returns whole days from now until the fixed target date. TimeSpan.Days truncates toward
    /// zero, so the result is 0 from less than a day before the target until less than a day after
    /// it, and turns negative only after that; callers treat 0 and above as the event running.
    /// </summary>
    public float newYearEventCheck()
    {
        string targetDateStr = "01/10/2019 23:59:59";
        float remainingDay = (DateTime.Parse(targetDateStr) - System.DateTime.Now).Days;
        return remainingDay;
    }
    /// <summary>
    /// Lowers the emission rate in steps to 30, 20, 10 and 0 per second, half a scaled second
    /// apart, then waits 7 more scaled seconds so already emitted particles can finish before the
    /// object is disabled. The waits use scaled time, so under a slowed Time.timeScale they take
    /// longer in real time.
    /// </summary>
    public IEnumerator FadeOutSnow()
    {
        var emission = snow.emission;
        emission.rateOverTime = new ParticleSystem.MinMaxCurve(30f);
        yield return new WaitForSeconds(.5f);
        emission.rateOverTime = new ParticleSystem.MinMaxCurve(20f);
        yield return new WaitForSeconds(.5f);
        emission.rateOverTime = new ParticleSystem.MinMaxCurve(10f);
        yield return new WaitForSeconds(.5f);
        emission.rateOverTime = new ParticleSystem.MinMaxCurve(0f);
        yield return new WaitForSeconds(7f);
        snow.gameObject.SetActive(false);
    }
    public void ActivateSnow()
    {
        snow.gameObject.SetActive(true);
        // Stopping by name only affects coroutines started with the string overload, which is how
        // SetActivePanels starts FadeOutSnow; a fade-out left running would later disable the snow
        // again.
        StopCoroutine("FadeOutSnow");
        var emission = snow.emission;
        emission.rateOverTime = new ParticleSystem.MinMaxCurve(40f);
    }
    public void writeSeasonNumbers()
    {
         // Exactly one of the two subscription panels is shown, chosen by hasSubscription.
         panels.deactiveSubs.SetActive(!SaveLoadManager.hasSubscription());
        panels.activeSubs.SetActive(SaveLoadManager.hasSubscription());
        txts.seasonBest.text = SaveLoadManager.getSeasonBest().ToString();
        // Attempt counts are prefixed with # while best scores are shown bare.
        txts.seasonAttempt.text = "#" + SaveLoadManager.getSeasonAttempt().ToString();
        txts.spaceBest.text = SaveLoadManager.getSpaceBest().ToString();
        txts.spaceAttempt.text = "#" + SaveLoadManager.getSpaceAttempt().ToString();
    }
    /// <summary>
    /// Returns only the country code; it stays empty when that field is missing, and network
    /// errors are not caught here.
    /// </summary>
    public static string CityStateCountByIp(string IP)
    {
        string url = "http://freegeoip.net/json/" + IP;
        WebRequest request = WebRequest.Create(url);
        string city = string.Empty;
        string countryCode = string.Empty;
        using (WebResponse response = request.GetResponse())
        {
            using (Stream stream = response.GetResponseStream())
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    string json = reader.ReadToEnd();
                    JsonData data = JsonMapper.ToObject(json);
                    // Only the field reads are guarded, because a body that is not JSON makes
                    // JsonMapper.ToObject throw before this point. If country_code reads but
                    // region_name fails, the country code already read is still returned.
                    try
                    {
                        countryCode = (string)data["country_code"];
                        city = (string)data["region_name"];
                    }
                    catch (Exception)
                    {
                        Debug.Log("COUNTRY : EXCEPTION");
                    }
                    return countryCode;
                }
            }
        }
    }

    public void SetActivePanels(GameObject pnl, bool isActive, float time = 0.2f)
    {
        // The panel is enabled before its children are collected because GetComponentsInChildren
        // without includeInactive skips children of an inactive object, which would leave nothing
        // to fade in.
        if (isActive)
        {
            pnl.SetActive(true);
        }
        // Snow follows the main menu only while newYearEventCheck is 0 or more: showing the menu
        // restarts it, and hiding the menu starts the named fade-out that ActivateSnow can stop.
        if(pnl == panels.pnl_main && newYearEventCheck() >= 0)
        {
            if (isActive)
            {
                ActivateSnow();
            }
            else
            {
                StartCoroutine("FadeOutSnow");
            }
        }

        // Each fade keeps the element's RGB and tweens only alpha to 1 or 0. Hidden panels stay at
        // alpha 0 until a later activation tweens them back.
        foreach (Image img in pnl.GetComponentsInChildren<Image>())
        {
            Color color = isActive ? new Color(img.color.r, img.color.g, img.color.b, 1) : new Color(img.color.r, img.color.g, img.color.b, 0);
            // DOTween runs on scaled time here, so the duration is multiplied by Time.timeScale to
            // keep the real length near time: at timeScale 0.2, a time of 0.2 becomes 0.04 scaled
            // seconds, which pass in 0.2 real seconds.
            img.DOColor(color, time*Time.timeScale);
        }
        foreach (Text txt in pnl.GetComponentsInChildren<Text>())
        {
            Color color = isActive ? new Color(txt.color.r, txt.color.g, txt.color.b, 1) : new Color(txt.color.r, txt.color.g, txt.color.b, 0);
            txt.DOColor(color, time*Time.timeScale);
        }
        foreach (Button btn in pnl.GetComponentsInChildren<Button>())
        {
            // Buttons stop taking input as soon as a hide starts, not when the fade ends.
            btn.interactable = isActive;
            Color color = isActive ? new Color(btn.image.color.r, btn.image.color.g, btn.image.color.b, 1) : new Color(btn.image.color.r, btn.image.color.g, btn.image.color.b, 0);
            btn.image.DOColor(color, time*Time.timeScale);
        }
        // On hide, the panel is disabled within this same call, right after its alpha tweens are
        // started.
        if (!isActive)
        {
            pnl.SetActive(false);
        }
        
    }
    public void GameOverAnim()
    {
        // Slows time to a fifth and scales fixedDeltaTime by the same factor, so physics steps per
        // real second stay unchanged during the slow-motion death.
        Time.timeScale = .2f;
        Time.fixedDeltaTime *= .2f;
        img.flash.enabled = true;
        // The flash duration is scaled the same way as in SetActivePanels: 1.5 × 0.2 = 0.3 scaled
        // seconds, about 1.5 real seconds.
        img.flash.DOColor(new Color(1, 1, 1, 0), 1.5f * Time.timeScale).OnComplete(() =>
         {
             img.flash.enabled = false;
             img.flash.color = Color.white;
             // Once the flash has faded, the image is hidden and reset to opaque white for the
             // next call, and only then does the continue-or-reset routine start.
             StartCoroutine(GameOverRoutine());

         });
    }
    IEnumerator GameOverRoutine()
    {
        // Time.timeScale is still 0.2 here, so this wait lasts about 0.6 real seconds.
        yield return new WaitForSeconds(0.12f);
        if (canContinue())
        {
            // Heart types A and B continue by spending hearts, so the heart button and count are
            // shown; any other type gets the plain continue button.
            if (SaveLoadManager.getHeartType() == "A" || SaveLoadManager.getHeartType() == "B")
            {
                heart_myCount.SetActive(true);

                btns.contineuHeartbtn.gameObject.SetActive(true);
                btns.continueBtn.gameObject.SetActive(false);
                txts.contheartCount.text = SaveLoadManager.getHeart().ToString();
            }
            else
            {
                heart_myCount.SetActive(false);
                btns.contineuHeartbtn.gameObject.SetActive(false);
                btns.continueBtn.gameObject.SetActive(true);
            }
            
            panels.pnl_continue.gameObject.SetActive(true);
            // The physics step is restored to its default while timeScale drops to 0.001, which
            // all but freezes the game behind the continue panel.
            Time.fixedDeltaTime = EvnelorUtils.defaultTimescale;
            Time.timeScale = .001f;

            // Each offer starts from a fresh value on the shared static ContinueTimer.timer.
            ContinueTimer.timer = 10;
            btns.noThanks.gameObject.SetActive(false);
            // Realtime is needed here: at timeScale 0.001, a scaled 0.75-second wait would take
            // 750 real seconds, so No Thanks would effectively never reappear.
            yield return new WaitForSecondsRealtime(.75f);
            btns.noThanks.gameObject.SetActive(true);
        }
        else if(GameManager.instance.mode == GameManager.Mode.Normal)
        {
            // With no continue on offer, Normal mode resets fully; the next branches do the same
            // through the Challenge and NewYear resets.
            GameManager.instance.ResetGame();
        }
        else if (GameManager.instance.mode == GameManager.Mode.Challenge)
        {
            GameManager.instance.ResetForChallenge(true);
        }
        else if (GameManager.instance.mode == GameManager.Mode.NewYear)
        {
            GameManager.instance.ResetForNewYear(true);
        }
        else
        {
            // Season and any other mode not named above fall through to ResetForSeason(false),
            // while Challenge and NewYear pass true.
            GameManager.instance.ResetForSeason(false);
        }
    }
    /// <summary>
    /// Besides deciding, for heart types A and B it writes the required heart count and the heart
    /// button's interactable state, which GameOverRoutine relies on before showing the continue
    /// panel.
    /// </summary>
    bool canContinue()
    {
        // Challenge and Season allow one continue per run, gated only by whether a rewarded ad is
        // ready; heart type is ignored for them while the continue is unused.
        if (GameManager.instance.mode == GameManager.Mode.Challenge && !GameManager.isContinueUsed)
        {
            if (AdManager.isRewardedReady())
            {
                return true;
            }
            return false;
        }
        if(GameManager.instance.mode == GameManager.Mode.Season && !GameManager.isContinueUsed)
        {
            if (AdManager.isRewardedReady())
            {
                return true;
            }
            return false;
        }
        // A used continue ends Challenge and NewYear here, while a used continue in Season falls
        // through to the heart rules below.
        if (GameManager.instance.mode == GameManager.Mode.Challenge && GameManager.isContinueUsed)
        {
            return false;
        }
        if (GameManager.instance.mode == GameManager.Mode.NewYear && GameManager.isContinueUsed)
        {
            return false;
        }
        // Type B doubles the price of each continue: required hearts are 2^continuePower, so power
        // 3 costs 8, and the heart button is enabled only when the saved heart count covers it.
        if (SaveLoadManager.getHeartType() == "B")
        {
            int crntReqHeart = (int)Mathf.Pow(2, GameManager.continuePower);
            txts.reqHeartForCont.text = crntReqHeart.ToString();
            btns.contineuHeartbtn.interactable = crntReqHeart <= SaveLoadManager.getHeart();

            //2. ----------- Standart B ------------------
            if (SaveLoadManager.getAttempt() < 2 || GameManager.instance.components.levelSpawner.list_createdLevels.Count < AdManager.rewardedRevealStep ||
                GameManager.instance.mode == GameManager.Mode.Challenge)
            {
                return false;
            }
            // Type B returns true without checking ad readiness or isContinueUsed; it needs at
            // least 2 attempts and at least rewardedRevealStep created levels.
            return true;
        }
        else if (SaveLoadManager.getHeartType() == "A")
        {
            // Type A always costs one heart, then falls through to the same checks as every other
            // non-B type.
            txts.reqHeartForCont.text = 1.ToString();
            btns.contineuHeartbtn.interactable = 1 <= SaveLoadManager.getHeart();
        }
            //3. ----------- Standard A & C ---------------
            if (GameManager.isContinueUsed || SaveLoadManager.getAttempt() < 2 || GameManager.instance.components.levelSpawner.list_createdLevels.Count < AdManager.rewardedRevealStep + 1 ||
            GameManager.instance.mode == GameManager.Mode.Challenge || GameManager.instance.mode == GameManager.Mode.NewYear)
        {
            // Types A and C need the continue unused, at least 2 attempts and one more created
            // level than type B, and they never continue in Challenge or NewYear.
            return false;
        }
        // After passing the rules above, a continue is offered only if a rewarded ad is ready now.
        if (!AdManager.isRewardedReady())
        {
            return false;
        }
        return true;
    }
    public void OpenChallengePanel(bool isActive)
    {
        // The in-game challenge panel and the logo switch instantly and in opposite states, while
        // the game-over panel always fades out and the main menu fades the opposite way.
        panels.pnl_challengeGameIn.SetActive(isActive);
        img.logo.gameObject.SetActive(!isActive);
        SetActivePanels(panels.pnl_gameOver, false, 0.2f);
        SetActivePanels(panels.pnl_main, !isActive, 0.2f);
    }
    public void OpenNewYearPanel(bool isActive)
    {
        // Same sequence as OpenChallengePanel, for the new-year in-game panel.
        panels.pnl_newYearGameIn.SetActive(isActive);
        img.logo.gameObject.SetActive(!isActive);
        SetActivePanels(panels.pnl_gameOver, false, 0.2f);
        SetActivePanels(panels.pnl_main, !isActive, 0.2f);
    }
    public void setAndPlay()
    {
        // An unparsed input forces nothing; -1 and any index below the level count are accepted.
        int value = -2;
        // TryParse writes 0 when it fails, so -2 is restored; otherwise text that does not parse
        // would force level 0.
        if (!int.TryParse(input.text, out value)) value = -2;
        // With levelNumber 20, input 5 forces level 5, -1 is stored as is, and 20 or -2 leave
        // forceLevel at its previous value. Normal mode starts either way.
        if(value >= -1 && value < GameManager.instance.components.levelSpawner.levelNumber)
        {
            LevelSpawner.forceLevel = value;
        }
        GameManager.instance.StartNormalMode();
    }
    public void AdAvailabilityChanged(bool isAvailable)
    {
        // The get-heart button shows the matching sprite and accepts taps only while an ad is
        // available.
        btns.btn_getHeart.image.sprite = isAvailable ? sp_adAvaliable : sp_adUnavaliable;
        btns.btn_getHeart.interactable = isAvailable;
    }
    public void startSeasonBtnGlow()
    {
        // The first glow comes after 1 second, then one every 2 seconds; calling this again adds a
        // second repeat, and stopSeasonGlow must use the same method name to cancel.
        InvokeRepeating("glowSeasonImgRoutine", 1, 2);
    }
    public void stopSeasonGlow()
    {
        CancelInvoke("glowSeasonImgRoutine");
    }
    void glowSeasonImgRoutine()
    {
        // Three chained 0.6-second tweens: up to alpha 0.6, a second tween to the same colour that
        // holds it, then down to 0. The 1.8 seconds fit inside the 2-second repeat.
        img.seasonGlow.DOColor(new Color(1, 1, 1, .6f), 0.6f)
            .OnComplete(() =>
        {
            img.seasonGlow.DOColor(new Color(1, 1, 1, .6f), 0.6f)
                .OnComplete(() =>
                {
                    img.seasonGlow.DOColor(new Color(1, 1, 1, 0), 0.6f);
                });
        });
    }
    public void OnSliderChange()
    {
        // Casting truncates the slider value, so anything under 1 saves as 0.
        SaveLoadManager.setSlowMode((int)slowToggle.value);
    }
    public void OnSliderClick()
    {
        // Clicking flips the slider to the opposite end, splitting at 0.5, and then saves the new
        // state explicitly.
        if (slowToggle.value < .5f)
        {
            slowToggle.value = 1;
        }
        else
        {
            slowToggle.value = 0;
        }

        OnSliderChange();
    }
    public void openURL(string s)
    {
        Application.OpenURL(s);
    }
    public void rateUs()
    {
        // Opens the store listing for this app's own identifier.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
}
