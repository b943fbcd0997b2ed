/*
 * Protector whose rule always returns true, so it is always unlocked.
 */
using UnityEngine;

public class Protector00 : ProtectorSelectionPanel
{

    
    void Start()
    {
        myRule = MyRule;
        checkRule();
    }

    public bool MyRule()
    {

        return true;
    }
}
