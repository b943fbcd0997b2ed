/*
 * Adds to a distance score while running and shows it, and fades in the level and score read-outs
 * at round start. Score is static and kept on a continue; startScore resets the score and
 * Spawner's level progress only for a new round.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScoreController : MonoBehaviour {

	public static ScoreController instance = null;
	public static float score = 0.0f;

	public GameObject scoreObject;
	public GameObject levelObject;
	public GameObject levelText;

    private Text scoreText;
	private float speed = 0.75f;

	public bool running = false;
    
    void Awake ()
	{
		// The score display object is kept across scene loads.
		DontDestroyOnLoad(scoreObject);
        instance = this;
        running = false;
        scoreText = scoreObject.transform.Find("Score").GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update ()
	{
        
		if (running)
		{
			// Score grows by 0.75 * 11 = 8.25 per second of scaled time, about 9.9 per real second
			// at the 1.2 time scale GameController sets.
			score += speed * Time.deltaTime * 11;
			scoreText.text = score.ToString("F0");
		}
	}

	// For tutorial first time and fast forward
	public void enableScore()
	{
		Movements.instance.startFadeIn(levelObject.transform.Find("LVL").gameObject, 0.2f, 1.0f);
		// Labels and lines fade to alpha 150/255 (about 0.59), and values fade to full.
		Movements.instance.startFadeIn(levelObject.transform.Find("Line").gameObject, 0.2f, 150f/255f);
		Movements.instance.startFadeIn(levelObject.transform.Find("Level").gameObject, 0.2f, 150f/255f);
		Movements.instance.startFadeIn(scoreObject.transform.Find("Score").gameObject, 0.2f, 1.0f);
		Movements.instance.startFadeIn(scoreObject.transform.Find("Line").gameObject, 0.2f, 150f/255f);
		Movements.instance.startFadeIn(scoreObject.transform.Find("Distance").gameObject, 0.2f, 150f/255f);
    }

	public void startScore()
	{	
		if (!GameController.continued)
		{
			score = 0;
			Spawner.levelCount = 0;
			Spawner.lastIndex = 0;
			Spawner.doneLevels = new List<int>();
		}

		// The level count is clamped to 0..55 and shown out of 40.
		levelText.GetComponent<Text>().text = Mathf.Clamp(Spawner.levelCount,0, 55).ToString() + " /40";
		scoreText.text = score.ToString("F0");
		running = true;
	}

	public void stopScore()
	{
		running = false;
	}
}
