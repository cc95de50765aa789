/*
 * Shop panel that sets its looping vertical list's row count from
 * ShopTicketManager.Instance.ShopNum, hides DControlObj, and hides itself when Back is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyDiamond : MonoBehaviour {

    public Button Back;
	public GameObject DControlObj;
	public LoopVerticalScrollRect VerticalScrollRect;
	// Use this for initialization
	void Awake () {
        DControlObj.SetActive(false);
        Back.onClick.AddListener(CloseList);
		VerticalScrollRect.totalCount = ShopTicketManager.Instance.ShopNum;
    }

    void CloseList()
    {
        gameObject.SetActive(false);
    }
}
