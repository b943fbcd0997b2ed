/*
 * Sets up the main menu when it loads and handles its buttons. Awake resets the physics step and
 * time scale, fills the attempt, best and score labels from saved preferences and the score
 * controller, sets the music button's alpha to match the saved music setting, and shows a banner
 * ad. The button handlers open the game scene, either with level -1 or with the level typed into
 * the debug panel. The music toggle fades the button and the music together and saves the new
 * setting.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;


public class MenuController : MonoBehaviour
{
    public GameObject musicButton;
    public GameObject attemptText;
    public GameObject bestText;
    public GameObject scoreText;
    public GameObject debug;
    /// <summary>
    /// Holds the running button fade, so that a new toggle stops it first and two fades never fight
    /// over the alpha.
    /// </summary>
    Coroutine fading;

    void Awake()
    {
        init();
    }

    void init()
    {
        Time.fixedDeltaTime = EvnelorUtils.defaultTimescale;
        // Resets the time scale to 1, so the menu runs at normal speed whatever scale the scene
        // that opened it left behind.
        Time.timeScale = 1;
        attemptText.GetComponent<Text>().text = ("ATTEMPT " + PlayerPrefsManager.getAttempt().ToString());
        bestText.GetComponent<Text>().text = (PlayerPrefsManager.getBest().ToString());
        scoreText.GetComponent<Text>().text = ScoreController.score.ToString("F0");
        if (PlayerPrefsManager.getMusic())
        {
            EvnelorUtils.changeAlpha(musicButton.GetComponent<Image>(), 1);
        }
        else
        {
            // An alpha of 0.2 marks music as off, and toggleMusic fades the button to the same 1
            // and 0.2 values.
            EvnelorUtils.changeAlpha(musicButton.GetComponent<Image>(), 0.2f);
        }
        AdManager.instance.showBanner();
    }

    void Update()
    {

    }

    public void openGame()
    {
        GameController.rewarded = true;
        GameController.level = -1;
        EvnelorUtils.openScene("Game");
    }

    public void toggleMusic()
    {
        if (PlayerPrefsManager.getMusic())
        {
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
            fading = Movements.instance.startFadeIn(musicButton, GameController.fadeTime, 1);
            SoundManager.instance.startFadeIn();
            PlayerPrefsManager.setMusic(true);

        }
    }

    public void openDebug()
    {
        debug.SetActive(true);
    }

    public void openTutorial()
    {
        // int.Parse throws on empty or non-numeric text, and then the scene is not opened.
        GameController.level = int.Parse(debug.transform.Find("InputField").GetComponent<InputField>().text);
        GameController.continued = false;
        EvnelorUtils.openScene("Game");
    }

}
