/*
 * Holds the single ThemeManager and its change callback; setTheme saves the index first, so
 * handlers reading SaveLoadManager.getTheme see the new value.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ThemeManager : MonoBehaviour
{
    public static ThemeManager instance;

    public delegate void OnThemeChanged();
    public OnThemeChanged onThemeChanged;


    private void Awake() {

        if (instance == null) {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }



    public void setTheme(int i) {
        SaveLoadManager.setTheme(i);
        onThemeChanged();
    }
}
