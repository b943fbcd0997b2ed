/*
 * Coordinates the game's round lifecycle as a scene-wide singleton. It starts a normal run, reacts
 * to game over, resumes after a continue, and returns to the menu or restarts into a challenge,
 * new-year or season run. Each transition flips shared static flags (isRunning, isContinueUsed,
 * continuePower) and drives the level spawner, camera, player, touch input and UI objects grouped
 * in Components. Persistent counters such as attempts and best scores go through SaveLoadManager.
 * The usual order is StartNormalMode, then GameOver, then either Continue or one of the reset
 * methods; most transitions end by calling ResetTimers.
 */
using System;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first object's Awake and never cleared; this class's own methods also reach scene
    /// objects through it.
    /// </summary>
    public static GameManager instance;
    public Components components;
    public GameObject handAnim;
    public SpriteRenderer bg;
    public SpriteRenderer bgSeason;
    public SpriteRenderer bgSpace;
    /// <summary>
    /// Serializable so the scene references below can be assigned in the Unity inspector as one
    /// nested group.
    /// </summary>
    [Serializable]
    public class Components
    {
        public LevelSpawner levelSpawner;
        public CameraController cameraController;
        public UIManager uiManager;
        public PlayerController playerController;

        public TouchController touchController;
    }

    /// <summary>
    /// Static, so it keeps growing by the camera height at every GameOver for as long as the
    /// process runs; nothing in this class resets it.
    /// </summary>
    public static float bestHeight;

    public static bool isRunning;
    /// <summary>
    /// StartNormalMode puts speed back to this same starting value on every run.
    /// </summary>
    public static float speed = 1.8090001f;
    /// <summary>
    /// Set by Continue and WatchRewarded and cleared by ResetGame and ResetForSeason.
    /// ResetForChallenge and ResetForNewYear set it to !resetStep, so a retry from the current step
    /// counts as having used a continue.
    /// </summary>
    public static bool isContinueUsed;
    /// <summary>
    /// Incremented once per Continue and set back to zero by ResetGame and each ResetFor method.
    /// </summary>
    public static int continuePower;

    public enum Mode
    {
        Normal,
        Challenge,
        Season,
        NewYear
    }

    public Mode mode;
    public PlayerController player_1;
    /// <summary>
    /// Only the first object is kept as instance; a later duplicate is not destroyed, but instance
    /// keeps pointing at the earlier one.
    /// </summary>
    void Awake()
    {
        if (instance == null) instance = this;
    }
    void Start()
    {
        Debug.Log(string.Empty);

        // The challenge button stays hidden until at least one attempt is recorded; ResetGame and
        // ResetForChallenge turn it back on.
        if (SaveLoadManager.getAttempt() == 0)
        {
            components.uiManager.btns.challenge.gameObject.SetActive(false);
        }
        ResetTimers();

    }
    public void StartNormalMode()
    {
        Debug.Log("STARTED NORMAL MODE");
       
        // The best line appears only when a positive best height is saved, and it is placed at
        // that world height on the y axis.
        if (SaveLoadManager.getBestHeight() > 0)
        {
            instance.components.uiManager.bestLine.gameObject.SetActive(true);
            instance.components.uiManager.bestLine.transform.position = Vector3.up * SaveLoadManager.getBestHeight();
        }

        // The hint shows while the saved attempt count is 5 or less, which means the first six
        // runs (counts 0 to 5).
        if (SaveLoadManager.getAttempt() <= 5)
        {
            instance.components.uiManager.txt_protectBalloon.SetActive(true);
        }

        SaveLoadManager.increasePlayedBallsCount(PlayerPrefs.GetInt("selectedChar"));

        isRunning = true;

        components.touchController.SetActive(true);
        mode = Mode.Normal;
        ResetTimers();

        TouchController.instance.dark_bg.color = new Color(0, 0, 0, 0);
        speed = 1.8090001f;

        components.uiManager.SetActivePanels(components.uiManager.panels.pnl_gameIn, true);
        components.uiManager.SetActivePanels(components.uiManager.panels.pnl_gameOver, false);
        components.cameraController.Move();
        components.levelSpawner.StartNormalGame();


        components.uiManager.img.logo.gameObject.SetActive(false);
        components.uiManager.SetActivePanels(components.uiManager.panels.pnl_main, false);

        // Attempt counts 0 to 3 get the tutorial: the hand animation plays, the score step is 0
        // and the camera is held still until CheckTouch moves it and sets the step to 11. Later
        // runs go straight to step 11.
        if (SaveLoadManager.getAttempt() < 4)
        {
            handAnim.SetActive(true);
            ScoreHandler.step = 0;
            components.cameraController.Stop();
        }
        else
        {
            ScoreHandler.step = 11;
        }

    }
    public void GameOver()
    {
        // Season runs save their best in one of two slots, chosen by the spawner's isSpace flag.
        // The score is cut to an int and saved only if it is higher, so a score of 12.7 against a
        // saved 12 saves nothing.
        if (mode == Mode.Season)
        {
            if (components.levelSpawner.isSpace)
            {
                if ((int) ScoreHandler.score> SaveLoadManager.getSpaceBest()) SaveLoadManager.setSpaceBest((int)ScoreHandler.score);
            }
            else
            {
                if ((int)ScoreHandler.score > SaveLoadManager.getSeasonBest()) SaveLoadManager.setSeasonBest((int)ScoreHandler.score);
            }
        }

        components.touchController.SetActive(false);
        components.uiManager.GameOverAnim();
        components.playerController.onGameOver();
        AnalyticsManager.instance.sendAdjustEvent(AnalyticsManager.ADJUST_KEY_GAMEOVER);

        // Adds the camera's current height to the running bestHeight total.
        bestHeight = bestHeight + Camera.main.transform.position.y;
    }
    public void Continue()
    {
        continuePower++;
        isContinueUsed = true;
        isRunning = true;
        ResetTimers();
        // Subtracts the camera position so the line's position is taken relative to where the
        // camera is before it is reset. A line at y 50 with the camera at y 30 ends up at y 20.
        components.uiManager.bestLine.transform.position -= Camera.main.transform.position;
        components.cameraController.ResetMe();
        components.playerController.SetActive(true);

        // Levels are cleared and restarted through the normal-game generator; this method leaves
        // mode unchanged.
        components.levelSpawner.ResetLevels();


        components.touchController.SetActive(true);
        components.levelSpawner.StartNormalGame();


    }
    public void ResetGame()
    {

   
        instance.components.uiManager.txt_protectBalloon.SetActive(false);

        instance.components.uiManager.btns.season.gameObject.SetActive(true);
        continuePower = 0;
        // Every return to the menu through this path asks AdManager to show an interstitial.
        AdManager.showInterstitial();

        //for BestHeight
        SaveLoadManager.checkBestScore();
        // The attempt count raised here is what the tutorial, hint and challenge-button checks
        // read on the next run.
        SaveLoadManager.increaseAttempt();

        components.cameraController.Stop();

        isRunning = false;
        isContinueUsed = false;
        components.uiManager.panels.pnl_continue.SetActive(false);
        components.uiManager.btns.challenge.gameObject.SetActive(true);
        components.uiManager.SetActivePanels(components.uiManager.panels.pnl_main, true);
        components.uiManager.SetActivePanels(components.uiManager.panels.pnl_gameIn, false);
        // A new-year run goes back to the menu look: the game-over panel stays hidden and the sky
        // colour and logo are restored. Other modes reset the level counter text to "0 / 45" and
        // show the game-over panel.
        if (instance.mode == Mode.NewYear)
        {
            components.uiManager.panels.pnl_newYearGameIn.SetActive(false);
            Camera.main.backgroundColor = new Color(90 / 255f, 192 / 255f, 222 / 255f);
            components.uiManager.SetActivePanels(components.uiManager.panels.pnl_gameOver, false);
            components.uiManager.img.logo.gameObject.SetActive(true);
            components.uiManager.btns.newYearHome.gameObject.SetActive(true);
        }
        else
        {
            instance.components.uiManager.txts.gameInLevel.text = 0 + " / " + 45;
            components.uiManager.SetActivePanels(components.uiManager.panels.pnl_gameOver, true);

        }
        components.uiManager.btns.noThanks.gameObject.SetActive(false);
    
        components.levelSpawner.ResetLevels();
        components.playerController.SetActive(true);
        ContinueTimer.timer = -1;
        // Clears the new-year progress so the next new-year run starts from its first step.
        if (instance.mode == Mode.NewYear)
        {
            ChallengeManager.crnt_newyear_step = 0;
            ChallengeManager.cont_passed_count = 0;
            isRunning = false;

        }
        ResetTimers();
        components.cameraController.ResetMe();
        // Puts the best line back at its absolute saved height, undoing any shift applied by
        // Continue.
        components.uiManager.bestLine.transform.position = Vector3.up * SaveLoadManager.getBestHeight();
    }

    public void swithcSeason(bool isAgain = false)
    {
        // Season and space runs both use Mode.Season. Only the spawner's isSpace flag tells them
        // apart, and GameOver reads it to choose which best score to save.
        mode = Mode.Season;
        components.levelSpawner.isSpace = false;
        components.levelSpawner.loadSeasonLevels();
        components.levelSpawner.StartSeasonMode();
    }

    public void swithcSpace(bool isAgain = false)
    {
        mode = Mode.Season;
        components.levelSpawner.isSpace = true;
        components.levelSpawner.loadSeasonLevels();
        components.levelSpawner.StartSeasonMode();
    }



    /// <summary>
    /// When resetStep is true the challenge starts again from step 0 and an interstitial is shown.
    /// When it is false the run retries from the current step: cont_passed_count takes that step
    /// (failing at step 3 gives 3) and isContinueUsed becomes true.
    /// </summary>
    public void ResetForChallenge(bool resetStep = true)
    {
        instance.components.uiManager.txt_protectBalloon.SetActive(false);
        
        instance.components.uiManager.btns.season.gameObject.SetActive(true);
        Debug.Log("Reset For Challenge");
        components.cameraController.ResetMe();
        components.cameraController.Stop();


        components.levelSpawner.ResetLevels();
        ResetTimers();

        isRunning = false;
        continuePower = 0;
        if (resetStep)
        {
            ChallengeManager.crnt_challenge_step = 0;
            ChallengeManager.cont_passed_count = 0;
            AdManager.showInterstitial();
        }
        else
        {
            ChallengeManager.cont_passed_count = ChallengeManager.crnt_challenge_step;

        }
        // This check runs before increaseAttempt below, so it reads the attempt count from before
        // this run.
        if (SaveLoadManager.getAttempt() <= 5)
        {
            instance.components.uiManager.txt_protectBalloon.SetActive(true);
        }
        else
        {
            instance.components.uiManager.txt_protectBalloon.SetActive(false);
        }
        SaveLoadManager.increaseAttempt();
        ChallengeManager.challenge_life = 1;
        isContinueUsed = !resetStep;
        ChallengeManager.isStarted = false;
        components.uiManager.panels.pnl_continue.SetActive(false);
        components.uiManager.btns.challenge.gameObject.SetActive(true);

        // Called only after the flags, life and step are set, so the challenge start sees the
        // reset state.
        ChallengeManager.instance.onClick();
        components.playerController.SetActive(true);
        components.uiManager.img.challenge_progress.fillAmount = 0;
        components.uiManager.btns.challengeHome.gameObject.SetActive(true);
    }
    /// <summary>
    /// Follows the same steps as ResetForChallenge, but uses the new-year step, life and progress
    /// bar, and starts through onClickForNewYear.
    /// </summary>
    public void ResetForNewYear(bool resetStep = true)
    {
        instance.components.uiManager.txt_protectBalloon.SetActive(false);
        instance.components.uiManager.btns.season.gameObject.SetActive(true);
        Debug.Log("Reset For NewYear");
        components.cameraController.ResetMe();
        components.cameraController.Stop();


        components.levelSpawner.ResetLevels();
        ResetTimers();

        isRunning = false;
        continuePower = 0;
        if (resetStep)
        {
            ChallengeManager.crnt_newyear_step = 0;
            ChallengeManager.cont_passed_count = 0;
            AdManager.showInterstitial();
        }
        else
        {
            ChallengeManager.cont_passed_count = ChallengeManager.crnt_newyear_step;

        }
        if (SaveLoadManager.getAttempt() <= 5)
        {
            instance.components.uiManager.txt_protectBalloon.SetActive(true);
        }
        else
        {
            instance.components.uiManager.txt_protectBalloon.SetActive(false);
        }
        SaveLoadManager.increaseAttempt();
        ChallengeManager.newyear_life = 1;
        isContinueUsed = !resetStep;
        ChallengeManager.isStarted = false;
        components.uiManager.panels.pnl_continue.SetActive(false);
        components.uiManager.btns.challenge.gameObject.SetActive(true);
        components.uiManager.btns.newYearHome.gameObject.SetActive(true);
        Debug.Log("buraya kadar gelebiliyorum kardeeeş");
       ChallengeManager.instance.onClickForNewYear();
        components.playerController.SetActive(true);
        components.uiManager.img.newYear_progress.fillAmount = 0;


    }

    public void ResetForSeason(bool isContinue = false)
    {
        instance.components.uiManager.txt_protectBalloon.SetActive(false);
        continuePower = 0;
        if (!isContinue) AdManager.showInterstitial();

        // On a continue, the spawner records how many levels had been created before
        // ResetSeasonLevels(true) rebuilds them; a fresh season run skips this and shows an
        // interstitial instead.
        if (isContinue) components.levelSpawner.seasonGameOverLevelCount = components.levelSpawner.list_createdLevels.Count;
        instance.components.uiManager.txts.gameInLevel.text = 0 + " / " + 45;

        SaveLoadManager.increaseAttempt();
        components.cameraController.Stop();

        isRunning = false;
        isContinueUsed = false;
        components.uiManager.panels.pnl_continue.SetActive(false);
        components.uiManager.btns.challenge.gameObject.SetActive(true);
        components.uiManager.SetActivePanels(components.uiManager.panels.pnl_gameIn, false);
        components.uiManager.btns.noThanks.gameObject.SetActive(false);
        components.levelSpawner.ResetSeasonLevels(isContinue);
        components.playerController.SetActive(true);
        ContinueTimer.timer = -1;
        ResetTimers();
        components.cameraController.ResetMe();
        components.uiManager.bestLine.transform.position = Vector3.up * SaveLoadManager.getBestHeight();
    }

    /// <summary>
    /// Ends the tutorial pause set up by StartNormalMode on the first tap, and turns off slow mode
    /// if it is active.
    /// </summary>
    public void CheckTouch()
    {
        handAnim.SetActive(false);
        ScoreHandler.step = 11;
        components.cameraController.Move();

        if (TouchController.hasSlowMode) instance.components.touchController.speedUp(false);
    }

    public void NoThanks()
    {
        instance.components.touchController.speedUp(true);
        ContinueTimer.NoThanks(true);
    }
    public void WatchRewarded()
    {
        // If no rewarded ad is ready, nothing changes and the continue panel stays open.
        if (AdManager.isRewardedReady())
        {
            isContinueUsed = true;
            components.uiManager.panels.pnl_continue.SetActive(false);
            ContinueTimer.timer = -10;
        }
    }


    public void ResetTimers()
    {
        Time.timeScale = 1;
        // Restores the physics step together with the time scale so the fixed-update rate matches
        // normal speed after any slow motion.
        Time.fixedDeltaTime = EvnelorUtils.defaultTimescale;
    }
}
