/*
 * Drives one balloon tile on the selection screen. checkRule runs the tile's unlock predicate,
 * stores the result in isDone and shows the lock image until it is true. onClick copies the tile's
 * sprite into the large preview and sets up the shared select, subscription and ad buttons for
 * this tile. The select button calls onChoose only for unlocked tiles, and onChoose stores no
 * under the "selectedChar" preference that IsSelected compares against. onClick reads isDone, so
 * checkRule must run first for the buttons to be right.
 */
using LitJson;
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.Events;

using Soomla.Store;

using TMPro;
using DG.Tweening;

public class BalloonSelectionPanel : MonoBehaviour
{

    public Image img_bigBaloon;
    public Image img_baloon;
    public Image img_lock;
    
    public Text txt_progress;
    public string explanation;

    
    /// <summary>
    /// no is the balloon index that is compared with "selectedChar" and passed to the ad counters;
    /// a nonzero total is passed into the progress text as its X value.
    /// </summary>
    public int no = 0, total, process;
    
    public delegate bool mRule();
    /// <summary>
    /// Unlock predicate; while it is null, checkRule leaves isDone at its current value.
    /// </summary>
    public mRule myRule;

    public bool isSelected, isDone;

    public bool getWithAd;
    public bool getWithSubs;

    public WavySprite wavySprite;




    public void onClick()
    {
        Debug.Log("OnClick No :" + no);

        img_bigBaloon.sprite = img_baloon.sprite;

        // A locked tile with an explanation key shows that key as its progress text; an unlocked
        // tile, or one with no key, gets an empty text.
        if (!string.IsNullOrEmpty(explanation) && !isDone)
        {
            txt_progress.gameObject.GetComponent<LanguageText>().KEY = explanation;

            if(total != 0)
            txt_progress.gameObject.GetComponent<LanguageText>().X_val = total;
            
            txt_progress.gameObject.GetComponent<LanguageText>().setValue();
            
        }
        else
        {
            txt_progress.text = string.Empty;
        }


        // Every tile shares this select button, so each click enables or disables it for the
        // clicked tile, and a locked balloon cannot be chosen.
        GameManager.instance.components.uiManager.btns.selectBalloon.interactable = isDone;
        if (!IsSelected())
        {
            GameManager.instance.components.uiManager.btns.selectBalloon.GetComponentInChildren<LanguageText>().KEY = LanguageHandler.KEY_SELECT;
        }
        else if (IsSelected())
        {
            GameManager.instance.components.uiManager.btns.selectBalloon.GetComponentInChildren<LanguageText>().KEY = LanguageHandler.KEY_SELECTED;
            txt_progress.text = string.Empty;

        }
        


        // Clearing the listeners first leaves only this tile's onChoose attached; without this,
        // each clicked tile would add another handler.
        if (isDone)
        {
            GameManager.instance.components.uiManager.btns.selectBalloon.onClick.RemoveAllListeners();
            GameManager.instance.components.uiManager.btns.selectBalloon.onClick.AddListener(onChoose);
            txt_progress.text = string.Empty;

        }

        GameManager.instance.components.uiManager.btns.selectBalloon.GetComponentInChildren<LanguageText>().setValue();

        if (getWithSubs && SaveLoadManager.hasSubscription())
        {
            GameManager.instance.components.uiManager.btns.buySubscriptionForBalloon.gameObject.SetActive(false);
        }
        else if (getWithSubs && !SaveLoadManager.hasSubscription())
        {
            GameManager.instance.components.uiManager.btns.buySubscriptionForBalloon.gameObject.SetActive(true);
        }
        else if (!getWithSubs)
        {
            GameManager.instance.components.uiManager.btns.buySubscriptionForBalloon.gameObject.SetActive(false);
        }

        // The ad button shows only while getWithAd is set and ads remain for this balloon; with 3
        // remaining, the counter reads "3".
        if (getWithAd && SaveLoadManager.getRemainingAdsForBalloon(no) <= 0)
        {
            GameManager.instance.components.uiManager.btns.watchAdsForBalloon.gameObject.SetActive(false);
        }
        else if (getWithAd && SaveLoadManager.getRemainingAdsForBalloon(no) > 0)
        {
            GameManager.instance.components.uiManager.btns.watchAdsForBalloon.gameObject.SetActive(true);
            GameManager.instance.components.uiManager.txts.adsRemainingforBalloon.text = SaveLoadManager.getRemainingAdsForBalloon(no).ToString();
            GameManager.instance.components.uiManager.btns.watchAdsForBalloon.onClick.RemoveAllListeners();
            GameManager.instance.components.uiManager.btns.watchAdsForBalloon.onClick.AddListener(() =>
            {
                // The lambda reads this tile's no, so each press counts against this balloon.
                AdManager.instance.reduceBalloonRemaining(no);
                
            });

            
        }
        else if (!getWithAd)
        {
            GameManager.instance.components.uiManager.btns.watchAdsForBalloon.gameObject.SetActive(false);
        }


    }

    public void onChoose()
    {

        PlayerPrefs.SetInt("selectedChar", no);
        
        Debug.Log("XXXXXXXXXXXXXX");
        GameManager.instance.components.uiManager.btns.selectBalloon.GetComponentInChildren<LanguageText>().KEY = LanguageHandler.KEY_SELECTED;
        GameManager.instance.components.uiManager.btns.selectBalloon.GetComponentInChildren<LanguageText>().setValue();

        GameManager.instance.components.touchController.SetActive(false, true);

    }



    /// <summary>
    /// Also refreshes the big preview when this tile is the saved selection, so a bulk re-check
    /// shows the current balloon.
    /// </summary>
    public bool checkRule()
    {
        Debug.Log("Checking No :" + no);
        if (myRule != null)
        {
            isDone = myRule();
        }

        img_lock.enabled = !isDone;
        if (IsSelected())
        {
            img_bigBaloon.sprite = img_baloon.sprite;
        }
        return isDone;

    }

    /// <summary>
    /// Writes a default of 0 when the key is missing, so balloon 0 counts as selected on first run;
    /// the result is also cached in isSelected.
    /// </summary>
    public bool IsSelected()
    {
        if (!PlayerPrefs.HasKey("selectedChar"))
        {
            PlayerPrefs.SetInt("selectedChar", 0);
        }

        isSelected = PlayerPrefs.GetInt("selectedChar") == no;
        return isSelected;
    }



    protected void setActive()
    {
        



    }

}
