/*
 * Rule copies SaveLoadManager.getPlayedWithBallsCount() into process and passes at 10 or more;
 * Start calls setActive when checkRule passes.
 */
using UnityEngine;

public class Mission10 : MissionRuler {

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
        process = SaveLoadManager.getPlayedWithBallsCount();
        return SaveLoadManager.getPlayedWithBallsCount() >= 10;
    }
}
