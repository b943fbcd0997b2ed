using UnityEngine;

public class Balloon12 : BalloonSelectionPanel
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
    /// Unlocked only while hasSubscription is true; process is not set here.
    /// </summary>
    public bool MyRule()
    {
        return SaveLoadManager.hasSubscription();

    }
}
