using UnityEngine;

public class Balloon00 : BalloonSelectionPanel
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
    /// This always returns true, so this balloon is unlocked from the start.
    /// </summary>
    public bool MyRule()
    {
        return true;
    }
}
