using UnityEngine;

public class Balloon02 : BalloonSelectionPanel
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
    /// Unlocked once best score reaches 1000; process keeps the current best.
    /// </summary>
    public bool MyRule()
    {

        process = SaveLoadManager.getBest();
        return SaveLoadManager.getBest() >= 1000;
    }
}
