/*
 * Spawns 15 small squares one after another, about 0.7 s apart. Each appears at a random x within
 * 5 units of this object and 5 units below it, falls at the background's default scroll rate and
 * spins at a random speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Level9 : MonoBehaviour {

    public GameObject squarePrefab;

    private int count;

	// Use this for initialization
	void Start ()
    {
        count = 15;

        StartCoroutine(spawn());
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    private IEnumerator spawn()
    {
        GameObject square = Instantiate(squarePrefab);
        square.transform.localScale = Vector3.one * 0.3f;
        square.transform.position = transform.position + Vector3.right * Random.Range(-5f, 5f) + Vector3.down * 5f;
        square.name = transform.name;

        Rigidbody2D rigidbody = square.transform.GetComponent<Rigidbody2D>();
        // 1.34 * 1.5 matches the background's default scroll; after 0.1 s the velocity is set
        // again along with the spin.
        rigidbody.velocity = Vector2.down * 1.34f * 1.5f;

        yield return new WaitForSeconds(0.1f);

        rigidbody.velocity = Vector2.down * 1.34f * 1.5f;
        rigidbody.angularVelocity = Random.Range(-600f, 600f);

        yield return new WaitForSeconds(0.6f);

        count--;

        // Each pass starts a new coroutine for the next square, and the chain ends when count
        // reaches 0.
        if(count > 0)
        {
            StartCoroutine(spawn());
        }
    }
}
