/*
 * Counts down a continue offer, shrinking the image fill and showing the remaining value, then
 * opens the menu with an interstitial at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class contiunieTimer : MonoBehaviour {

    Text text;
    Image img;
    float time;
    float max = 10;
	void Start () {
        text = transform.Find("Time").GetComponent<Text>();
        img = GetComponent<Image>();
        time = max;
	}
	
	// Update is called once per frame
	void Update () {
        calculate();
	}

    void calculate() {
        time -= Time.deltaTime * 1000f;
        // The fill is the remaining share, so a time of 5 out of 10 gives 0.5.
        float x = time / max;
        img.fillAmount = x;
        text.text = time.ToString("F0");
        if (time <= 0)
        {
            GameUIController.instance.openMenuWithInterstitial();
        }
    }
}
