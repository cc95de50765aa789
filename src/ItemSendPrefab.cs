/*
 * Inspector references for the send screen: title bar buttons, target and item names, and the
 * looping list.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSendPrefab : MonoBehaviour
{
    [Header("UI標題列")]
    public Text ic_Title;
    public Button ic_Cancel;
    public Button ic_Send;

    [Header("頁面")]
    public Text ic_TargetName;
    public Text ic_ItemName;
    public LoopVerticalScrollRect ic_ScrollRect;
    public GameObject ic_ScrollItem;
}
