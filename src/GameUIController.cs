/*
 * Drives the menu and in-game UI. On scene load it shows either the logo or the previous round's
 * results. It fades the menu out when play starts, toggles music, opens the continue prompt, and
 * reloads the Game scene for menu, continue and debug starts. Static flags pass state across
 * reloads: restarted chooses the results view, while GameController's fastStart, continued and
 * colour flags decide how the next round begins. Other scripts reach it through the static
 * instance, which each Awake overwrites.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameUIController : MonoBehaviour
{
    public GameObject logo;
    public GameObject begin;
    public GameObject pnl_challenge;
    public GameObject pnl_AndroidRateMe;

    /// <summary>
    /// Counts taps on the debug trigger; the tenth tap opens the debug panel and restarts the count
    /// from 0.
    /// </summary>
    private int debugCounter = 0;

    /// <summary>
    /// Static so it survives the scene reload. openMenu sets it, Awake reads it to show the results
    /// view, and disableUI clears it.
    /// </summary>
    public static bool restarted;

    public Image img_tut;
    public Image pnl_nextLevel;
    public Button btn_tut;
    public GameObject gav4prefab;
    public SpriteRenderer sr_bg;

    public GameObject btn_challenges;
    public GameObject infoButton;
    public GameObject musicButton;
    public GameObject leaderboardButton;
    public GameObject startButton;
    public GameObject logoUI;
    public GameObject contiune;
    public GameObject restart;
    public GameObject bigScore;
    public GameObject debug;
    public GameObject btn_mission;
    public GameObject btn_info;
    public GameObject btn_rateUs;

    public InputField inp_bgR;
    public InputField inp_enR;
    public InputField inp_waR;

    private Coroutine fading;
    public static GameUIController instance = null;

    void Awake()
    {
        // The analytics object is created if missing, because Awake logs the screen through its
        // static instance at the end.
        if (GoogleAnalyticsScript.instance == null)
        {
            GameObject obj = Instantiate(gav4prefab);
            obj.name = "GoogleAnalytics";
        }
        
        // vSync is turned off so the 100 fps target can apply.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 100;

        instance = this;

        // When music is off, the music button starts dimmed to 20% alpha.
        if (!PlayerPrefsManager.getMusic())
            EvnelorUtils.changeAlpha(musicButton.GetComponent<Image>(), 0.2f);

        if (restarted)
        {
            restart.SetActive(true);
            logoUI.SetActive(false);
            // The results view shows the level reached out of 40, the attempt number, the best
            // score and the last score with no decimals.
            restart.transform.Find("Level/LVL").GetComponent<Text>().text = Spawner.levelCount + " /40";
            restart.transform.Find("Score/Score").GetComponent<Text>().text = "#" + PlayerPrefsManager.getAttempt().ToString();
            restart.transform.Find("Trophy/Best").GetComponent<Text>().text = PlayerPrefsManager.getBest().ToString();
            bigScore.GetComponent<Text>().text = ScoreController.score.ToString("F0");
        }
        else
        {
            restart.SetActive(false);
            logoUI.SetActive(true);
        }

        GoogleAnalyticsScript.instance.LogScreen("Game");
    }

    void Update()
    {

    }

    public void disableUI()
    {
        Debug.Log("DEBUGGGG DISABLEEE UIII*********");
        Movements.instance.startFadeOut(logo, GameController.fadeTime, 0.0f);
        Movements.instance.startFadeOut(logoUI, GameController.fadeTime, 0.0f);
        Movements.instance.startFadeOut(startButton, GameController.fadeTime, 0.0f);

        // Buttons stop taking input at once, before their fade finishes.
        btn_info.GetComponent<Button>().interactable = false;
        btn_mission.GetComponent<Button>().interactable = false;
        btn_rateUs.GetComponent<Button>().interactable = false;
        leaderboardButton.GetComponent<Button>().interactable = false;

        Movements.instance.startFadeOut(btn_info, GameController.fadeTime, 0.0f);
        Movements.instance.startFadeOut(btn_mission, GameController.fadeTime, 0.0f);
        Movements.instance.startFadeOut(btn_rateUs, GameController.fadeTime, 0.0f);
        Movements.instance.startFadeOut(leaderboardButton, GameController.fadeTime, 0.0f);

        // Find returns null when the button is missing or inactive, and the resulting exception is
        // swallowed.
        try
        {
            GameObject.Find("Button_CHAL").SetActive(false);
        } catch (System.Exception e) { }

        Movements.instance.startFadeOut(restart.transform.Find("Level/Line").gameObject, GameController.fadeTime, 0.0f);
        Movements.instance.startFadeOut(restart.transform.Find("Level/LVL").gameObject, GameController.fadeTime, 0.0f);
        Movements.instance.startFadeOut(restart.transform.Find("Level/Level").gameObject, GameController.fadeTime, 0.0f);
        Movements.instance.startFadeOut(restart.transform.Find("Score/Line").gameObject, GameController.fadeTime, 0.0f);
        Movements.instance.startFadeOut(restart.transform.Find("Score/Score").gameObject, GameController.fadeTime, 0.0f);
        Movements.instance.startFadeOut(restart.transform.Find("Score/Attempt").gameObject, GameController.fadeTime, 0.0f);
        Movements.instance.startFadeOut(restart.transform.Find("Trophy").gameObject, GameController.fadeTime, 0.0f);
        restart.transform.Find("Trophy").gameObject.GetComponent<Button>().interactable = false;
        Movements.instance.startFadeOut(restart.transform.Find("Trophy/Best").gameObject, GameController.fadeTime, 0.0f);
        Movements.instance.startFadeOut(restart.transform.Find("GameOver").gameObject, GameController.fadeTime, 0.0f);
        try
        {
            Movements.instance.startFadeOut(bigScore, GameController.fadeTime, 0.0f);
        }
        catch (System.Exception e) { }
        // Score and level read-outs fade in once the menu fade has finished.
        Movements.instance.executeWithDelay(ScoreController.instance.enableScore, GameController.fadeTime);

        startButton.GetComponent<Button>().enabled = false;

        // Once cleared, a later reload shows the logo view unless openMenu sets the flag again.
        restarted = false;
    }

    public void hideUI()
    {
        // Deactivates menu elements at once instead of fading them, for fast starts.
        logo.SetActive(false);
        leaderboardButton.SetActive(false);
        btn_rateUs.SetActive(false);
        btn_mission.gameObject.SetActive(false);
        logoUI.SetActive(false);
        startButton.SetActive(false);
        startButton.GetComponent<Button>().enabled = false;
    }

    public void toggleMusic()
    {
        // Music is ON, should be turned OFF
        if (PlayerPrefsManager.getMusic())
        {
            // Any running button fade is stopped first so two fades do not fight over alpha.
            // Turning music off fades the button to 0.2, and turning it on fades it back to 1.
            if (fading != null)
                StopCoroutine(fading);

            fading = Movements.instance.startFadeOut(musicButton, GameController.fadeTime, 0.2f);
            SoundManager.instance.startFadeOut();
            PlayerPrefsManager.setMusic(false);
        }
        else
        {
            if (fading != null)
                StopCoroutine(fading);

            fading = Movements.instance.startFadeIn(musicButton, GameController.fadeTime, 1.0f);
            SoundManager.instance.startFadeIn();
            PlayerPrefsManager.setMusic(true);
        }

    }

    public void openContiune()
    {
        contiune.SetActive(true);
        Time.fixedDeltaTime = EvnelorUtils.defaultTimescale;
        // A near-zero time scale freezes play behind the continue prompt; the spawner and
        // background are also told to stop and the run flag is cleared.
        Time.timeScale = 0.001f;
        Spawner.instance.stop();
        BackgroundController.instance.stop();
        GameController.running = false;
    }

    public void noThanksClicked()
    {
        GoogleAnalyticsScript.instance.LogEvent("Game", "No Thanks", string.Empty, 0);
    }

    public void openMenu()
    {
        // Reloads the Game scene into the results view rather than a fast start.
        restarted = true;
        GameController.fastStart = false;
        EvnelorUtils.openScene("Game");
    }

    public void openMenuWithInterstitial()
    {
        AdManager.instance.showInterstitial();
        openMenu();
    }
    public void rewardedClicked()
    {
        GoogleAnalyticsScript.instance.LogEvent("Game", "Yes", string.Empty, 0);
        // The video shows only when one is available, and the current time is recorded as the last
        // interstitial time.
        if (IronSource.Agent.isRewardedVideoAvailable())
        {
            IronSource.Agent.showRewardedVideo("DefaultRewardedVideo");
            AdManager.lastInterstitialTime = Time.realtimeSinceStartup;
        }
    }

    public void contiuneGame()
    {
        // Reloads the scene as a continue. Play starts at once, startScore keeps the score and
        // level, and rewarded is cleared.
        GameController.fastStart = true;
        GameController.continued = true;
        GameController.rewarded = false;
        Debug.Log("************** Contiuned *************");
        EvnelorUtils.openScene("Game");
    }

    public void openTutorial()
    {
        // Debug start: int.Parse throws on non-numeric level text. The three hex fields set custom
        // background, enemy and wall colours before a normal, non-challenge reload.
        GameController.level = int.Parse(debug.transform.Find("InputField").GetComponent<InputField>().text);

        Color bg = EvnelorUtils.HexToColor(inp_bgR.text);
        Color en = EvnelorUtils.HexToColor(inp_enR.text);
        Color wa = EvnelorUtils.HexToColor(inp_waR.text);
        GameController.setBGColor(bg);
        GameController.setEnemyColor(en);
        GameController.setWallColor(wa);
        GameController.isChallenge = false;
        GameController.rewarded = false;
        EvnelorUtils.openScene("Game");
    }

    public void showTutImg(bool b)
    {
        img_tut.gameObject.SetActive(b);
    }

    public void onDebugClicked()
    {
        debugCounter++;
        if(debugCounter == 10)
        {
            debugCounter = 0;
            debug.SetActive(true);
        }
    }

    public void showLeaderboard()
    {
        GPGSManager.ShowLeaderboard();
    }

    public void rateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public static void showAndroidRateMe()
    {
        instance.pnl_AndroidRateMe.SetActive(true);
    }

    public void CloseAndroidRateMe()
    {
        // Closing the rate prompt resumes play only in challenge mode.
        if(GameController.isChallenge)
        {
            GameController.running = true;
            ScoreController.instance.running = true;
        }

        instance.pnl_AndroidRateMe.SetActive(false);
    }
}
