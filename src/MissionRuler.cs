/*
 * Mission tile that runs its assigned predicate in checkRule and shows sprite_reward when it
 * passes, or the manager's shared inactive sprite otherwise. IsSelected compares no with the
 * "selectedChar" preference and writes 0 when the key is missing.
 */
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.Events;

using Soomla.Store;

using TMPro;
using DG.Tweening;

public class MissionRuler : MonoBehaviour
{

    public delegate bool mRule();
    public mRule myRule;
    public int no, total, process;

    public bool isSelected, isDone;
    public Color color = Color.white;

    public Image img_baloon;
    public Image img_bg;
    public Image img_check;
    public Sprite sprite_reward;

    public string explanation;
    public Text txt_progress;




    public bool checkRule()
    {

        // A null rule keeps the previous isDone.
        if (myRule != null)
            isDone = myRule();
        if (!isDone)
        {
            // Needs MissionManager.instance to be set.
            img_baloon.sprite = MissionManager.instance.sp_inactiveBaloon;
        }

        else
        {
            img_baloon.sprite = sprite_reward;
        }
        return isDone;
    }

    public bool IsSelected()
    {
        if (!PlayerPrefs.HasKey("selectedChar"))
        {
            PlayerPrefs.SetInt("selectedChar", 0);
        }

        isSelected = PlayerPrefs.GetInt("selectedChar") == no;
        return isSelected;
    }



    public void setActive()
    {




    }

    public void onClick()
    {


    }


}
