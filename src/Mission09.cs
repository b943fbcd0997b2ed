/*
 * Rule copies SaveLoadManager.getPlayedWithBallsCount() into process and passes at 5 or more;
 * Start calls setActive when checkRule passes.
 */
using UnityEngine;

public class Mission09 : MissionRuler {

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
        return SaveLoadManager.getPlayedWithBallsCount() >= 5;
    }
}
