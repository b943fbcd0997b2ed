/*
 * Coordinates the balloon and protector selection screens. Awake stores the first instance,
 * replaces the static balloon list with an empty one and runs checkRules. checkRules walks the
 * BalloonSelectionPanel and ProtectorSelectionPanel children of the two content containers and
 * re-evaluates each lock. Select and the getCurrent methods read and write the same "selectedChar"
 * and "selectedProtector" preferences that the panels compare against.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;



public class MissionManager : MonoBehaviour
{
    public static string KEY_MISSION = "mission";
    public static MissionManager instance;
    public GameObject[] protectors;

    public static List<BalloonSelectionPanel> listMissions_balloon;

    public RectTransform content_ballon;
    public RectTransform content_protector;
    public HorizontalScrollSnap hss;

    public Text txt_explanation;
    public Text txt_process;

    public Text txt_select;

    public Button btn_select;
    public GameObject pnl_mission;
    public GameObject pnl_balloonSelection;

    public Texture2D[] baloonsNew;
    public Texture2D[] protectorNew;

    public Sprite sp_selectedBtn;
    public Sprite sp_selectBtn;

    public Sprite sp_inactiveBaloon;


    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }



        listMissions_balloon = new List<BalloonSelectionPanel>();


        checkRules();

    }
    /// <summary>
    /// -1 means no specific tile. With both at -1, every tile is re-checked. checkRules(3)
    /// re-checks all balloons and calls onClick on balloon 3, so the shared buttons show that
    /// balloon. Passing both indices matches no branch and checks nothing.
    /// </summary>
    public void checkRules(int checkSpecificBalloon = -1, int checkSpecificProtector = -1)
    {
        if (checkSpecificBalloon == -1 && checkSpecificProtector == -1)
        {
            // GetComponentsInChildren without arguments skips inactive objects, so hidden tiles
            // are not re-checked.
            foreach (BalloonSelectionPanel balloon in content_ballon.gameObject.GetComponentsInChildren<BalloonSelectionPanel>())
            {

                balloon.checkRule();


            }
            foreach (ProtectorSelectionPanel protector in content_protector.gameObject.GetComponentsInChildren<ProtectorSelectionPanel>())
            {

                protector.checkRule();


            }
        }
        if (checkSpecificBalloon != -1 && checkSpecificProtector == -1)
        {
            foreach (BalloonSelectionPanel balloon in content_ballon.gameObject.GetComponentsInChildren<BalloonSelectionPanel>())
            {

                balloon.checkRule();
                if (checkSpecificBalloon == balloon.no)
                {
                    balloon.onClick();
                }
            }
        }
        else if (checkSpecificBalloon == -1 && checkSpecificProtector != -1)
        {
            foreach (ProtectorSelectionPanel protector in content_protector.gameObject.GetComponentsInChildren<ProtectorSelectionPanel>())
            {

                protector.checkRule();
                Debug.Log("Controlling num:" + checkSpecificProtector);
                if (checkSpecificProtector == protector.no)
                {
                    protector.onClick(); 
                }
            }
        }

    }

    void Start()
    {

       
    }


    public void setValues()
    {
        int n = hss._currentPage;
    }
    public void ScrollEndEvt()
    {

    }


    /// <summary>
    /// Static helper; it needs instance to have been set by Awake first.
    /// </summary>
    public static void setText(string s)
    {

        instance.txt_explanation.text = s;
    }

    public static void setButtonSelected()
    {
        instance.btn_select.interactable = false;
        instance.btn_select.image.sprite = instance.sp_selectedBtn;
        
    }

    /// <summary>
    /// Re-checks every lock each time the panel opens, so conditions met since the last check show
    /// as unlocked.
    /// </summary>
    public void OpenMissonsPanel()
    {
        pnl_balloonSelection.SetActive(true);
        checkRules();
    }





    /// <summary>
    /// Serializable so these nested sprite arrays can be edited in the inspector.
    /// </summary>
    [System.Serializable]
    public class BalloonSprites
    {
        public Balloon[] baloons;
    }
    [System.Serializable]
    public class Balloon
    {
        public Sprite[] sp;
    }

    /// <summary>
    /// Uses the scroll snap's current page as the balloon number, so the page order must match the
    /// balloon numbering. It then re-checks the listed panels and increments the played count for
    /// that balloon.
    /// </summary>
    public void Select()
    {
        int n = hss._currentPage;
        PlayerPrefs.SetInt("selectedChar",n);
        Debug.Log("selected ::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::");
        Debug.Log(n);
        btn_select.image.sprite = sp_selectedBtn;


        foreach (BalloonSelectionPanel panel in listMissions_balloon)
        {
            panel.checkRule();
        }
        SaveLoadManager.increasePlayedBallsCount(n);
    }

    /// <summary>
    /// If no differs from the stored selection, it becomes the stored selection; either way
    /// baloonsNew[no] is returned. With 2 stored and no 5, it saves 5 and returns entry 5. no must
    /// be a valid index.
    /// </summary>
    public Texture2D getCurrentBalloon(int no)
    {
        if (PlayerPrefs.GetInt("selectedChar", 0) == no)
        {
            return baloonsNew[PlayerPrefs.GetInt("selectedChar", 0)];
        }
        else
        {
            PlayerPrefs.SetInt("selectedChar", no);
            return baloonsNew[PlayerPrefs.GetInt("selectedChar", 0)];
        }

    }

    /// <summary>
    /// Same as getCurrentBalloon, but for "selectedProtector" and protectorNew.
    /// </summary>
    public Texture2D getCurrentProtector(int no)
    {
        if (PlayerPrefs.GetInt("selectedProtector", 0) == no)
        {
            return protectorNew[PlayerPrefs.GetInt("selectedProtector", 0)];
        }
        else
        {
            PlayerPrefs.SetInt("selectedProtector", no);
            return protectorNew[PlayerPrefs.GetInt("selectedProtector", 0)];
        }

    }

}
