/*
 * Drives one protector tile on the selection screen and applies the chosen protector to the touch
 * controller. Subclasses assign myRule in Start and call checkRule, which stores the result in
 * isDone and shows the lock image until it is true. onClick copies the tile sprite into the large
 * preview and sets up the shared select, subscription and ad buttons for this tile; the select
 * button calls onChoose only for unlocked tiles. onChoose saves no as "selectedProtector" and
 * calls the static setActive, which reads that preference back to set the controller's sprite,
 * scale and collider.
 */
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.Events;

using Soomla.Store;

using TMPro;
using DG.Tweening;

public class ProtectorSelectionPanel : MonoBehaviour
{

    public Image img_bigProtector;
    public Image img_baloon;
    public Image img_lock;

    public Text txt_progress;
    public string explanation;


    /// <summary>
    /// no indexes both the "selectedProtector" preference and the touch controller's properties
    /// array; a nonzero total becomes the X value of the progress text.
    /// </summary>
    public int no, total, process;

    public delegate bool mRule();
    public mRule myRule;

    public bool isSelected, isDone;

    public bool getWithAd;
    public bool getWithSubs;

    public void onClick()
    {
        Debug.Log("OnClick No :" + no);
        img_bigProtector.sprite = img_baloon.sprite;

        // A locked tile with an explanation key shows that key; otherwise the text is cleared.
        if (!string.IsNullOrEmpty(explanation) && !isDone)
        {
            txt_progress.gameObject.GetComponent<LanguageText>().KEY = explanation;

            if (total != 0)
                txt_progress.gameObject.GetComponent<LanguageText>().X_val = total;

            txt_progress.gameObject.GetComponent<LanguageText>().setValue();

        }
        else
        {

            txt_progress.text = string.Empty;
        }


        // The shared select button is enabled only for unlocked tiles.
        GameManager.instance.components.uiManager.btns.selectProtector.interactable = isDone;
        if (!IsSelected())
        {
            GameManager.instance.components.uiManager.btns.selectProtector.GetComponentInChildren<LanguageText>().KEY = LanguageHandler.KEY_SELECT;
        }
        else if (IsSelected())
        {
            GameManager.instance.components.uiManager.btns.selectProtector.GetComponentInChildren<LanguageText>().KEY = LanguageHandler.KEY_SELECTED;
        }
        

        // Listeners are cleared so that only this tile's onChoose runs when the shared button is
        // pressed.
        if (isDone)
        {
            GameManager.instance.components.uiManager.btns.selectProtector.onClick.RemoveAllListeners();
            GameManager.instance.components.uiManager.btns.selectProtector.onClick.AddListener(onChoose);
            txt_progress.text = string.Empty;

        }
        GameManager.instance.components.uiManager.btns.selectProtector.GetComponentInChildren<LanguageText>().setValue();

        // The subscription button shows only for subscription tiles, and only when no subscription
        // is active.
        if (getWithSubs && SaveLoadManager.hasSubscription())
        {
            GameManager.instance.components.uiManager.btns.buySubscriptionForProtector.gameObject.SetActive(false);
        }
        else if (getWithSubs && !SaveLoadManager.hasSubscription())
        {
            GameManager.instance.components.uiManager.btns.buySubscriptionForProtector.gameObject.SetActive(true);
        }
        else if (!getWithSubs)
        {
            GameManager.instance.components.uiManager.btns.buySubscriptionForProtector.gameObject.SetActive(false);
        }

        // The ad button shows only while getWithAd is set and ads remain for this protector; its
        // counter shows the remaining number.
        if (getWithAd && SaveLoadManager.getRemainingAdsForProtector(no) <= 0)
        {
            GameManager.instance.components.uiManager.btns.watchAdsForProtector.gameObject.SetActive(false);
        }
        else if (getWithAd && SaveLoadManager.getRemainingAdsForProtector(no) > 0)
        {
            GameManager.instance.components.uiManager.btns.watchAdsForProtector.gameObject.SetActive(true);
            GameManager.instance.components.uiManager.txts.adsRemainingForProtector.text = SaveLoadManager.getRemainingAdsForProtector(no).ToString();
            GameManager.instance.components.uiManager.btns.watchAdsForProtector.onClick.RemoveAllListeners();
            GameManager.instance.components.uiManager.btns.watchAdsForProtector.onClick.AddListener(() =>
            {
                AdManager.instance.reduceProtectorRemaining(no);

            });


        }
        else if (!getWithAd)
        {
            GameManager.instance.components.uiManager.btns.watchAdsForProtector.gameObject.SetActive(false);
        }

    }

