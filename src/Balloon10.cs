using UnityEngine;

public class Balloon10 : BalloonSelectionPanel
{
    // Start is called before the first frame update
    void Start()
    {
        myRule += new mRule(MyRule);
        if (checkRule())
        {
            setActive();
        }
    }

    /// <summary>
    /// Unlocked after playing with other balloons 10 times; process keeps that count.
    /// </summary>
    public bool MyRule()
    {

        process = SaveLoadManager.getPlayedWithBallsCount();
        return SaveLoadManager.getPlayedWithBallsCount() >= 10;
    }
}
