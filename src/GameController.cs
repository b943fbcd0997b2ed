/*
 * Sets up and starts a round and shows the challenge result. On scene start it reports the best
 * score, fits the camera and canvas to the screen aspect, and either waits for the start button
 * or, on a fast start, begins at once. Starting a round enables touch, score, spawner and
 * background. For the first few rounds it shows a hand tutorial that keeps play paused until a
 * tap. Static fields carry state across scene reloads, such as the continue flag, the challenge
 * number, lives left and the debug colours.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameController : MonoBehaviour 
{
    /// <summary>
    /// Fade length in seconds for UI fades. The start button waits fadeTime + 0.2 before starting
    /// the round.
    /// </summary>
    public static float fadeTime = 0.2f;
    public static bool continued;
    /// <summary>
    /// Global run flag that other components read; the background scrolls only while it is true. It
    /// is cleared in init and while the tutorial hand is shown.
    /// </summary>
    public static bool running = false;
    /// <summary>
    /// Set when the scene reloads as a continue. The round then starts immediately with the menu
    /// hidden.
    /// </summary>
    public static bool fastStart = false;
	public static bool rewarded = true;
	public static int level = -1;
    /// <summary>
    /// Lives left in the current challenge, used as the star count when it ends. It is reset to 3
    /// afterwards.
    /// </summary>
    public static int challenge_life = 3;

    public static bool isFirstGame = true;

    // Challenge variables
    public static bool isChallenge = false;
    public static int crnt_challenge_step = 0;
    public static int crnt_challenge_total_step = 0;
    public static int crnt_challenge_no = 0; // zero-based

    private static bool startClick = true;

    public static bool askRateMe;
    
    public static GameController instance;

    public GameObject pnl_point;
    public GameObject pnl_lvlCount;
    public ParticleSystem particleConfetti;

    /// <summary>
    /// Each flag is set together with its colour by the setters below and marks that a custom
    /// colour was chosen.
    /// </summary>
    public static bool hasBGC = false;
    public static bool hasWaC = false;
    public static bool hasEnC = false;

    public static Color color_BGC;
    public static Color color_WaC;
    public static Color color_EnC;

    public GameObject spawner;
	public GameObject startBackground;
    public GameObject canvas;
    public GameObject player;
    public GameObject touch;
    public GameObject ping;
    public GameObject startButton;
    // UI Elements
    /*
        - Bot Tap to Play UI
        - Bot Instruction UI
        - Bot Score UI
     */
    public GameObject p1;
    public GameObject p2;
    public GameObject p3; // The Reference Object
    public GameObject p4;

    public GameObject handAnim;

    public Button btn_home;
    public Button btn_next;
    public Button btn_replaySuc;
    public Button btn_replayFail;

    void Start()
    {
        if (GPGSManager.hasCon())
        {
            GPGSManager.SendHighScore(PlayerPrefsManager.getBest());
        }
        init();
    }

    public void CheckTouch() 
    {
        // Only a click while the hand tutorial is visible counts. It bumps the shown counter and
        // resumes both run flags that startGame cleared.
        if (Input.GetMouseButtonDown(0) && instance.handAnim.activeSelf)
        {
            PlayerPrefs.SetInt("tutAnimShown", PlayerPrefs.GetInt("tutAnimShown", 0) + 1);
            instance.handAnim.SetActive(false);
            GameController.running = true;
            ScoreController.instance.running = true;
        }
    }

    private void init()
    {
        Debug.Log("*************** IS CHALLENGE *********** : " + isChallenge);
        if(Application.platform == RuntimePlatform.Android && askRateMe)
        {
            GameUIController.instance.pnl_AndroidRateMe.SetActive(true);
            askRateMe = false;
        }

        // The points and level-count panels show only outside challenges.
        pnl_point.SetActive(!isChallenge);
        pnl_lvlCount.SetActive(!isChallenge);

		if (continued)
		{
			// Continue the game without in-game menu
			startBackground.SetActive(false);
		}
		
		// These statics survive scene reloads, so they are reset on each load.
		startClick = true;
        running = false;
        Time.fixedDeltaTime = EvnelorUtils.defaultTimescale;
        // Play runs at 1.2 times real speed.
        Time.timeScale = 1.2f;

        instance = this;

        // Resized to camera
        float ratio = (float)Screen.height / (float)Screen.width;
        float orthoSize = 7.5f * ratio * 0.5f;
        Camera.main.orthographicSize = orthoSize;

        RectTransform tr = canvas.GetComponent<RectTransform>();
        Vector2 newSize = tr.sizeDelta;
        // The canvas keeps its width and takes its height from the screen aspect; a width of 1080
        // on a 1080x1920 screen gives a height of 1920.
        newSize.y = newSize.x * Screen.height / Screen.width;
        tr.sizeDelta = newSize;

        // A fast start hides the menu instantly and starts play without waiting for the start
        // button.
        if (GameController.fastStart)
        {
            GameUIController.instance.hideUI();
            ScoreController.instance.enableScore();
            startGame(false);
        }

        AdManager.instance.hideBanner();

        // The challenge button is hidden until at least one attempt is recorded.
        if(PlayerPrefsManager.getAttempt() <= 0)
        {
            GameObject.Find("Button_CHAL").SetActive(false);
        }
	}

    public void onStartClicked()
    {
        GameUIController.instance.disableUI();

        // Counts a play for the selected ball (default 0) before the delayed start.
        PlayerPrefsManager.increasePlayedBallsCount(PlayerPrefs.GetInt("selectedChar", 0));

        // Start the game 
        Movements.instance.executeWithDelay(() =>
        {
            startGame(false);
        }, fadeTime + 0.2f);

		Destroy(startButton);
    }

	// Start background, spawning enemies and bars and so on
    private void startGame(bool isChallenge)
    {
        // The challenge button shows once an attempt exists. The serialized reference is
        // preferred, with a scene lookup by name as the fallback.
        if(PlayerPrefsManager.getAttempt() == 0)
        {
            if(GameUIController.instance.btn_challenges != null)
            {
                GameUIController.instance.btn_challenges.SetActive(false);
            } else if(GameObject.Find("Button_CHAL") != null)
            {
                GameObject.Find("Button_CHAL").SetActive(false);
            }

        } else
        {
            if (GameUIController.instance.btn_challenges != null)
            {
                GameUIController.instance.btn_challenges.SetActive(true);
            } else if (GameObject.Find("Button_CHAL") != null)
            {
                GameObject.Find("Button_CHAL").SetActive(true);
            }
        }


        // This reads the static challenge flag, not the parameter. Challenge rounds show p1 to p3,
        // shrink p3 and hide p4.
        if (GameController.isChallenge)
        {
            instance.p1.SetActive(true);
            instance.p2.SetActive(true);
            instance.p3.SetActive(true);
            instance.p3.transform.localScale = Vector3.one * 0.452522f;

            // no more than 3
            instance.p4.SetActive(false);
        }

        Destroy(ping);

        GameUIController.instance.btn_tut.gameObject.SetActive(false);
        
		GameUIController.instance.disableUI();
		
		// Start spawning bars
		TouchController.delay = 0.5f;
		running = true;
		TouchController.instance.start();
		Movements.instance.startFadeIn(touch, 0.2f, 1.0f);
		
		// Start score-system
		ScoreController.instance.startScore();

        // While the counter is 0 to 3, so for four tutorial rounds, the hand shows and the run and
        // score flags are paused; CheckTouch resumes them on the first tap. The spawner still
        // starts below.
        if(PlayerPrefs.GetInt("tutAnimShown", 0) <= 3)
        {
            handAnim.SetActive(true);
            running = false;
            ScoreController.instance.running = false;
        }

        Spawner.instance.start();
        
		// The attempt is counted after the check above, so the first round still sees 0 there.
		PlayerPrefsManager.increaseAttempt();
		BackgroundController.instance.start();
        GoogleAnalyticsScript.instance.LogEvent("Game", "Start", string.Empty, 0);
    }

    public static void setBGColor(Color c)
    {
        color_BGC = c;
        hasBGC = true;
    }

    public static void setEnemyColor(Color c)
    {
        color_EnC = c;
        hasEnC = true;
    }

    public static void setWallColor(Color c)
    {
        color_WaC = c;
        hasWaC = true;
    }

    /// <summary>
    /// Runs as a coroutine on the current instance so the result screen can wait between steps.
    /// </summary>
    public static void endChallenge(bool isSucc)
    {
        instance.StartCoroutine(nextLevelRoutine(isSucc));
    }

    private static IEnumerator nextLevelRoutine(bool isSucc)
    {
        yield return new WaitForEndOfFrame();

        GameUIController.instance.sr_bg.enabled = true;

        // Success waits 3.5 s, failure only a frame; success then plays confetti and waits 2 s
        // more.
        if (isSucc)
        {
            yield return new WaitForSeconds(3.5f);
        }
        else
            yield return new WaitForEndOfFrame();

        GoogleAnalyticsScript.instance.LogEvent("Challenges", (crnt_challenge_no + 1).ToString(), isSucc ? "Completed" : "Failed", 0);

        // The success sprite and big stars are set first and swapped for the fail look below when
        // the challenge failed.
        GameUIController.instance.pnl_nextLevel.transform.Find("bg/img_lvl_container").gameObject.GetComponent<Image>().sprite = ChallengeManager.instance.sp_succ;

        GameUIController.instance.pnl_nextLevel.transform.Find("bg/Image").GetComponent<Image>().enabled = true;

        GameUIController.instance.pnl_nextLevel.transform.Find("bg/txt_result").gameObject.GetComponent<Text>().text = isSucc ? "COMPLETED" : "FAILED";

        running = false;

        Movements.instance.startFadeOut(TouchController.instance.gameObject, 0.2f, 0.0f);

        if (!isSucc)
        {
            GameUIController.instance.pnl_nextLevel.transform.Find("bg/img_lvl_container").gameObject.GetComponent<Image>().sprite = ChallengeManager.instance.sp_fail;
            GameUIController.instance.pnl_nextLevel.transform.Find("bg/Image").GetComponent<Image>().enabled = false;
        }
        else
        {
            instance.particleConfetti.Play();
            yield return new WaitForSeconds(2f);
        }

        // Enable the panel
        GameUIController.instance.pnl_nextLevel.gameObject.SetActive(true);

        instance.setButtonsEnabled(isSucc);

        Image img_big_stars = GameUIController.instance.pnl_nextLevel.transform.Find("bg/Image").GetComponent<Image>();

        // Lives left choose the star sprite: 1, 2 or 3 lives pick the matching image, and any
        // other value leaves it unchanged.
        if(challenge_life == 1)
        {
            img_big_stars.sprite = ChallengeManager.instance.sp_1big;
        } else if (challenge_life == 2)
        {
            img_big_stars.sprite = ChallengeManager.instance.sp_2big;
        } else if (challenge_life == 3)
        {
            img_big_stars.sprite = ChallengeManager.instance.sp_3big;
        }
        GameUIController.instance.pnl_nextLevel.transform.Find("bg/img_lvl_container/txt_lvl").gameObject.GetComponent<Text>().text = (crnt_challenge_no + 1).ToString();

        // The panel slides to its local origin, taking 1 s on success and 0.2 s on failure.
        if (isSucc)
            GameUIController.instance.pnl_nextLevel.transform.DOLocalMove(Vector3.zero, 1f, false);
        else
            GameUIController.instance.pnl_nextLevel.transform.DOLocalMove(Vector3.zero, 0.2f, false);
        
        ScoreController.instance.running = false;

        // Stars are saved only when this run beats the stored count; for example, stored 2 with 3
        // lives left saves 3.
        if (challenge_life > PlayerPrefsManager.getChallengeStar(crnt_challenge_no) && isSucc)
        {
            PlayerPrefsManager.setChallengeStar(crnt_challenge_no, challenge_life);
        }

        // Completing the highest unlocked challenge unlocks the next one; replaying an earlier one
        // does not.
        if (PlayerPrefsManager.getCurrentChallenge() == crnt_challenge_no && isSucc)
        {
            PlayerPrefsManager.incCurrentChallenge();
        }

        // Reset for the next challenge, since these statics persist across scene loads.
        challenge_life = 3;
        crnt_challenge_step = 0;
    }

    /// <summary>
    /// Success shows the next and replay buttons; failure shows the home and fail-replay buttons.
    /// </summary>
    private void setButtonsEnabled(bool isSuc)
    {
        instance.btn_home.gameObject.SetActive(!isSuc);
        instance.btn_next.gameObject.SetActive(isSuc);
        instance.btn_replaySuc.gameObject.SetActive(isSuc);
        instance.btn_replayFail.gameObject.SetActive(!isSuc);
    }

	private void movePlayer(float time, MoveState state)
	{	
		Vector3 pos = player.transform.localPosition;
		pos.y = -5.57f;
		Vector3 pos2 = pos + Vector3.up * 1.2f;

		if(state == MoveState.MOVE)
		{

		}

		if(state == MoveState.END)
		{
			BackgroundController.instance.start();

		}
	}
}
