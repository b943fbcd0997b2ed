/*
 * Trigger bars flagged left, right or bottom destroy Enemy-tagged objects only while their
 * Rigidbody2D moves toward that bar's side, so objects moving the other way pass through. The
 * bottom bar also removes downward-moving Wall objects after 9 seconds.
 */
using UnityEngine;

public class DestroyerBars : MonoBehaviour {

    public bool isLeft;
    public bool isRight;
    public bool isBottom;

	void OnTriggerEnter2D(Collider2D col) {

        if (col.gameObject.tag == "Enemy")
        {
            // The flags are tested in the order left, right, bottom, so only the first true flag
            // applies.
            if (isLeft)
            {
                if (col.gameObject.GetComponent<Rigidbody2D>().velocity.x < 0)
                    Destroy(col.gameObject);
            }
            else if (isRight)
            {
                if (col.gameObject.GetComponent<Rigidbody2D>().velocity.x > 0)
                    Destroy(col.gameObject);
            }
            else if(isBottom)
            {
                if (col.gameObject.GetComponent<Rigidbody2D>().velocity.y < 0)
                    Destroy(col.gameObject);
            }
        } else if ( col.gameObject.tag == "Wall" && isBottom)
        {
            if (col.gameObject.GetComponent<Rigidbody2D>().velocity.y < 0)
                Destroy(col.gameObject, 9f);
        }
		 
	}
}
