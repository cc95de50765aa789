/*
 * Holds the scene references for the capsule-machine screen, which GashaponUI and GachaManager
 * read and toggle. On Awake it hides the full-list panel and the prize panel, so the screen opens
 * on the machine view.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaView : MonoBehaviour
{
    [Header("標題列")]
    public Text UIName;
    public Button BackBtn;
    [Header("個人資訊")]
    public Text Money;
    public Text Gold;
    public Text StarPoint;
    public Button ExchangeGold;
    public Button GoShop;
    public Button Btn_R;
    public Button Btn_L;
    public Button ViewBtn;
    [Header("機台內容")]
    public RawImage AD;
    public RawImage Machine;
    public Image CostOne_Icon;
    public Text CostOne_Money;
    public Button BtnOne;
    public Image CostTen_Icon;
    public Text CostTen_Money;
    public Button BtnTen;
    public Text Name;
    public Text ColdTime;
    public Text Amount;
    /// <summary>
    /// Seven featured slots, filled by GachaManager.SetData from prize FlagshipIdx 1 to 7; the
    /// three arrays after it must keep the same length.
    /// </summary>
    public GameObject[] G_Items = new GameObject[7];
    public Image[] G_ItemPic = new Image[7];
    public Image[] G_ItemDoll = new Image[7];
    public Text[] G_ItemText = new Text[7];
    [Header("查看全部")]
    public GameObject G_List;
    public GameObject ic_ScrollItem;
    public LoopVerticalScrollRect ic_ScrollRect;
    public GameObject G_Get;
    public GameObject GetOne;
    public GameObject GetTen;
    public Button BtnSkip;
    public Button BtnPanel;
    public Image[] O_Light = new Image[2];
    /// <summary>
    /// Eleven slots for the grid of a multi-item result, indexed by draw order.
    /// </summary>
    public Image[] T_Pic = new Image[11];
    public Image[] T_Doll = new Image[11];
    public Image[] T_New = new Image[11];
    public Text[] T_Name = new Text[11];
    public Button BtnOne_Repeat;
    public Button BtnTen_Repeat;
    public Button BtnOne_Receive;
    public Button BtnTen_Receive;
    [Header("得獎資訊")]
    public Image O_Pic;
    public Image O_Doll;
    public Image O_New;
    public Text O_Name;
    public GameObject Light_eu_040;
    public Animator eu_039;

    void Awake()
    {
        G_List.SetActive(false);
        G_Get.SetActive(false);
    }
}
