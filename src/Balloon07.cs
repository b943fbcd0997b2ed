using UnityEngine;

public class Balloon07 : BalloonSelectionPanel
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
    /// Unlocked after 200 attempts; process keeps the current attempt count.
    /// </summary>
    public bool MyRule()
    {

        process = SaveLoadManager.getAttempt();
        return SaveLoadManager.getAttempt() >= 200;
    }

    
}
