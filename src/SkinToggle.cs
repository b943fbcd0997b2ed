/*
 * Each call to onToggleChange shows the balloon panel and the protector panel exactly when their
 * matching toggles are on.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinToggle : MonoBehaviour
{
    public Toggle tgl_balloon;
    public Toggle tgl_protector;
    public GameObject pnl_Balloon;
    public GameObject pnl_Protector;
    public void onToggleChange()
    {
        pnl_Balloon.SetActive(tgl_balloon.isOn);
        pnl_Protector.SetActive(tgl_protector.isOn);
    }
}
