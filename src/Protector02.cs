/*
 * Protector unlocked when SaveLoadManager reports an active subscription.
 */
using UnityEngine;

public class Protector02 : ProtectorSelectionPanel
{


    void Start()
    {
        myRule = MyRule;
        checkRule();
    }

    public bool MyRule()
    {

        return SaveLoadManager.hasSubscription();
    }
    
}
