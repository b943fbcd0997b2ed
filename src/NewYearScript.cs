/*
 * Shows the play canvas once the best score is at least 2000 and the ok canvas otherwise, then
 * prints the days left from the UI manager's event check.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewYearScript : MonoBehaviour
{
    public GameObject playCanvas;
    public GameObject okCanvas;
    public Text timetxt;
    
    private float timeleft;

    public void CheckAttempt()
    {
        if (SaveLoadManager.getBest() >= 2000)
        {
            playCanvas.SetActive(true);
            okCanvas.SetActive(false);
        }
        else
        {
            playCanvas.SetActive(false);
            okCanvas.SetActive(true);
        }

        timeleft = GameManager.instance.components.uiManager.newYearEventCheck();
        // Only values above 1 get "days"; 1 shows "1 day left" and 0 shows "0 day left".
        if(timeleft > 1)
        {
            timetxt.text = timeleft.ToString() + " days left";
        }
        else
        {
            timetxt.text = timeleft.ToString() + " day left";
        }

    }
}
