/*
 * Destroys its object once it moves right past x = 10, moves left past x = -10, or falls below y =
 * -20.
 */
using UnityEngine;

public class MDestroyer : MonoBehaviour {

	Rigidbody2D rigid;

	void Start () {
		rigid = GetComponent<Rigidbody2D>();
	}
	
	void Update () {
		
		if(rigid == null)
			return;

		if (rigid.velocity.x > 0 &&  transform.position.x > 10f || rigid.velocity.x < 0 && transform.position.x < -10f || transform.position.y < -20f)
		{
			Destroy(gameObject);
		}
	}
}
