using UnityEngine;

public class Balloon01 : BalloonSelectionPanel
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
    /// Unlocked once best score reaches 500; process keeps the current best.
    /// </summary>
    public bool MyRule()
    {

        process = SaveLoadManager.getBest();
        return SaveLoadManager.getBest() >= 500;
    }

}
