/*
 * Grows a shared score while a Normal or Season game runs and writes its whole-number part to two
 * score labels each frame.
 */
using UnityEngine;

public class ScoreHandler : MonoBehaviour
{
    public static float score;
    public UnityEngine.UI.Image progress;


    private void Update()
    {
        if (GameManager.instance.mode == GameManager.Mode.Normal || GameManager.instance.mode == GameManager.Mode.Season)
        {
            if (GameManager.isRunning)
            {
                // Time.deltaTime is already scaled by timeScale, so the rate follows its square.
                // At timeScale 0.5 the score grows by 11 × 0.25 = 2.75 per second.
                score += Time.timeScale * Time.deltaTime * step;

                GameManager.instance.components.uiManager.txts.gameInScore.text = ((int)score).ToString();
                GameManager.instance.components.uiManager.txts.scoreSeason.text = ((int)score).ToString();
            }
        }
    }

    public static float step = 11f;
}
