/*
 * Static helpers that turn hex strings and 0–255 channel values into Unity colors, change only the
 * alpha of UI Text, Image and SpriteRenderer colors, and load scenes by name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Globalization;

public class EvnelorUtils {

    public static float defaultTimescale = 0.01f;
    
    /// <summary>
    /// Hex strings with no prefix; Spawner uses entry i-1 for level i, so the order of entries
    /// matters.
    /// </summary>
    public static string[] colors = new string[] { "EE4035", "0392CF", "5bc0de", "7bc043", "5bc0de", "0392cf", "43c049", "f3d636", "ee3587", "03cfa6", "FF5B77", "f3d636", "5bc0de", "ee4035", "ee3587", "0392cf", "5bc0de", "7bc043", "43c049", "ee4035", "7bc043", "f37736", "5bc0de", "98a1fd", "ee4035", "0392CF", "002633", "C0437B", "EE4035", "5bc0de", "7BC043", "FDC298", "ee9d35", "F33653", "5BC0DE", "7736F3", "F33653", "CF4003", "EE9D35","3e477e", "002633", "444444"};

    public EvnelorUtils() {
    }

    public static Color Color(int r, int g, int b) {
        // Divides each channel by 255f, so 255, 128, 0 gives about 1, 0.502, 0, with alpha left at
        // 1.
        return new Color(r / 255f, g / 255f, b / 255f);
    }

    public static void changeAlpha(Text txt, float alpha) {
        // Color is a struct, so it is copied, edited and written back; setting txt.color.a
        // directly would not compile.
        Color temp = txt.color;
        temp.a = alpha;
        txt.color = temp;
    }

    public static void changeAlpha(Image image, float alpha) {
        Color temp = image.color;
        temp.a = alpha;
        image.color = temp;
    }

    public static void changeAlpha(SpriteRenderer image, float alpha) {
        Color temp = image.color;
        temp.a = alpha;
        image.color = temp;
    }

    public static void openScene(string name) {
        SceneManager.LoadScene(name);
    }

    public static Color HexToColor(string hex) {
        // Expects six or eight hex digits and no '#'; "FF800040" gives 255, 128, 0 with alpha 64,
        // while six digits keep alpha 255.
        var r = int.Parse(hex.Substring(0, 2), NumberStyles.AllowHexSpecifier);
        var g = int.Parse(hex.Substring(2, 2), NumberStyles.AllowHexSpecifier);
        var b = int.Parse(hex.Substring(4, 2), NumberStyles.AllowHexSpecifier);
        var a = 255;
        if (hex.Length > 6) {
            a = int.Parse(hex.Substring(6, 2), NumberStyles.AllowHexSpecifier);
        }
        return new Color32((byte)r, (byte)g, (byte)b, (byte)a);
    }
}
