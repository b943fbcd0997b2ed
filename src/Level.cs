/*
 * When enabled, looks up bg and txt_level among the children if they were not assigned, then sets
 * bg's position and its sorting order.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    public int number;
    public SpriteRenderer bg;
    public TextMesh txt_level;

    private void OnEnable()
    {
        if (bg == null)
        {
            bg = transform.Find("LevelBack").GetComponent<SpriteRenderer>();
            bg.transform.localPosition = Vector3.zero;
            bg.sortingOrder = 10;
        }
        if (txt_level == null)
        {
            txt_level = GetComponentInChildren<TextMesh>();
            bg.transform.localPosition = Vector3.down * 10 + Vector3.down * 2;
        }
    }
}
