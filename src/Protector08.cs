/*
 * Protector unlocked when the remaining ad count for its no reaches zero or less.
 */
using UnityEngine;

public class Protector08 : ProtectorSelectionPanel
{


    void Start()
    {
        myRule = MyRule;
        checkRule();
    }

    public bool MyRule()
    {

        return SaveLoadManager.getRemainingAdsForProtector(no) <= 0;
    }
}
