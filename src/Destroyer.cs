/*
 * Schedules enemy and wall objects for delayed destruction when they touch this object while
 * moving away from the play area. What counts as moving away depends on where this object sits.
 * Right of the world origin, rightward motion counts; left of it, leftward motion; below the main
 * camera, downward motion. Triggers handle both enemies (destroyed after 2 seconds) and walls
 * (after 5 seconds), while solid collisions handle enemies only.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour
{
private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag =="Enemy")
        {
            try
            {
                // A destroyer at exactly x = 0 passes neither horizontal check. Example: at x = 8,
                // an enemy with velocity (3, -1) is moving right and is destroyed after 2 seconds,
                // while one with velocity (-3, -1) is left alone by this check.
                if (transform.position.x > 0)
                {
                    if (collision.gameObject.GetComponent<Rigidbody2D>().velocity.x > 0)
                    {
                        Destroy(collision.gameObject, 2);
                    }
                }

                if (transform.position.x < 0)
                {
                    if (collision.gameObject.GetComponent<Rigidbody2D>().velocity.x < 0)
                    {
                        Destroy(collision.gameObject, 2);
                    }
                }

                // The vertical test uses position relative to the main camera, so it moves with
                // the camera. Several checks can match at once, and each one schedules the same
                // delayed destroy.
                if (transform.position.y - Camera.main.transform.position.y < 0)
                {
                    if (collision.gameObject.GetComponent<Rigidbody2D>().velocity.y < 0)
                    {
                        Destroy(collision.gameObject, 2 );
                    }
                }
            }
            catch(System.Exception e)
            {
                // Any exception in the checks above lands here and is only logged with the
                // object's name. A missing Rigidbody2D on the other object is one such case.
                Debug.Log("NO RIGID BODY FOR :" + collision.gameObject.name);
            }
        }

        if (collision.gameObject.tag == "Wall")
        {
            try
            {
                if (transform.position.x > 0)
                {
                    if (collision.gameObject.GetComponent<Rigidbody2D>().velocity.x > 0)
                    {
                        Destroy(collision.gameObject, 5);
                    }
                }

                if (transform.position.x < 0)
                {
                    if (collision.gameObject.GetComponent<Rigidbody2D>().velocity.x < 0)
                    {
                        Destroy(collision.gameObject, 5);
                    }
                }

                if (transform.position.y - Camera.main.transform.position.y < 0)
                {
                    if (collision.gameObject.GetComponent<Rigidbody2D>().velocity.y < 0)
                    {
                        Destroy(collision.gameObject, 5);
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.Log("NO RIGID BODY FOR :" + collision.gameObject.name);
            }
        }
    }
    void OnCollisionEnter2D (Collision2D collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
            if (transform.position.x > 0)
            {
                if (collision.gameObject.GetComponent<Rigidbody2D>().velocity.x > 0)
                {
                    Destroy(collision.gameObject, 2);
                }
            }

            if (transform.position.x < 0)
            {
                if (collision.gameObject.GetComponent<Rigidbody2D>().velocity.x < 0)
                {
                    Destroy(collision.gameObject, 2);
                }
            }

            if (transform.position.y - Camera.main.transform.position.y < 0)
            {
                if (collision.gameObject.GetComponent<Rigidbody2D>().velocity.y < 0)
                {
                    Destroy(collision.gameObject, 2);
                }
            }
        }
    }
}
