/*
 * Keeps this Image's sprite in step with the saved theme index, picking from Theme_sp on Start and
 * on each onThemeChanged that ThemeManager raises.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ThemeImage : Image
{
    public Sprite[] Theme_sp;

    protected override void Start()
    {
        // Subscribes on every Start; OnDestroy unsubscribes.
        ThemeManager.instance.onThemeChanged += setSprite;
        setSprite();
    }

    protected override void OnDestroy()
    {
        ThemeManager.instance.onThemeChanged -= setSprite;
        base.OnDestroy();
    }

   void setSprite()
    {
        GetComponent<Image>().sprite = Theme_sp[SaveLoadManager.getTheme()];
    }


}
