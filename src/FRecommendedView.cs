/*
 * Holds inspector references for the recommendation screen, grouped by header. They cover the
 * title bar and the two list grids with their loop scrolls and empty text. The rest are the bottom
 * toggles and the search and friend panels, with the buttons and label texts that FRecommendedUI
 * fills and wires.
 */
using UnityEngine;
using UnityEngine.UI;

public class FRecommendedView :MonoBehaviour {
	[Header("標題列")]
	public Button BackBtn;
	public Text Title;
	public GameObject BackgroundObj;
	[Header("內容UI")]
	public GameObject RecommendGrid;
	public GameObject TrackGrid;
	public Text ic_EmptyText;
	public LoopScrollRect RecommendScroll;
	public LoopScrollRect TrackScroll;
	[Header("下UI")]
	public ToggleSwitch RecommendBtn;
	public ToggleSwitch TrackBtn;
	public GameObject ToggleObj;
	[Header("收尋UI")]
	public GameObject SearchObj;
	public GameObject MessageObj;
	public Text ic_Message;
	public Text ic_SearchTitle;
	[Header("好友收尋")]
	public GameObject SearchFriend;
	public Text ic_SearchContend;
	public InputField SearchInput;
	public Text ic_InputText;
	public Button SearchCancelBtn;
	public Text ic_ScancelBtnText;
	public Button SearchSendBtn;
	public Text ic_SsendBtnText;
	[Header("好友顯示")]
	public GameObject FriendView;
	public RawImage HeadPic;
	public GameObject HasSign;
	public Text ic_FriendName;
	public Button FriendCancelBtn;
	public Text ic_FcancelBtnText;
	public Button FriendAddBtn;
	public Text ic_FaddBtnText;
}
