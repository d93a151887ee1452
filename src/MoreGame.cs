/*
 * Wires the popup's two buttons at Start: one forwards to ManagerController.MoreGame2, which opens
 * an external page, and the other hides the popup.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class MoreGame : MonoBehaviour {

    public static MoreGame Ins;
    public Button BtnMoreGame;
    public Button BtnExit;
    public Text Description;
    void Awake()
    {
        Ins = this;
    }
    void Start () {
        BtnMoreGame.onClick.AddListener(MoreGane);
        BtnExit.onClick.AddListener(HidePopup);
    }

    public void MoreGane()
    {
        ManagerController.Ins.MoreGame2();
    }
	public void HidePopup()
    {
        gameObject.SetActive(false);
    }
    
    private void OnEnable()
    {
    }

}