    public void onChoose()
    {

        // Saved before setActive, which reads this preference to pick the properties entry.
        PlayerPrefs.SetInt("selectedProtector", no);
        Debug.Log("onChoose No :" + no);


        setActive(false);
        txt_progress.text = string.Empty;
        GameManager.instance.components.uiManager.btns.selectProtector.GetComponentInChildren<LanguageText>().KEY = LanguageHandler.KEY_SELECTED;
        GameManager.instance.components.uiManager.btns.selectProtector.GetComponentInChildren<LanguageText>().setValue();
    }




    /// <summary>
    /// Also updates the large preview when this tile is the saved protector, so a bulk re-check
    /// shows it.
    /// </summary>
    public bool checkRule()
    {
        Debug.Log("Checking No :" + no);
        if (myRule != null)
        {
           isDone= myRule();
        }

        img_lock.enabled = !isDone;
        if (IsSelected())
        {
            img_bigProtector.sprite = img_baloon.sprite;
        }
        return isDone;

    }

    public bool IsSelected()
    {
        // A missing key is written as 0, so protector 0 counts as selected on first run.
        if (!PlayerPrefs.HasKey("selectedProtector"))
        {
            PlayerPrefs.SetInt("selectedProtector", 0);
        }

        isSelected = PlayerPrefs.GetInt("selectedProtector") == no;
        return isSelected;
    }



    /// <summary>
    /// The stored preference must be a valid index into properties. The sprite is set with zero
    /// alpha, and the scale is uniform: a scale of 1.5 gives (1.5, 1.5, 1.5).
    /// </summary>
    public static void setActive(bool isContinue)
    {
        int n = PlayerPrefs.GetInt("selectedProtector");
        GameManager.instance.components.touchController.spriteRenderer.sprite
                  = GameManager.instance.components.touchController.properties[n].sprite;
        GameManager.instance.components.touchController.spriteRenderer.color = new Color(1, 1, 1, 0);


        GameManager.instance.components.touchController.trans.localScale = Vector3.one * GameManager.instance.components.touchController.properties[n].scale;

        // isCircle and isBox must match the collider's real type, because the as cast yields null
        // otherwise. A box gets radius on both axes, so 0.8 makes its size (0.8, 0.8).
        if (GameManager.instance.components.touchController.properties[n].isCircle)
            (GameManager.instance.components.touchController.properties[n].collider as CircleCollider2D).radius =
                GameManager.instance.components.touchController.properties[n].radius;

        if (GameManager.instance.components.touchController.properties[n].isBox)
            (GameManager.instance.components.touchController.properties[n].collider as BoxCollider2D).size =
                Vector2.one * GameManager.instance.components.touchController.properties[n].radius;

        // Every collider is disabled first, so only the chosen protector's collider stays enabled,
        // and it is recorded as activeCollider.
        foreach (Properties property in GameManager.instance.components.touchController.properties)
        {
            property.collider.enabled = false;
        }
        GameManager.instance.components.touchController.properties[n].collider.enabled = true;
        GameManager.instance.components.touchController.activeCollider = GameManager.instance.components.touchController.properties[n].collider;
        GameManager.instance.components.touchController.SetActive(isContinue, true);


    }

}
