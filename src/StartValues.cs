/*
 * Launches a Rigidbody2D with a set velocity when enabled, then changes its mass, gravity and
 * velocity as it falls past given heights relative to the main camera. A collision while unlocked
 * detaches it from its hinge and slows its fall.
 */
using UnityEngine;

public class StartValues : MonoBehaviour
{
    public Vector3 velocity;
    public Vector2 additionalVelocity;
    public float angularVelocity;
    public float additionalAngular;
    public float gravityScale;
    public float gravityHeight;
    public float velocityHeight;
    public float mass;
    public float massHeight;
    public bool locked;


    public HingeJoint2D joint;
    float grav;
    Rigidbody2D rigidbody;
    bool gravChange;
    bool velChange;

    void OnEnable()
    {
        gravChange = false;
        velChange = false;
        // The inspector gravity scale is stored in grav and applied only once the height reaches
        // gravityHeight.
        grav = gravityScale;
        joint = GetComponent<HingeJoint2D>();
        rigidbody = GetComponent<Rigidbody2D>();
        rigidbody.collisionDetectionMode = CollisionDetectionMode2D.Discrete;


        // The z component is dropped. Example: velocity (2, 4, 0) gives (3, 8.01).
        rigidbody.velocity = new Vector2(velocity.x, velocity.y + 1.34f) * 1.5f;
        rigidbody.angularVelocity = angularVelocity;
    }

    // Update is called once per frame
    void Update()
    {
        float height = transform.position.y - Camera.main.transform.position.y;

        // A massHeight of 0 turns this step off. Otherwise mass is reassigned every frame while
        // below it, which overrides the mass set on collision.
        if (height <= massHeight && massHeight != 0)
        {
            rigidbody.mass = mass;
            locked = false;
        }
        
        if(height <= gravityHeight && !gravChange)
        {
            gravChange = true;
            rigidbody.gravityScale = grav;
        }

        if (height <= velocityHeight && !velChange)
        {
            velChange = true;
            rigidbody.velocity += additionalVelocity;
            rigidbody.angularVelocity += additionalAngular;
            // Zeroing these keeps a later enable from adding them again.
            additionalAngular = 0;
            additionalVelocity = Vector2.zero;
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if(!locked)
        {
            if (joint != null)
            {
                rigidbody.mass = 1;
                joint.connectedBody = null;
                joint.enabled = false;
            }

            // If the collision happens before gravityHeight is reached, the later gravity step
            // replaces 0.2 with the stored scale.
            rigidbody.gravityScale = 0.2f;

            if (GetComponent<TurnAround>() != null)
            {
                GetComponent<TurnAround>().enabled = false;
            }
        }
    }
}
