/*
 * Protector unlocked whenever SaveLoadManager reports an active subscription.
 */
using UnityEngine;

public class Protector13 : ProtectorSelectionPanel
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
