/*
 * Holds parallel arrays indexed by mission slot. JayBarUI bounds its loop by ic_Item.Length, so
 * ic_Desc, ic_Progress, ic_Reward and ic_Get must be at least that long.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 酒吧任務畫面物件：每日任務與成就共用一排任務格
/// </summary>
public class JayBarView : MonoBehaviour
{
    public Button BackBtn;
    public Toggle DailyTab;
    public Toggle AchieveTab;
    public GameObject[] ic_Item;
    public Text[] ic_Desc;
    public Text[] ic_Progress;
    public Text[] ic_Reward;
    public Button[] ic_Get;
}
