using System;
using UnityEngine;

/// <summary>
/// Holds the state of the challenge and New Year runs and starts them. Each challenge plays its
/// three levels in order; past the last challenge listed here LevelSpawner picks random levels.
/// </summary>
public class ChallengeManager : MonoBehaviour
{
    public static ChallengeManager instance;

    public static int crnt_challenge_no;
    public static int crnt_challenge_step;
    public static int crnt_challenge_total_step;
    public static int crnt_newyear_step;
    public static int crnt_newyear_total_step;
    /// <summary>
    /// Steps already passed before a continue; the progress bars start from this share.
    /// </summary>
    public static int cont_passed_count;
    /// <summary>
    /// A run has one life; the season routine reads challenge_life too.
    /// </summary>
    public static int challenge_life = 1;
    public static int newyear_life = 1;
    /// <summary>
    /// Set by the first touch of a run; the level routines wait for it.
    /// </summary>
    public static bool isStarted;

    [Serializable]
    public class Challenge
    {
        public int[] lvls;
    }

    public Challenge[] challenges =
    {
        new Challenge { lvls = new[] { 1, 2, 3 } },
        new Challenge { lvls = new[] { 4, 5, 6 } },
        new Challenge { lvls = new[] { 7, 8, 9 } },
        new Challenge { lvls = new[] { 10, 11, 12 } },
        new Challenge { lvls = new[] { 13, 14, 15 } },
        new Challenge { lvls = new[] { 16, 17, 18 } },
        new Challenge { lvls = new[] { 19, 20, 21 } },
        new Challenge { lvls = new[] { 22, 23, 24 } },
        new Challenge { lvls = new[] { 25, 26, 27 } },
        new Challenge { lvls = new[] { 28, 29, 30 } },
        new Challenge { lvls = new[] { 31, 32, 33 } },
        new Challenge { lvls = new[] { 34, 35, 36 } },
        new Challenge { lvls = new[] { 37, 38, 39 } },
        new Challenge { lvls = new[] { 40, 41, 42 } },
        new Challenge { lvls = new[] { 43, 44, 45 } },
    };

    /// <summary>
    /// Its particle systems play when a run succeeds.
    /// </summary>
    public GameObject confetti;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        ResetButtons();
    }

    /// <summary>
    /// Plays the player's current challenge from the bottom. The step is kept, so a continue
    /// (GameManager.ResetForChallenge(false)) resumes where the run ended.
    /// </summary>
    public void onClick()
    {
        GameManager.instance.mode = GameManager.Mode.Challenge;
        prepareRun();
        GameManager.instance.components.uiManager.panels.pnl_challengeSucc.SetActive(false);

        crnt_challenge_no = SaveLoadManager.getCurrentChallenge();
        crnt_challenge_total_step = 3;
        challenge_life = 1;

        GameManager.instance.components.uiManager.OpenChallengePanel(true);
        GameManager.instance.components.levelSpawner.StartChallengeMode();
    }

    /// <summary>
    /// The New Year run: five steps of holiday levels.
    /// </summary>
    public void onClickForNewYear()
    {
        GameManager.instance.mode = GameManager.Mode.NewYear;
        prepareRun();

        crnt_newyear_total_step = 5;
        newyear_life = 1;

        GameManager.instance.components.uiManager.OpenNewYearPanel(true);
        GameManager.instance.components.levelSpawner.StartNewYearMode();
    }

    void prepareRun()
    {
        GameManager.instance.components.levelSpawner.ResetLevels();
        GameManager.instance.components.cameraController.ResetMe();
        GameManager.instance.components.cameraController.Stop();
        GameManager.instance.components.playerController.SetActive(true);
    }

    /// <summary>
    /// Called by the level routines at the end of a run. A challenge stores its stars (which
    /// unlocks the next one) and reports the result; the next run starts from its first step.
    /// </summary>
    public void OpenPanelCompleted(bool isSucc)
    {
        var panels = GameManager.instance.components.uiManager.panels;
        GameManager.isContinueUsed = false;
        cont_passed_count = 0;
        if (GameManager.instance.mode == GameManager.Mode.NewYear)
        {
            panels.challenge_succ.SetActive(isSucc);
            crnt_newyear_step = 0;
            return;
        }

        panels.pnl_challengeSucc.SetActive(isSucc);
        panels.pnl_challengeFail.SetActive(!isSucc);
        if (isSucc)
        {
            SaveLoadManager.setChallengeStar(crnt_challenge_no, challenge_life);
        }
        AnalyticsManager.instance.SendChallengeEvent(crnt_challenge_no, isSucc);

        crnt_challenge_step = 0;
    }

    /// <summary>
    /// Shows the number of the challenge the player is on, counted from 1.
    /// </summary>
    public void ResetButtons()
    {
        GameManager.instance.components.uiManager.txts.crntChallenceNumber.text =
            (SaveLoadManager.getCurrentChallenge() + 1).ToString();
    }

    public static void loseLife()
    {
        challenge_life--;
    }

    public static void loseLifeNewYear()
    {
        newyear_life--;
    }
}
