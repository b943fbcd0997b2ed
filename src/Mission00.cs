/*
 * Registers an always-true rule, then Start calls setActive whenever checkRule passes.
 */
using UnityEngine;

public class Mission00 : MissionRuler {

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
        return true;
    }
}
