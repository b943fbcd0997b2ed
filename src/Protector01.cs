using UnityEngine;
/// <summary>
/// Unlocked once the current challenge is at or above total.
/// </summary>
public class Protector01 : ProtectorSelectionPanel
{
   
    void Start()
    {
        myRule = MyRule;
        checkRule();
    }

    public bool MyRule()
    {

        return SaveLoadManager.getCurrentChallenge() >= total;

    }
}
