/*
 * Holds inspector-assigned references to the widgets of one personal stage list cell. They are
 * grouped under stage, management, message and reply headers. The class has no logic, so the code
 * filling a cell sets every text, image and visibility through these fields.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 個人舞台清單 cell 的畫面物件，由 StageGridCallBack 使用
/// </summary>
public class StageGridView : MonoBehaviour
{
    public LayoutElement Layout;

    /// <summary>
    /// Header only adds a label in the Unity inspector; it does not change serialization.
    /// </summary>
    [Header("舞台")]
    public GameObject StageObj;
    public RawImage Pic;
    public Button PicBtn;
    public Text Name;
    public Text BabyId;
    public Image GenderIcon;
    public GameObject TitleObj;
    public Text Title;
    /// <summary>
    /// One Image per star slot; the array length comes from the inspector.
    /// </summary>
    public Image[] Star;
    public Text IntroduceSelf;
    public Text IntroduceText;
    public Text FocusCount;
    public Text Viewcount;
    public Text Votecount;
    public Text Giftcount;
    public Text Msgcount;
    public GameObject HasSign;
    public GameObject VoteObj;
    public Button HeartBtn;
    public Image HeartIcon;
    public Text HeartText;
    public Button OpenPresent;
    public Button PresentSelfBtn;
    public Button FBShare;
    public Text ShareTxt;
    public Button MoreBtn;
    public Button NoVideoBtn1;
    public Text Btn1Text;

    [Header("管理")]
    public GameObject ManagerSelfObj;
    public Text ManagerTitle;
    public LoopVerticalScrollRect ManagerScrollRect;

    [Header("留言")]
    public GameObject NoMsg;
    public GameObject MessageObj;
    public RawImage MsgPic;
    public Button MsgPicBtn;
    public Text MsgName;
    public Text MsgTime;
    public Text Message;
    public GameObject MsgHasSign;
    public Button ReplyBtn;
    public Button DeleteBtn;
    public Button DeleteObj;
    public Button MoreMessageBtn;
    public Text MoreMessageBtnText;

    [Header("回覆")]
    public GameObject ReplyObj;
    public Button MoreReplyBtn;
    public Text MoreReplyBtnText;
    public Image MoreReplyIcon;
}
