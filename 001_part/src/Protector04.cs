using UnityEngine;

/// <summary>
/// Unlocked while the current challenge is at or below total.
/// </summary>
public class Protector04 : ProtectorSelectionPanel
{


    void Start()
    {
        myRule = MyRule;
        checkRule();
    }

    public bool MyRule()
    {

        return SaveLoadManager.getCurrentChallenge() <= total;
    }
}
