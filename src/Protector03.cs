/*
 * Protector unlocked only while SaveLoadManager reports a subscription.
 */
using UnityEngine;

public class Protector03 : ProtectorSelectionPanel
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
