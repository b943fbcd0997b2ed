/*
 * Scrolls a container of background tiles downward while the game runs and stacks new tiles above
 * it. Each tile gets a random colour, and its Grad strip takes the previous tile's colour so
 * neighbouring tiles blend. Only the first instance registers; later copies destroy their own
 * GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundController : MonoBehaviour
{
	public static BackgroundController instance;
	/// <summary>
	/// Shared scroll speed in units per second. Update multiplies it by 1.5, so the default 1.34
	/// moves the container about 2.01 units per second.
	/// </summary>
	public static float speed = 1.34f;
	public GameObject backgroundPrefab;

	private Coroutine spawning;
	/// <summary>
	/// Colour for the next tile's Grad strip. It starts as a fixed pink in Awake and then carries
	/// the previous tile's top colour.
	/// </summary>
	private Color bottom;
	private Color top;
	/// <summary>
	/// Count of tiles spawned so far. It sets each tile's height and picks odd tiles for the border
	/// roll.
	/// </summary>
	private int index;
	
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);
		}

		index = 0;
		bottom = EvnelorUtils.Color(243, 207, 212);
	}

    void Update()
    {
		if (GameController.running)
		{
			transform.position += Vector3.down * Time.deltaTime * BackgroundController.speed * 1.5f;
		}
    }

	public void stop() 
	{
	}

	public void start()
	{
	}

	public void spawnBackground()
	{
		// Instantiate
		GameObject temp = Instantiate(backgroundPrefab);
		temp.transform.SetParent(transform);
		// The local offset grows by 12 per tile, so index 0 sits at 12.83 and index 1 at 24.83
		// above the scrolling parent.
		temp.transform.localPosition = Vector3.up * (12.83f + 12 * index);

		temp.transform.Find("Grad").GetComponent<SpriteRenderer>().color = bottom;

		top = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));

		// Aply
		temp.GetComponent<SpriteRenderer>().color = top;

		bottom = top;

		// Border
		if (index % 2 == 1) {
			// Random.Range(0, 5) returns 0 to 4, so about one in five odd tiles gets both borders,
			// a red body, a red Grad strip and a fresh random bottom colour for the next tile.
			int rando = Random.Range(0, 5);
			if (rando == 0)
			{
				temp.transform.Find("TopBorder").gameObject.SetActive(true);
				bottom = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
				temp.GetComponent<SpriteRenderer>().color = EvnelorUtils.Color(230, 88, 82);
			}
			if (rando == 0)
			{
				temp.transform.Find("BotBorder").gameObject.SetActive(true);
				temp.transform.Find("Grad").GetComponent<SpriteRenderer>().color = EvnelorUtils.Color(230, 88, 82);
			}
		}
		
		index++;

		// Remove old backgrounds
		for(int i = 0; i < transform.childCount; i++)
		{
			GameObject bg = transform.GetChild(i).gameObject;
			// Tiles whose world y drops below -20 are destroyed. Destroy takes effect at the end
			// of the frame, so childCount and the loop indices do not shift during this loop.
			if (bg.transform.position.y < -20)
			{
				Destroy(bg);
			}
		}
	}

	// Every 18 seconds
	IEnumerator spawner()
	{
		while(true)
		{
			spawnBackground();
			yield return new WaitForSeconds(18f);
		}
	}
}
