/*
 * Runs the leaderboard screen. Create wires the back button, the two tab toggles and the four
 * class buttons, and registers show and hide handlers. On show, it fills labels from R_String and
 * board titles, resets the last requested kind and requests board 1. SendProtocol_GetBoard skips a
 * request for the kind already shown and highlights the matching button. RefreshBoardView and
 * SetBoardView are public; they resize and refill the vertical loop scroll and update the own-rank
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardUI : UIController
{
	private const int Message_301 = 301;//排行榜
	private const int Message_302 = 302;//球隊排行
	private const int Message_303 = 303;//個人排行
	private const int Message_304 = 304;//100名之後不列入排行\n目前 {0}
	private const int Message_305 = 305;//目前名次
	
	private LeaderBoardView _UI;
	private LeaderBoard _LeaderBoard;
	//scrollrect的設定
	private LoopVerticalScrollRect ScrollRect;
	private LoopVerticalScrollRect ScrollRect_Grid;
	private LoopHorizontalScrollRect HorizontalScroll;
	//上次的排行榜記錄
	private byte LeaderIndex;
	//標題水平位置更動
	private Vector2 vector;
	private static UnityEngine.Events.UnityAction<bool> yl;
	/// <summary>
	/// 1:Table 2:Grid
	/// </summary>
	private int LeaderKind = 1;
	
	protected override void Create() {
		_UI = PrefabObject.GetComponent <LeaderBoardView> ();
		//返回
		_UI.BackBtn.onClick.AddListener (()=>{
			AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
			Recommend.Instant.CloseUI();
			this.Hide ();
		});
		// The first tab moves this UI to the front only when turned on, but the sound plays on
		// every change.
		_UI.m_Button [0].toggle.onValueChanged.AddListener (delegate (bool isOn) {
			if(isOn) base.transform.SetAsLastSibling();
			AudioClipManager.Instance.PlaySound (1);
		});
		//官方按鈕
		_UI.m_Button [1].toggle.onValueChanged.AddListener (delegate (bool isOn) {
			// Only turning the toggle on opens Recommend; turning it off does nothing here.
			if (isOn) {
				Recommend.Instant.OpenUI();
			}
		});
		// The four buttons request kinds 1, 7, 3 and 4 in that order.
		_UI.ClassButton [0].onClick.AddListener (()=>{
			SendProtocol_GetBoard(1);
			AudioClipManager.Instance.PlaySound (1);
		});
		_UI.ClassButton [1].onClick.AddListener (()=>{
			SendProtocol_GetBoard(7);
			AudioClipManager.Instance.PlaySound (1);
		});
		_UI.ClassButton [2].onClick.AddListener (()=>{
			SendProtocol_GetBoard(3);
			AudioClipManager.Instance.PlaySound (1);
		});
		_UI.ClassButton [3].onClick.AddListener (()=>{
			SendProtocol_GetBoard(4);
			AudioClipManager.Instance.PlaySound (1);
		});
		ScrollRect = _UI.VerticalScroll;
		// Plain assignment replaces any handlers already set on EventHandler.
		EventHandler.OnShowForm = OnShowForm;
		EventHandler.OnHideForm = OnHideForm;
	}
	
	/// <summary>
	/// 返回鍵
	/// </summary>
	override protected void OnBackPressed()
	{
		AudioClipManager.Instance.PlaySound (1);
		Recommend.Instant.CloseUI();
		Hide();
	}
	//Event
	void OnShowForm(){
		_LeaderBoard = LeaderBoard.Instance;
		_UI.UI_Title.text = R_String.Get (Message_301);
		_UI.m_Button[0].labelOn.text = R_String.Get (Message_302);
		_UI.m_Button[0].labelOff.text = R_String.Get (Message_302);
		_UI.m_Button[1].labelOn.text = R_String.Get (Message_303);
		_UI.m_Button[1].labelOff.text = R_String.Get (Message_303);
		// Assumes R_LeaderLIst holds at least four entries.
		for (int i = 0; i < 4; i++) {
			_UI.ClassButtonText[i].text = _LeaderBoard.R_LeaderLIst[i].Title;
		}
		_UI.TitleObj.SetActive (true);
		// Resetting to 0 keeps the following request for kind 1 from being skipped as a repeat.
		LeaderIndex = 0;
		SendProtocol_GetBoard (1);
	}
	
	void OnHideForm(){
	}
	//將標題(第四個欄位)移動到最上面
	private void PosChange(){
		// Only the table layout repositions the title; for any other LeaderKind this does nothing.
		if (LeaderKind == 1) {
			for (int i = 0; i < _UI.VerticalScrollContent.transform.childCount; i ++) {
				if (_UI.VerticalScrollContent.transform.GetChild(i).Find("TitleOBJ").gameObject.activeSelf) {
					// Adds the content offset to the cell title's position so the fixed title
					// lands where the active cell title sits; if several are active, the last one
					// found wins.
					vector = _UI.VerticalScrollContent.GetComponent<RectTransform>().anchoredPosition + _UI.VerticalScrollContent.transform.GetChild(i).Find("TitleOBJ").GetComponent<RectTransform>().anchoredPosition;
					_UI.TitleObj.GetComponent<RectTransform>().anchoredPosition = vector;
				}
			}
		} else {
		}
	}
	
	//要求得到特定排行榜
	private void SendProtocol_GetBoard(byte kind){
		// A repeated kind sends nothing. Kind 7 highlights button index 1, the same as kind 2,
		// which keeps ChangeTextColor's kind - 1 indexing within 0–3.
		if (LeaderIndex != kind) {
			LeaderBoard.Instance.SendProtocol_ViewBoard (kind);
			LeaderIndex = kind;
			if(kind == 7){
				ChangeTextColor (2);
			}else{
				ChangeTextColor(kind);
			}
		}
	}
	//修改文字顏色
	private void ChangeTextColor(byte kind){
		for (int i = 0; i < 4; i++) {
			// Every button is first reset to the base color, then the chosen one is recolored, so
			// kind must be 1 to 4.
			_UI.ClassButtonText[i].text = string.Format("<color=#F6C6FFFF>{0}</color>",_LeaderBoard.R_LeaderLIst[i].Title);
		}
		_UI.ClassButtonText[kind - 1].text = string.Format("<color=#78F0FFFF>{0}</color>",_LeaderBoard.R_LeaderLIst[kind - 1].Title);
	}
	//轉換版面形式
	private void OpenBoard(int Kind){
		_LeaderBoard.SetTargetBoardList (Kind);
		LeaderKind = Kind;
		// Kind 1 is the table layout; any other value hides the vertical scroll and the own-rank
		// display.
		_UI.VerticalScrollObj.SetActive (Kind == 1);
		_UI.MyRankObj.SetActive (Kind == 1);
	}
	
	//重設整個ScrollRect
	public void RefreshBoardView(){
		ScrollRect.totalCount = _LeaderBoard.LeaderList.Count;
		// RefillCells(0) rebuilds the cells from the first row, so the view returns to the top.
		ScrollRect.RefillCells (0);
		_UI.MyRank.text = R_String.Get (Message_305) + _LeaderBoard.SelfRank;
	}
	
    //重設ScrollRect長度
	public void SetBoardView(int StopRec){
		// Refills only when the count changes, so an unchanged count keeps the current scroll
		// position.
		if (ScrollRect.totalCount != StopRec) {
			ScrollRect.totalCount = StopRec;
			ScrollRect.RefillCells (0);
		}
		_UI.MyRank.text = R_String.Get (Message_305) + _LeaderBoard.SelfRank;
	}
}
