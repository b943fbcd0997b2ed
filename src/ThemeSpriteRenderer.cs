/*
 * Is an Image, but writes the themed sprite from Theme_sp to the SpriteRenderer on the same
 * object, on Start and on each onThemeChanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemeSpriteRenderer : Image
{
    public Sprite[] Theme_sp;

    protected override void Start()
    {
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
        GetComponent<SpriteRenderer>().sprite = Theme_sp[SaveLoadManager.getTheme()];
    }
}
