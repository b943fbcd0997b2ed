/*
 * Protector whose lock opens when a subscription is reported.
 */
using UnityEngine;

public class Protector09 : ProtectorSelectionPanel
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
