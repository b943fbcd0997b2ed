/*
 * Holds a level number in no, set per object.
 */
using UnityEngine;

public class Levels : MonoBehaviour {

	public int no;
}
