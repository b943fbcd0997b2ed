/*
 * Protector available only while a subscription is active.
 */
using UnityEngine;

public class Protector14 : ProtectorSelectionPanel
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
