/*
 * Rule copies the saved attempt count into process and passes at 200 or more; Start then calls
 * setActive.
 */
using UnityEngine;

public class Mission07 : MissionRuler {

	// Use this for initialization
	void Start () {
        myRule += MyRule;

        if (checkRule())
        {
            setActive();
        }


    }
    public  bool MyRule()
    {
        process = SaveLoadManager.getAttempt();
        return SaveLoadManager.getAttempt() >= 200;
    }
}
