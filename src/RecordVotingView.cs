/*
 * Holds the vote-record screen's inspector references, which RecordVotingUI fills with text,
 * listeners and list sizes.
 */
using UnityEngine;
using UnityEngine.UI;

/*─────┤介面管理> 我的票 <├─────*/
public class RecordVotingView : MonoBehaviour
{
    //標題列
    [Header("標題列")]
    public Text ic_UI_Label;
    public Button ic_GoBack;
    //跑馬燈
    [Header("跑馬燈")]
    public GameObject m_Marquee;
    public Text m_MarqueeText;
    //票區
    [Header("票區")]
    public Text ic_Ticket_Title;
    public Text ic_Ticket_Count;
    //按紐
    [Header("按紐")]
    public Text ic_Text_Title;
    /// <summary>
    /// Index 0 opens the often-supported board and index 1 opens the recent board in
    /// RecordVotingUI.
    /// </summary>
    public ToggleSwitch[] m_Button = new ToggleSwitch[2];

    //清單區
    [Header("清單區")]
    public LoopVerticalScrollRect ic_ScrollRect;
    public GameObject ic_ScrollItem;
    public Text ic_EmptyTitle;
    public Text ic_EmptyText;
    public Button ic_EmptyButton;
    public GameObject ic_Loading;
}
