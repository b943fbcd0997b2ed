/*
 * Fills the Text (or, if there is none, the TextMesh) on this object with the localized string for
 * KEY from LanguageHandler, then applies placeholder and formatting steps. Start, OnEnable and
 * every onLangSet event call setValue, which starts a coroutine that waits until
 * LanguageHandler.crnt_dic is set before writing. The season key also passes its localized value
 * to SaveLoadManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageText : MonoBehaviour
{
    public string KEY;
    public int X_val;
    public bool withBlank;
    
    // Start is called before the first frame update
    void Start()
    {
        // Subscribing here makes every later language change rewrite this text.
        LanguageHandler.onLangSet += setValue; 
        setValue();
    }

    public void setValue()
    {

        // Each call starts its own coroutine, so overlapping calls each write the text once the
        // dictionary exists.
        StartCoroutine(waitForSth());

    }

    private void OnEnable()
    {
        setValue();
    }

    IEnumerator waitForSth()
    {
        // Checked once per frame; nothing is written while the dictionary is still null.
        yield return new WaitUntil(() => LanguageHandler.crnt_dic != null);
        var txt = GetComponent<Text>();
        var txtMesh = GetComponent<TextMesh>();
        if (txt != null)
        {
            if (!string.IsNullOrEmpty(KEY))
            {
                txt.text = LanguageHandler.getValue(KEY);

            } else
            {
                txt.text = string.Empty;
            }

            // Runs before the X_val step so the X of "X%" becomes the price, not a number followed
            // by %.
            if (txt.text.Contains("X%"))
            {
                txt.text = txt.text.Replace("X%", Purchaser.getLocalPrice());
            }

            // Zero means no substitution; otherwise every X is replaced, e.g. "Win X coins" with 3
            // gives "Win 3 coins".
            if (X_val != 0)
            {
                txt.text = txt.text.Replace("X", X_val.ToString());
            }
            if (KEY == LanguageHandler.KEY_MISSION_COMPLETED)
            {
                txt.text = "(" + txt.text + ")";
            }
            if(KEY == LanguageHandler.KEY_SEASON)
            {
                SaveLoadManager.setSeason(LanguageHandler.getValue(KEY));
            }
            if(withBlank)
            {
                string output = string.Empty;
                // Puts one space between characters and none after the last, so "ABC" becomes "A B
                // C".
                for(int i = 0; i < txt.text.ToCharArray().Length; i++)
                {
                    output += (txt.text[i] + (i == (txt.text.ToCharArray().Length - 1) ? string.Empty : " ") );
                }
                txt.text = output;
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(KEY))
            {
                txtMesh.text = LanguageHandler.getValue(KEY);

            }
            else
            {
                txtMesh.text = string.Empty;
            }

            if (txtMesh.text.Contains("X%"))
            {
                txtMesh.text = txtMesh.text.Replace("X%", Purchaser.getLocalPrice());
            }
            if (X_val != 0)
            {
                txtMesh.text = txtMesh.text.Replace("X", X_val.ToString());
            }
            if (KEY == LanguageHandler.KEY_MISSION_COMPLETED)
            {
                txtMesh.text = "(" + txtMesh.text + ")";
            }
            if (KEY == LanguageHandler.KEY_SEASON)
            {
                SaveLoadManager.setSeason(LanguageHandler.getValue(KEY));
            }
            if(withBlank)
            {
                string output = string.Empty;
                for(int i = 0; i < txtMesh.text.ToCharArray().Length; i++)
                {
                    output += (txtMesh.text[i] + (i == (txtMesh.text.ToCharArray().Length - 1) ? string.Empty : " ") );
                }
                txtMesh.text = output;
            }
        }
    }
}
