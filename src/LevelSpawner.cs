/*
 * Spawns level prefabs as children of this object, stacking each one above the previous, and waits
 * for the main camera to climb past each level before spawning the next. Normal, New Year,
 * challenge and season modes each run their own coroutine, and each coroutine stops when
 * GameManager.isRunning turns false (and, except in normal mode, when forceEscape is set). The
 * list_createdNumbers stack is seeded with excludeLevels and shared by level picking, level labels
 * and loop limits, so its count minus excludeLevels.Length is the number of levels played. Start
 * must run before anything else, and loadSeasonLevels must run before season mode; the two reset
 * methods destroy spawned levels and reseed the stacks unless a continue is in progress.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class LevelSpawner : MonoBehaviour
{
    /// <summary>
    /// Opening-level prefabs picked by createFirstLevel: the long one is used only outside season
    /// and challenge mode, without a continue, and while there have been fewer than 10 attempts.
    /// </summary>
    public GameObject go_first_short;
    public GameObject go_first_long;
    public GameObject go_first_shortSpace;
    /// <summary>
    /// Anchor the first level of normal, challenge and New Year mode is stacked on top of, via
    /// setPositionOfLevel with isFirst set.
    /// </summary>
    public GameObject bg;
    /// <summary>
    /// Anchor for the first level in season mode, used the same way as bg.
    /// </summary>
    public GameObject bgSeason;
    public InputField input;
    public InputField inp_color;
    /// <summary>
    /// Reset to 0 by StartSeasonMode unless a continue is in use.
    /// </summary>
    public int seasonGameOverLevelCount;
    /// <summary>
    /// Holds every instantiated level so the reset methods can destroy them; its Count also tells
    /// setPositionOfLevel which level is being placed (2 means the first level after the opening
    /// one).
    /// </summary>
    [HideInInspector] public List<GameObject> list_createdLevels;
    /// <summary>
    /// Level numbers already used, seeded with excludeLevels so those numbers are never drawn.
    /// Lookups go through Contains; stack order only matters for the Pop in the continue branch of
    /// NormalGameRoutine.
    /// </summary>
    private Stack<int> list_createdNumbers;
    /// <summary>
    /// New Year level indices already used; getRandomLevel clears it once it holds 8 entries.
    /// </summary>
    private Stack<int> list_createdNewYearNumbers;
    private Stack<int> temp;
    public int lvlTxt = 0;
    /// <summary>
    /// Exclusive upper bound for the Random.Range draws of level numbers, so a value of 54 yields 1
    /// to 53. Start overwrites it, so an inspector value does not persist.
    /// </summary>
    public int levelNumber = 0;
    /// <summary>
    /// Filled by loadSeasonLevels and sorted by Level.number, so index 0 is the lowest-numbered
    /// asset; getRandomSeasonLevel draws indices into whichever array isSpace selects.
    /// </summary>
    [HideInInspector] public Level[] list_seasonLevels, list_spaceLevels;
    
    private static List<int> weighted_int_list;
    /// <summary>
    /// Extra lift added above the anchor when the first level is placed.
    /// </summary>
    private const float startPoint_y = 8.4689f;
    /// <summary>
    /// Downward shift applied to the level right after a short opening level, both in
    /// setPositionOfLevel and after a season continue.
    /// </summary>
    private const float short_minus = 13.5189f;

    /// <summary>
    /// Any value other than -1 makes getRandomLevel return it directly, bypassing both the test
    /// pool and duplicate checks.
    /// </summary>
    public static int forceLevel = -1;
    public static bool isBeautifulLevelsOn = false;
    /// <summary>
    /// Set after every spawn; 0 marks the opening level.
    /// </summary>
    static int last_created_number = -1;
    /// <summary>
    /// Static flag that makes the challenge, New Year and season loops exit and skip both the
    /// completion screen and game over; the routines and the reset methods set it back to false.
    /// </summary>
    public static bool forceEscape = false;
    
    [HideInInspector]
    public int newYearLevelNumber = 8;

    /// <summary>
    /// Only consulted by the string test pool, and only when isBeautifulLevelsOn is set.
    /// </summary>
    private int[] beautifulLevels = { 12, 19, 20, 14, 9, 6, 21, 36, 29 };
    /// <summary>
    /// 13 numbers that are pushed into list_createdNumbers on every reseed, so that subtracting
    /// excludeLevels.Length from the stack size gives the number of levels played. For example,
    /// after 3 spawns the count is 16, and 16 - 13 = 3.
    /// </summary>
    private int[] excludeLevels = { 30, 32, 33, 35, 39, 44, 46, 50, 51, 52, 53, 55, 54 };
    /// <summary>
    /// Switches season mode between the space and season level arrays, colours and save counters.
    /// </summary>
    public bool isSpace = false;

    /// <summary>
    /// Allocates the collections and seeds list_createdNumbers. Every other method dereferences
    /// these, so it must run first.
    /// </summary>
    void Start()
    {
        list_createdLevels = new List<GameObject>();
        weighted_int_list = new List<int>();
        list_createdNumbers = new Stack<int>();
        list_createdNewYearNumbers = new Stack<int>();
        temp = new Stack<int>();

        // Overrides whatever was serialized, so the random range for normal and challenge levels
        // is always 1 to 53.
        levelNumber = 54;

        foreach (var item in excludeLevels)
        {
            list_createdNumbers.Push(item);
        }

    }

    /// <summary>
    /// Loads both level sets from Resources and sorts them by number. It must be called before
    /// StartSeasonMode, because the season loop condition and createSeasonLevel read these arrays.
    /// </summary>
    public void loadSeasonLevels()
    {
        list_seasonLevels = Resources.LoadAll<Level>("SeasonLevels").OrderBy(l => l.number).ToArray();
        list_spaceLevels = Resources.LoadAll<Level>("SpaceLevels").OrderBy(l => l.number).ToArray();
    }

    /// <summary>
    /// Parses two hex digits per channel in RRGGBB or RRGGBBAA form, with alpha defaulting to 255.
    /// For example, "FF000080" gives r 255, g 0, b 0, a 128. Substring throws on fewer than 6
    /// characters, and byte.Parse throws on non-hex digits.
    /// </summary>
    Color HexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        byte a = 255;
        if (hex.Length > 6)
            a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r, g, b, a);
    }

    public void StartNormalGame()
    {
        Debug.Log("*****START NORMAL MODE *******");
        StartCoroutine(NormalGameRoutine());
    }

    /// <summary>
    /// Places the opening level above bg, then spawns random levels one at a time. Before each new
    /// spawn it waits until the camera reaches the height computed by getWaitUntilHeight for the
    /// current level.
    /// </summary>
    IEnumerator NormalGameRoutine()
    {
        // Defers spawning until the end of the frame in which StartNormalGame was called.
        yield return new WaitForEndOfFrame();

        var go = createFirstLevel();
        var crnt_level = go.GetComponent<Level>();
        last_created_number = 0;
        setPositionOfLevel(bg, crnt_level, true);
        float waitUntil = getWaitUntilHeight(crnt_level);
        // The wait also ends when the game stops, so the routine never stays suspended after the
        // player dies.
        yield return new WaitUntil(
            () => Camera.main.transform.position.y >= waitUntil || !GameManager.isRunning);

        // Completion of the opening level is reported only during the first 10 attempts.
        if (SaveLoadManager.getAttempt() <= 10)
        {
            AnalyticsManager.instance.SendLevelCompletedEvent(0, GameManager.isRunning);
        }

        Level prev_level = null;
        // On a continue, Pop takes the top of the stack. ResetLevels keeps the stack when
        // continuing, so this is the last number spawned before the reset. The level is rebuilt,
        // and the number is pushed back so the played count stays the same.
        if (GameManager.isContinueUsed)
        {
            prev_level = crnt_level;
            Debug.Log("Bu yorumu kendimden çok sevdiğim iş arkadaşım ibine Ozan'a armağan ediyorum");
            go = createOneLevel(list_createdNumbers.Pop());
            crnt_level = go.GetComponent<Level>();
            last_created_number = crnt_level.number;
            try
            {
                list_createdNumbers.Push(crnt_level.number);
            }
            catch (System.Exception)
            {
                Debug.Log("PUSH TO LIST CREATEDNUMBERS FAILED");
            }

            // Both UI counters show the played count over a fixed 45.
            GameManager.instance.components.uiManager.txts.gameInLevel.text =
                (list_createdNumbers.Count - excludeLevels.Length).ToString() + " / " + (45).ToString();
            GameManager.instance.components.uiManager.txts.gameOverLevel.text =
                (list_createdNumbers.Count - excludeLevels.Length).ToString() + " / " + (45).ToString();
            // The level's own label shows the same played count; characterSize is set to the same
            // value after every spawn.
            crnt_level.txt_level.text = (list_createdNumbers.Count - excludeLevels.Length).ToString();
            crnt_level.txt_level.characterSize = 3.71f;
            setPositionOfLevel(prev_level.gameObject, crnt_level, false);
            waitUntil = getWaitUntilHeight(crnt_level);

            yield return new WaitUntil(
                () => Camera.main.transform.position.y >= waitUntil || !GameManager.isRunning);
            AnalyticsManager.instance.SendLevelCompletedEvent(last_created_number, GameManager.isRunning);
        }

        // Endless loop: each pass draws a fresh number through getRandomLevel, records it,
        // refreshes the labels and stacks the new level above the previous one.
        while (GameManager.isRunning)
        {
            prev_level = crnt_level;

            // Unity's == reports a destroyed object as null, so the loop stops once the previous
            // level has been destroyed.
            if (prev_level == null)
            {
                break;
            }

            go = createOneLevel();
            crnt_level = go.GetComponent<Level>();
            last_created_number = crnt_level.number;
            try
            {
                list_createdNumbers.Push(crnt_level.number);
            }
            catch (System.Exception)
            {
                Debug.Log("***********************************adasdadassad");
            }

            GameManager.instance.components.uiManager.txts.gameOverLevel.text =
                (list_createdNumbers.Count - excludeLevels.Length).ToString() + " / " + 45.ToString();
            GameManager.instance.components.uiManager.txts.gameInLevel.text =
                (list_createdNumbers.Count - excludeLevels.Length).ToString() + " / " + 45.ToString();

            crnt_level.txt_level.text = (list_createdNumbers.Count - excludeLevels.Length).ToString();
            crnt_level.txt_level.characterSize = 3.71f;

            setPositionOfLevel(prev_level.gameObject, crnt_level, false);
            waitUntil = getWaitUntilHeight(crnt_level);
            yield return new WaitUntil(
                () => Camera.main.transform.position.y >= waitUntil || !GameManager.isRunning);
            AnalyticsManager.instance.SendLevelCompletedEvent(crnt_level.number, GameManager.isRunning);
        }
    }

    /// <summary>
    /// The mode must be set before the routine starts, because createOneLevel picks the NewYear
    /// resource folder by mode.
    /// </summary>
    public void StartNewYearMode()
    {
        GameManager.instance.mode = GameManager.Mode.NewYear;
        GameManager.instance.ResetTimers();
        GameManager.instance.components.touchController.SetActive(true, true);
        ScoreHandler.step = 0;
        GameManager.instance.components.uiManager.panels.pnl_newYearGameIn.SetActive(true);
        GameManager.instance.components.uiManager.txts.white_NYstart.text = " ";
        GameManager.instance.components.uiManager.txts.colorfull_NYstart.text = " ";
        GameManager.instance.components.uiManager.txts.white_NYend.text = " ";
        GameManager.instance.components.uiManager.txts.colorfull_NYend.text = " ";
        StartCoroutine(NewYearRoutine());
    }

    /// <summary>
    /// Loads a New Year level only for its background colour, waits for the start signal on the
    /// first step, then spawns one level per step until crnt_newyear_step reaches
    /// crnt_newyear_total_step. It ends with either the completion panel or game over.
    /// </summary>
    public IEnumerator NewYearRoutine()
    {
        yield return new WaitForEndOfFrame();

        // The integer Random.Range excludes its upper bound, so this picks 1 to 8. Without a
        // continue, it rerolls until it gets an index not yet used.
        int randomindex = Random.Range(1, 9);

        if (GameManager.isContinueUsed)
        {
            randomindex = Random.Range(1, 9);
        }
        else
        {
            while (list_createdNewYearNumbers.Contains(randomindex))
            {
                randomindex = Random.Range(1, 9);
            }
        }

        Debug.Log("RANDOM INDEXX   " + randomindex);

        // This asset is used only for the camera colour tween; the playable levels are
        // instantiated in the loop.
        Level currentLevel = Resources.Load<Level>("NewYearLevel/NewYear" + randomindex);
        Debug.Log("currentLevel ne amk" + currentLevel);
        Camera.main.DOColor(currentLevel.bg.color, 0.75f);
        GameManager.instance.bg.color = new Color(1f, 1f, 1f, 0);
        ChallengeManager.isStarted = false;
        GameManager.isRunning = true;
        GameManager.instance.handAnim.SetActive(true);
        GameObject go = null;
        Level crnt_level = null;
        float waitUntil = 0f;
        Level prev_level = null;
        // On the first step, and unless forced out, the routine waits for
        // ChallengeManager.isStarted, which was set false just above and must be set true again
        // elsewhere.
        if (ChallengeManager.crnt_newyear_step == 0 || forceEscape)
        {
            if (!forceEscape)
            {
                yield return new WaitUntil(() => ChallengeManager.isStarted);
            }
        }

        GameManager.instance.components.uiManager.btns.newYearHome.gameObject.SetActive(false);
        while (GameManager.isRunning &&
               ChallengeManager.crnt_newyear_step < ChallengeManager.crnt_newyear_total_step && !forceEscape)
        {
            prev_level = crnt_level;
            if (GameManager.isContinueUsed)
            {
                // In-loop picks use 1 to 6, a narrower range than the 1 to 8 used for the
                // background.
                randomindex = Random.Range(1, 7);
            }
            else
            {
                while (list_createdNewYearNumbers.Contains(randomindex))
                {
                    randomindex = Random.Range(1, 7);
                }
            }

            // Whenever ChallengeManager.crnt_challenge_step is 1, index 2 is used regardless of
            // the draw.
            if (ChallengeManager.crnt_challenge_step == 1)
            {
                randomindex = 2;
            }

            Debug.Log("LEVEL GELSİİİN" + randomindex);

            // An explicit number skips getRandomLevel; because the mode is NewYear, createOneLevel
            // loads NewYear plus that number.
            go = createOneLevel(randomindex);
            crnt_level = go.GetComponent<Level>();
            last_created_number = crnt_level.number;
            list_createdNewYearNumbers.Push(randomindex);
            // On a continue the label is one lower. For example, with 4 indices on the stack it
            // shows 3.
            crnt_level.txt_level.text = GameManager.isContinueUsed ? (list_createdNewYearNumbers.Count - 1).ToString() : (list_createdNewYearNumbers.Count).ToString();
            crnt_level.txt_level.characterSize = 3.71f;
            // The first pass has no previous level, so the level is stacked on the bg anchor with
            // the start offset.
            if (prev_level == null)
            {
                setPositionOfLevel(bg, crnt_level, true);
            }
            else
            {
                setPositionOfLevel(prev_level.gameObject, crnt_level, false);
            }

            waitUntil = getWaitUntilHeight(crnt_level);
            Debug.Log("WAIT UNTIL " + waitUntil);
            // This threshold is 10 units below the others and uses a strict comparison, so the
            // next level spawns earlier than in the other modes.
            yield return new WaitUntil(() =>
                Camera.main.transform.position.y > waitUntil - 10 || !GameManager.isRunning);
            Debug.Log("BURAYA DA GELDIM DAYIIIIIII");
            // A step counts only if the game is still running when the wait ends.
            if (GameManager.isRunning)
            {
                ChallengeManager.crnt_newyear_step++;
            }
        }

        Debug.Log("crnt_newyear_step" + ChallengeManager.crnt_newyear_step);
        Debug.Log("total" + ChallengeManager.crnt_newyear_total_step);
        // Unless forced out, the routine gives a 5-second grace period while running and disables
        // touch. Success requires the game to be running, lives to remain, and every step to be
        // done; anything else ends in game over.
        if (!forceEscape)
        {
            if (GameManager.isRunning)
            {
                yield return new WaitForSeconds(5);
            }

            GameManager.instance.components.touchController.SetActive(false, true);

            if (GameManager.isRunning && ChallengeManager.newyear_life > 0 &&
                ChallengeManager.crnt_newyear_step == ChallengeManager.crnt_newyear_total_step)
            {
                // Disabling the player's collider keeps the celebration from being interrupted by
                // collisions.
                GameManager.instance.player_1.coll.enabled = false;
                ChallengeManager.crnt_challenge_step = 0;
                yield return new WaitForSeconds(0.5f);

                ParticleSystem[] particles = ChallengeManager.instance.confetti.GetComponentsInChildren<ParticleSystem>();
                foreach (ParticleSystem par in particles)
                {
                    par.Play();
                }
                yield return new WaitForSeconds(2);
                Debug.Log("ACILACAK BİR YERRRRR");
                ChallengeManager.instance.OpenPanelCompleted(true);
            }
            else
            {
                GameManager.instance.GameOver();
            }
        }

        // Both flags are cleared so the next start neither escapes immediately nor sees a running
        // game.
        forceEscape = false;
        GameManager.isRunning = false;
    }


    /// <summary>
    /// The stored challenge index is zero-based, so the labels show it plus one and plus two. For
    /// example, an index of 4 shows 5 and 6.
    /// </summary>
    public void StartChallengeMode()
    {
        GameManager.instance.mode = GameManager.Mode.Challenge;
        GameManager.instance.ResetTimers();
        GameManager.instance.components.touchController.SetActive(true, true);
        ScoreHandler.step = 0;
        GameManager.instance.components.uiManager.panels.pnl_challengeGameIn.SetActive(true);
        GameManager.instance.components.uiManager.txts.white_start.text =
            (SaveLoadManager.getCurrentChallenge() + 1).ToString();
        GameManager.instance.components.uiManager.txts.colorfull_start.text =
            (SaveLoadManager.getCurrentChallenge() + 1).ToString();
        GameManager.instance.components.uiManager.txts.white_end.text =
            (SaveLoadManager.getCurrentChallenge() + 2).ToString();
        GameManager.instance.components.uiManager.txts.colorfull_end.text =
            (SaveLoadManager.getCurrentChallenge() + 2).ToString();
        StartCoroutine(ChallengeModeRoutine());
    }

    /// <summary>
    /// Takes each level number from the challenge table by (crnt_challenge_no,
    /// crnt_challenge_step), or draws 1 to 53 once the challenge number is past the table. The
    /// first number is used only for the background colour.
    /// </summary>
    public IEnumerator ChallengeModeRoutine()
    {
        yield return new WaitForEndOfFrame();
        
        int i_crnt_level = ChallengeManager.crnt_challenge_no;

        if (i_crnt_level >= ChallengeManager.instance.challenges.Length)
        {
            i_crnt_level = Random.Range(1, levelNumber);
        }
        else
        {
            i_crnt_level = ChallengeManager
                .instance.challenges[ChallengeManager.crnt_challenge_no].lvls[ChallengeManager.crnt_challenge_step];
        }

        // The protect-balloon hint is shown only during the first 5 attempts.
        if (SaveLoadManager.getAttempt() <= 5)
        {
            GameManager.instance.components.uiManager.txt_protectBalloon.SetActive(true);
        }
        Level currentLevel = Resources.Load<Level>("Levels/NewLevel" + i_crnt_level);
        Camera.main.DOColor(currentLevel.bg.color, 0.75f);
        GameManager.instance.bg.color = new Color(1f, 1f, 1f, 0);
        ChallengeManager.isStarted = false;
        GameManager.isRunning = true;
        GameManager.instance.handAnim.SetActive(true);
        Level crnt_level = null;
        float waitUntil = 0f;
        Level prev_level = null;
        // The routine waits for the start signal only at step 0, so a resumed challenge goes
        // straight into spawning.
        if (ChallengeManager.crnt_challenge_step == 0 || forceEscape)
        {
            if (!forceEscape)
            {
                yield return new WaitUntil(() => ChallengeManager.isStarted);
            }
        }

        GameManager.instance.components.uiManager.btns.challengeHome.gameObject.SetActive(false);
        while (GameManager.isRunning &&
               ChallengeManager.crnt_challenge_step < ChallengeManager.crnt_challenge_total_step && !forceEscape)
        {
            prev_level = crnt_level;
            
            // This is recomputed every pass because crnt_challenge_step advances after each level.
            i_crnt_level = ChallengeManager.crnt_challenge_no;

            if (i_crnt_level >= ChallengeManager.instance.challenges.Length)
            {
                i_crnt_level = Random.Range(1, levelNumber);
            }
            else
            {
                i_crnt_level = ChallengeManager
                    .instance.challenges[ChallengeManager.crnt_challenge_no].lvls[ChallengeManager.crnt_challenge_step];
            }

            GameObject go = createOneLevel(i_crnt_level);
            crnt_level = go.GetComponent<Level>();
            last_created_number = crnt_level.number;
            // Challenge numbers go into the same stack as normal mode, so they count toward the
            // label and are skipped by getRandomLevel until the next reseed.
            list_createdNumbers.Push(crnt_level.number);
            crnt_level.txt_level.text = GameManager.isContinueUsed ? (list_createdNumbers.Count - excludeLevels.Length - 1).ToString() : (list_createdNumbers.Count - excludeLevels.Length).ToString();
            crnt_level.txt_level.characterSize = 3.71f;
            if (prev_level == null)
            {
                setPositionOfLevel(bg, crnt_level, true);
            }
            else
            {
                setPositionOfLevel(prev_level.gameObject, crnt_level, false);
            }

            waitUntil = getWaitUntilHeight(crnt_level);

            // At step 0 the camera colour is snapped almost instantly instead of using the
            // 0.75-second tween.
            if (ChallengeManager.crnt_challenge_step == 0)
            {
                Camera.main.DOColor(currentLevel.bg.color, 0.01f);
            }

            yield return new WaitUntil(() =>
                Camera.main.transform.position.y >= waitUntil || !GameManager.isRunning);
            if (GameManager.isRunning)
            {
                ChallengeManager.crnt_challenge_step++;
                if (i_crnt_level >= ChallengeManager.instance.challenges.Length)
                {
                    i_crnt_level = Random.Range(0, levelNumber);
                }
            }
        }

        if (!forceEscape)
        {
            if (GameManager.isRunning)
            {
                yield return new WaitForSeconds(5);
            }

            GameManager.instance.components.touchController.SetActive(false, true);

            // Unlike New Year mode, success here checks only that the game is running and lives
            // remain, not the step count.
            if (GameManager.isRunning && ChallengeManager.challenge_life > 0)
            {
                GameManager.instance.player_1.coll.enabled = false;
                yield return new WaitForSeconds(0.5f);

                ParticleSystem[] particles = ChallengeManager.instance.confetti.GetComponentsInChildren<ParticleSystem>();
                foreach (ParticleSystem par in particles)
                {
                    par.Play();
                }
                yield return new WaitForSeconds(2);
                ChallengeManager.instance.OpenPanelCompleted(true);
            }
            else
            {
                GameManager.instance.GameOver();
            }
        }

        forceEscape = false;
        GameManager.isRunning = false;
    }

    /// <summary>
    /// Chooses the save counter by isSpace, labels the current and next season level, and sets the
    /// camera colour and the alpha of bgSeason and bgSpace so only the matching backdrop is
    /// visible. UI setup happens before the coroutine starts.
    /// </summary>
    public void StartSeasonMode()
    {
        GameManager.instance.mode = GameManager.Mode.Season;
        GameManager.instance.components.uiManager.img.seasonNew.gameObject.SetActive(false);

        GameManager.instance.components.uiManager.panels.pnl_main.SetActive(false);
        GameManager.instance.components.uiManager.panels.pnl_gameOver.SetActive(false);
        var seasonLevel = isSpace ? SaveLoadManager.getSpaceLevel() : SaveLoadManager.getGlobalSuccess();
        if (!GameManager.isContinueUsed)
        {
            seasonGameOverLevelCount = 0;
        }

        GameManager.instance.components.uiManager.txts.seasonLevel_start.text = seasonLevel.ToString();
        GameManager.instance.components.uiManager.txts.seasonLevel_end.text = (seasonLevel + 1).ToString();
        ScoreHandler.step = 0;
        GameManager.instance.ResetTimers();
        GameManager.instance.components.touchController.SetActive(true, true);
        GameManager.instance.bg.color = new Color(1f, 1f, 1f, 0);
        Camera.main.backgroundColor = isSpace ? new Color(54 / 255f, 56 / 255f, 112 / 255f, 1) : new Color(90 / 255f, 192 / 255f, 222 / 255f, 1);
        GameManager.instance.bgSeason.color = isSpace ? new Color(1f, 1f, 1f, 0) : new Color(1f, 1f, 1f, 1);
        GameManager.instance.bgSpace.color = isSpace ? new Color(1f, 1f, 1f, 1) : new Color(1f, 1f, 1f, 0);
        GameManager.instance.components.uiManager.panels.seasonGameIn.SetActive(true);
        GameManager.instance.components.uiManager.panels.seasonProgress.SetActive(true);

        StartCoroutine(SeasonModeRoutine());
    }

    /// <summary>
    /// After the start gate, places a short opening level above bgSeason and spawns random entries
    /// from the active level array until as many have been spawned as the array holds. On success
    /// it records progress and shows either the season success panel or a reset.
    /// </summary>
    IEnumerator SeasonModeRoutine()
    {
        yield return new WaitForEndOfFrame();

        ChallengeManager.isStarted = false;
        GameManager.isRunning = true;
        if (SaveLoadManager.getAttempt() <= 5)
        {
            GameManager.instance.components.uiManager.txt_protectBalloon.SetActive(true);
        }

        // A fresh start waits until ScoreHandler.step reaches 10 or an escape; a continue skips
        // the wait.
        if (!GameManager.isContinueUsed)
        {
            ChallengeManager.isStarted = false;
            GameManager.instance.handAnim.SetActive(true);
            yield return new WaitUntil(() => forceEscape || ScoreHandler.step >= 10);
        }
        else
        {
            GameManager.instance.CheckTouch();
            
            GameManager.instance.components.uiManager.panels.seasonGameIn.SetActive(false);
        }

        // The attempt counter is raised before the escape check, so an escape during the wait
        // still counts as an attempt.
        if (isSpace)
        {
            SaveLoadManager.increaseSpaceAttempt();
        }
        else
        {
            SaveLoadManager.increaseSeasonAttempt();
        }

        if (forceEscape)
        {
            yield break;
        }
        // Ensures the continue shift below is applied to only one level.
        bool contMinusUsed = false;

        Level crnt_level = null;
        Level prev_level = null;
        GameObject go = null;
        float waitUntil = 0f;
        go = createFirstLevel();
        crnt_level = go.GetComponent<Level>();
        last_created_number = 0;
        setPositionOfLevel(bgSeason, crnt_level, true);
        waitUntil = getWaitUntilHeight(crnt_level);
        yield return new WaitUntil(
            () => Camera.main.transform.position.y >= waitUntil || !GameManager.isRunning);

        // Runs until the number of pushes since the last reseed equals the array length. For
        // example, with 20 season levels the loop stops at a count of 33 (33 - 13 = 20). A
        // continue keeps earlier pushes, so only the remainder is played.
        while (GameManager.isRunning &&
               (list_createdNumbers.Count - excludeLevels.Length < (isSpace
                    ? list_spaceLevels.Length
                    : list_seasonLevels.Length) && !forceEscape))
        {
            prev_level = crnt_level;
            go = createSeasonLevel(getRandomSeasonLevel());
            crnt_level = go.GetComponent<Level>();
            // createSeasonLevel does not record the instance itself, so it is added here for the
            // resets to destroy.
            list_createdLevels.Add(go);
            last_created_number = crnt_level.number;
            try
            {
                // Stores number - 1, the value getRandomSeasonLevel compares with its zero-based
                // draw; it equals the array index when level numbers run 1, 2, 3... in order.
                list_createdNumbers.Push(crnt_level.number - 1);
            }
            catch (System.Exception)
            {
                Debug.Log("************o");
            }

            crnt_level.txt_level.text = (list_createdNumbers.Count - excludeLevels.Length).ToString();
            crnt_level.txt_level.characterSize = 3.71f;
            if (prev_level == null)
            {
                setPositionOfLevel(bgSeason, crnt_level, true);
            }
            else
            {
                setPositionOfLevel(prev_level.gameObject, crnt_level, false);
            }

            // After a continue, the first new level is pulled down by short_minus once.
            if (GameManager.isContinueUsed && !contMinusUsed)
            {
                contMinusUsed = true;
                go.transform.position -= short_minus * Vector3.up;
            }

            waitUntil = getWaitUntilHeight(crnt_level);
            yield return new WaitUntil(
                () => Camera.main.transform.position.y >= waitUntil || !GameManager.isRunning);
        }
        
        // Success increments the global counter, and in space mode also the space level counter.
        if (GameManager.isRunning && !forceEscape)
        {
            SaveLoadManager.increaseGlobalSuccess();
            if (isSpace)
            {
                SaveLoadManager.increaseSpaceLevel();
            }

            if (GameManager.isRunning)
            {
                yield return new WaitForSeconds(5);
            }
            GameManager.instance.components.touchController.SetActive(false, true);

            if (GameManager.isRunning && ChallengeManager.challenge_life > 0)
            {
                GameManager.instance.player_1.coll.enabled = false;
                yield return new WaitForSeconds(.5f);

                ParticleSystem[] particles = ChallengeManager.instance.confetti.GetComponentsInChildren<ParticleSystem>();
                foreach (ParticleSystem par in particles)
                {
                    par.Play();
                }
                // Marks the game as stopped before the 2-second wait, so other code sees the run
                // as over during the celebration.
                GameManager.isRunning = false;
                yield return new WaitForSeconds(2);
                // Every 10th global success opens the season success panel; for example, 20 shows
                // the panel and 21 calls ResetForSeason(false).
                if (SaveLoadManager.getGlobalSuccess() % 10 == 0)
                {
                    GameManager.instance.components.uiManager.panels.pnl_SeasonSuccess.SetActive(true);
                    GameManager.instance.components.uiManager.img.seasonSuccessBG.DOColor(new Color(0f, 0f, 0f, 0.8f), .5f)
                        .OnComplete(() =>
                        {
                            GameManager.instance.components.uiManager.txts.seasonSuccessText.gameObject.SetActive(true);
                        });
                }
                else
                {
                    GameManager.instance.ResetForSeason(false);
                }
            }
        }
    }

    /// <summary>
    /// i is an index into the sorted array selected by isSpace; an out-of-range index throws. The
    /// caller records the instance.
    /// </summary>
    private GameObject createSeasonLevel(int i)
    {
        return Instantiate(isSpace ? list_spaceLevels[i].gameObject : list_seasonLevels[i].gameObject, transform);
    }

    /// <summary>
    /// Uses the short prefab when there have been 10 or more attempts, in season mode, after a
    /// continue, or in challenge mode, and the long prefab otherwise. In space mode it recolours
    /// the level's background and records the instance.
    /// </summary>
    private GameObject createFirstLevel()
    {
        GameObject first_level_go = SaveLoadManager.getAttempt() >= 10 ? go_first_short : go_first_long;
        
        if (GameManager.instance.mode == GameManager.Mode.Season)
        {
            first_level_go = go_first_short;
        } 
        
        if (GameManager.isContinueUsed || GameManager.instance.mode == GameManager.Mode.Challenge)
        {
            first_level_go = go_first_short;
        }

        var go = Instantiate(first_level_go, transform);
        if (isSpace)
        {
            go.GetComponent<Level>().bg.color = new Color(54 / 255f, 56 / 255f, 112 / 255f, 1f);
        }

        try
        {
            list_createdLevels.Add(go);
        }
        catch (System.Exception)
        {
            Debug.Log("************************CANT ADD LİST**");
        }

        return go;
    }


    /// <summary>
    /// A levelNo of -1 draws a number through getRandomLevel. The prefab comes from the NewYear or
    /// Levels folder depending on the current mode, and the instance is parented to this object and
    /// recorded.
    /// </summary>
    private GameObject createOneLevel(int levelNo = -1)
    {
        GameObject go = null;
        Level prefab = null;
        int i_random_level = levelNo;
        if (i_random_level == -1)
        {
            i_random_level = getRandomLevel();
        }

        Debug.Log(i_random_level);
        if (GameManager.instance.mode == GameManager.Mode.NewYear)
        {
            prefab = Resources.Load<Level>("NewYearLevel/NewYear" + i_random_level);
        }
        else
        {
            prefab = Resources.Load<Level>("Levels/NewLevel" + i_random_level);
        }

        // Resources.Load returns null for a missing path, so prefab.gameObject throws for a number
        // with no asset.
        go = prefab.gameObject;

        var newLevel = Instantiate(go, transform);
        list_createdLevels.Add(newLevel);
        return newLevel;
    }

    /// <summary>
    /// Returns forceLevel if set, then the test pool during the first 20 attempts when a test is
    /// active, and otherwise a random draw. Draws are repeated recursively while the number is in
    /// either used-number stack.
    /// </summary>
    private int getRandomLevel()
    {
        if (forceLevel != -1)
        {
            return forceLevel;
        }

        if (ABTesting.hasTest && SaveLoadManager.getAttempt() <= 20)
        {
            return getTestLevel();
        }

        int i_rand;
        if (GameManager.instance.mode == GameManager.Mode.NewYear)
        {
            i_rand = Random.Range(1, 9);
            if (list_createdNewYearNumbers.Count >= 8)
            {
                list_createdNewYearNumbers.Clear();
            }

            list_createdNewYearNumbers.Push(i_rand);
        }
        else
        {
            // Draws 1 to levelNumber - 1.
            i_rand = Random.Range(1, levelNumber);
            // Resets when the pool is exhausted. With levelNumber 54 and 13 excluded, the
            // threshold is 54 - 14 = 40 levels played besides the excluded seed.
            if (list_createdNumbers.Count - excludeLevels.Length >= levelNumber - (1 + excludeLevels.Length))
            {
                list_createdNumbers.Clear();
                foreach (var item in excludeLevels)
                {
                    list_createdNumbers.Push(item);
                }
            }
        }

        // Non-New-Year draws are also checked against the New Year stack, so an index used in New
        // Year mode blocks the same normal level number until that stack is cleared.
        if (list_createdNewYearNumbers.Contains(i_rand))
        {
            return getRandomLevel();
        }

        if (list_createdNumbers.Contains(i_rand))
        {
            return getRandomLevel();
        }

        return i_rand;
    }

    /// <summary>
    /// In INT mode it picks a random group from int_pool and a random level in that group. In STR
    /// mode the group cycles with the played count. Either way the draw is repeated recursively
    /// while the level is already used, and an empty pool is refilled while a random 1 to 47 is
    /// returned.
    /// </summary>
    private int getTestLevel()
    {
        if (ABTesting.isINT)
        {
            Debug.Log("INT POOL COUNT : " + ABTesting.int_pool.Count);
            if (ABTesting.int_pool.Count == 0)
            {
                ABTesting.instance.RefillIntPool();
                return Random.Range(1, 48);
            }

            // Picks a position in int_pool, whose entry is then used as an index into all_groups.
            int i_random_in_group = Random.Range(0, ABTesting.int_pool.Count);

            int i_intToGo = ABTesting.int_pool[i_random_in_group];

            var intLevel = ABTesting.all_groups[i_intToGo][Random.Range(0, ABTesting.all_groups[i_intToGo].Count)];

            // A count of 48 includes the 13 excluded seeds, so the reseed happens after 35 played
            // levels.
            if (list_createdNumbers.Count == 48)
            {
                list_createdNumbers.Clear();
                foreach (var item in excludeLevels)
                {
                    list_createdNumbers.Push(item);
                }
            }

            if (list_createdNumbers.Contains(intLevel))
            {
                return getTestLevel();
            }
            return intLevel;
        }

        if (ABTesting.isSTR)
        {
            if (ABTesting.str_pool.Count == 0)
            {
                ABTesting.instance.RefillSTRPool();
                return Random.Range(1, 48);
            }
            // The group cycles with the played count. For example, with 4 pool entries and 6
            // levels played, entry 6 % 4 = 2 is used.
            int i_crnt = (list_createdNumbers.Count - excludeLevels.Length) % ABTesting.str_pool.Count;
            int i_strToGo = ABTesting.str_pool[i_crnt];
            //--- %50 chance randomly gets the stronger one
            i_strToGo = Random.Range(0, 100) % 2 == 0 ? i_strToGo : i_strToGo + 1;

            var str_level = ABTesting.all_groups[i_strToGo][Random.Range(0, ABTesting.all_groups[i_strToGo].Count)];
            
            // When enabled, this collects the listed levels that belong to the chosen group.
            if (isBeautifulLevelsOn)
            {
                List<int> beautifulOnes = new List<int>();
                foreach (var beaut in beautifulLevels)
                {
                    if (ABTesting.all_groups[i_strToGo].Contains(beaut))
                    {
                        beautifulOnes.Add(beaut);
                    }
                }

                if (beautifulOnes.Count > 0)
                {
                    // Random.Range(0, 100) gives 0 to 99, and 21 of those values pass, so the
                    // chance is about 21 percent.
                    if (Random.Range(0, 100) <= 20)
                    {
                        int i_nth = Random.Range(0, beautifulOnes.Count);
                        // If the chosen listed level was already played, it falls through to
                        // str_level instead of retrying.
                        if (!list_createdNumbers.Contains(beautifulOnes[i_nth]))
                        {
                            return beautifulOnes[i_nth];
                        }
                    }
                }

            }

            if (list_createdNumbers.Contains(str_level))
            {
                return getTestLevel();
            }
            return str_level;
        }

        // Reached when a test is active but neither INT nor STR is set; it flags the UI and
        // returns a random 1 to 47.
        Debug.Log("****************** THERE IS A MISTAKE ********");
        ABTesting.instance.txt_testGroup.text = "ERROR OCCURED RANDOM LEVEL COMING";
        return Random.Range(1, 48);
    }

    /// <summary>
    /// StopAllCoroutines ends whichever mode routine is running. Spawned levels are always
    /// destroyed, but on a continue the used-number stack for the current mode is kept, so
    /// numbering and the continue Pop in NormalGameRoutine still work.
    /// </summary>
    public void ResetLevels()
    {
        StopCoroutine(NormalGameRoutine());
        StopCoroutine(ChallengeModeRoutine());
        StopCoroutine(NewYearRoutine());
        StopAllCoroutines();
        if (GameManager.instance.mode == GameManager.Mode.NewYear)
        {
            foreach (var item in list_createdLevels)
            {
                Destroy(item);
            }
            list_createdLevels.Clear();
            if (!GameManager.isContinueUsed)
            {
                list_createdNewYearNumbers.Clear();
            }
        }
        else
        {
            foreach (var item in list_createdLevels)
            {
                Destroy(item);
            }
            list_createdLevels.Clear();
            if (!GameManager.isContinueUsed)
            {
                list_createdNumbers.Clear();
                foreach (var item in excludeLevels)
                {
                    list_createdNumbers.Push(item);
                }
            }
        }

        forceEscape = false;
    }

    /// <summary>
    /// isContinueUsed is assigned first because the branch below and the season routine read it.
    /// The season or space switch is called with false, and without a continue the stack is
    /// reseeded and the instance list emptied before the score is zeroed.
    /// </summary>
    public void ResetSeasonLevels(bool isContinue = false)
    {
        GameManager.isContinueUsed = isContinue;
        StopCoroutine(NormalGameRoutine());
        StopCoroutine(ChallengeModeRoutine());
        StopCoroutine(SeasonModeRoutine());
        StopAllCoroutines();

        foreach (var item in list_createdLevels)
        {
            Destroy(item);
        }

        if (!GameManager.isContinueUsed)
        {
            list_createdNumbers.Clear();
            foreach (var item in excludeLevels)
            {
                list_createdNumbers.Push(item);
            }
        }

        forceEscape = false;

        if (!isSpace)
        {
            GameManager.instance.swithcSeason(false);
        }
        else
        {
            GameManager.instance.swithcSpace(false);
        }

        if (!isContinue)
        {
            list_createdNumbers.Clear();
            foreach (var item in excludeLevels)
            {
                list_createdNumbers.Push(item);
            }

            list_createdLevels.Clear();
        }

        ScoreHandler.score = 0;
    }

    /// <summary>
    /// Places a level at the previous object's position plus the current level's bg height, then
    /// adds either startPoint_y for a first level or a second bg height. Mode-specific downward
    /// shifts follow. For example, with the previous level at 0 and a height of 20, a non-first
    /// level lands at 40 and a first level at 28.4689.
    /// </summary>
    private void setPositionOfLevel(GameObject previous, Level crnt_lvl, bool isFirst = false, bool isShort = false)
    {
        crnt_lvl.gameObject.transform.position =
            (previous.transform.position + (crnt_lvl.bg.transform.localScale.y * Vector3.up));

        if (isFirst)
        {
            crnt_lvl.gameObject.transform.position =
                crnt_lvl.gameObject.transform.position + startPoint_y * Vector3.up;
        }
        else
        {
            crnt_lvl.gameObject.transform.position =
                crnt_lvl.gameObject.transform.position + crnt_lvl.bg.transform.localScale.y * Vector3.up;
        }

        // Normal mode with a continue, or with 10 or more attempts, uses the short opening level,
        // so the level after it (Count 2) is pulled down by short_minus.
        if ((GameManager.isContinueUsed && GameManager.instance.mode == GameManager.Mode.Normal) ||
             SaveLoadManager.getAttempt() >= 10)
        {
            if (list_createdLevels.Count == 2 && GameManager.instance.mode != GameManager.Mode.Challenge
                && GameManager.instance.mode != GameManager.Mode.Season && GameManager.instance.mode != GameManager.Mode.NewYear)
            {
                crnt_lvl.gameObject.transform.position -= short_minus * Vector3.up;
            }
        }

        // Season mode always starts with the short prefab, so its second level gets the same
        // pull-down.
        if (GameManager.instance.mode == GameManager.Mode.Season && list_createdLevels.Count == 2)
        {
            crnt_lvl.gameObject.transform.position -= short_minus * Vector3.up;
        }
        // The first step of challenge and New Year mode sits 5 units lower.
        if (GameManager.instance.mode == GameManager.Mode.Challenge && ChallengeManager.crnt_challenge_step == 0)
        {
            crnt_lvl.gameObject.transform.position -= 5 * Vector3.up;
        }

        if (GameManager.instance.mode == GameManager.Mode.NewYear && ChallengeManager.crnt_newyear_step == 0)
        {
            crnt_lvl.gameObject.transform.position -= 5 * Vector3.up;
        }
    }

    /// <summary>
    /// Returns the camera y at which the view's upper edge (camera y + orthographicSize) reaches
    /// the level's y plus its bg height. For example, with level y 40, height 20 and size 10, the
    /// result is 50.
    /// </summary>
    private float getWaitUntilHeight(Level crnt_lvl)
    {
        return crnt_lvl.gameObject.transform.position.y + crnt_lvl.bg.transform.localScale.y -
               Camera.main.orthographicSize;
    }

    /// <summary>
    /// Draws an index from 0 up to the active array length minus one and redraws recursively while
    /// it is on the used stack; if the check throws, it returns a fresh draw without the check. The
    /// loop logs the stack contents before the check.
    /// </summary>
    private int getRandomSeasonLevel()
    {
        int rand_range = isSpace ? list_spaceLevels.Length : list_seasonLevels.Length;
        int rand_int = Random.Range(0, rand_range);
        foreach (var i in list_createdNumbers)
        {
            Debug.Log("........" + i);
        }
        Debug.Log("........END...... new :" + rand_int);
        try
        {
            if (list_createdNumbers.Contains(rand_int))
            {
                return getRandomSeasonLevel();
            }
            return rand_int;
        }
        catch (System.Exception)
        {
            return Random.Range(0, rand_range);
        }
    }
}
