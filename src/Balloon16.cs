using UnityEngine;

public class Balloon16 : BalloonSelectionPanel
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
    /// Unlocked once the remaining ad count for no reaches zero or below.
    /// </summary>
    public bool MyRule()
    {

        return SaveLoadManager.getRemainingAdsForBalloon(no) <= 0;
    }
}
