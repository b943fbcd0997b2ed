/*
 * On Awake, fits a portrait layout to screens narrower than 750x1334 by uniformly shrinking every
 * direct child and lowering TopContainer 70 units; the factor stays in public static scale.
 */
using UnityEngine;
using DG.Tweening;

public class IphoneXScaler : MonoBehaviour
{
    public static float scale = 1;

    public GameObject top;
    Vector3 leftPos, rightPos;

    void Awake()
    {
        scaleScreen();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void scaleScreen()
    {
        float targetAspect = 750f / 1334f;
        float aspect = (float)Screen.width / Screen.height;
        top = transform.Find("TopContainer").gameObject;        

        // Screens as wide or wider change nothing, and scale stays 1.
        if (aspect < targetAspect)
        {
            top.transform.localPosition += Vector3.down * 70;
            // For 1125x2436, 0.462 / 0.562 gives scale ≈ 0.82.
            scale = aspect / targetAspect;
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject g = transform.GetChild(i).gameObject;
                g.transform.localScale = Vector3.one * scale;
            }
        }
    }
}
