/*
 * Rule copies the saved best score into process and passes at 2000 or more; Start then calls
 * setActive.
 */
using UnityEngine;

public class Mission03 : MissionRuler {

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
        process = SaveLoadManager.getBest();
        return SaveLoadManager.getBest() >= 2000;
    }
}
