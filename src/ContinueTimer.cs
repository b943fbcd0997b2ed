/*
 * Runs the continue countdown and decides what happens when it ends. timer is public static: any
 * value of 0 or more starts a countdown, Update drains it and drives the fill image and label, and
 * -1 leaves it idle. Crossing zero resets the current mode unless a continue was used; reaching -5
 * or below pays for a continue with hearts or a rewarded ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueTimer : MonoBehaviour
{
    public static ContinueTimer instance;

    /// <summary>
    /// -1 is idle: it fails the countdown test and stays above the -5 threshold.
    /// </summary>
    public static float timer = -1;
    public Image img_counter;
    public Text txt_counter;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Update()
    {



        if (timer >=0)
        {
            // Each frame removes 1000 times the frame time, so a 16 ms frame removes 16.
            timer -= Time.deltaTime*1000;

            if (timer >= 0)
            {

                img_counter.fillAmount = timer / 10f;
                txt_counter.text = timer.ToString("F0");

            }
            else if(timer < 0 && timer > -5)
            {
                // Reached only when one frame lands the countdown between 0 and -5, e.g. 14 - 16 =
                // -2. From 5, the frame gives -11 and skips this band, so the next frame takes the
                // -5 branch.
                if (GameManager.instance.mode == GameManager.Mode.Normal)
                {
                    if (GameManager.isContinueUsed)
                        return;
                    GameManager.instance.ResetGame();
                }
                else if (GameManager.instance.mode == GameManager.Mode.Challenge)
                {
                    if (GameManager.isContinueUsed)
                        return;
                    GameManager.instance.ResetForChallenge(true);
                }
                else if (GameManager.instance.mode == GameManager.Mode.NewYear)
                {
                    if (GameManager.isContinueUsed)
                        return;
                    GameManager.instance.ResetForNewYear(true);
                }
                else
                {
                    if (GameManager.isContinueUsed)
                        return;
                    GameManager.instance.ResetForSeason(false);
                }
            }
        }
        else if(timer <= -5)
        {
            // Reset first so this branch fires once.
            timer = -1;

            // Types A and B spend hearts; any other type, including the default Z, shows a
            // rewarded ad instead.
            if(SaveLoadManager.getHeartType() == "A" || SaveLoadManager.getHeartType() == "B")
            {
                SaveLoadManager.decreaseHeart();
                GameManager.instance.Continue();
            }
            else
                AdManager.instance.showRewardedForHeart();
            
        }
    }

    public static void NoThanks(bool showAd = true)
    {
        // Stopped before the reset so Update takes neither expiry branch.
        timer = -1;

        if (GameManager.instance.mode == GameManager.Mode.Challenge)
        {
            GameManager.instance.ResetForChallenge(true);
        }
        else if (GameManager.instance.mode == GameManager.Mode.Normal)
        {
            GameManager.instance.ResetGame();
        }
        else if(GameManager.instance.mode == GameManager.Mode.NewYear)
        {
            GameManager.instance.ResetForNewYear(true);
        }
        else
        {
            GameManager.instance.ResetForSeason(false);
        }



        GameManager.instance.components.uiManager.panels.pnl_continue.SetActive(false);
    }

   
}
