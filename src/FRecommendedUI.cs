/*
 * Drives the fan recommendation screen over the widgets of an FRecommendedView. Create loads every
 * label from R_String, wires the back and cancel buttons to Hide, and registers OnShowForm and
 * OnHideForm with EventHandler. On show, OnShowForm reads the FRecommended instance and hides
 * every panel. It then opens the search panel, the track list or the recommend list according to
 * _UIType. Each list panel sizes its LoopScrollRect from the matching list and shows the
 * empty-text message instead when that list has no items.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class FRecommendedUI : UIController
{
	/// <summary>
	///  內部取得UI用
	/// </summary>
	private FRecommendedView _UI;
	/// <summary>
	/// 內部使用資料用
	/// </summary>
	private FRecommended _frecommended;
	/// <summary>
	/// 3501 收尋歌手
	/// </summary>
	private const int Msg_3501 = 3501;
	/// <summary>
	/// 3504 請輸入該歌手的名稱，若不存在於歌迷列表中，則無法顯示該歌迷
	/// </summary>
	private const int Msg_3504 = 3504;
	/// <summary>
	/// 3505 輸入歌手名稱
	/// </summary>
	private const int Msg_3505 = 3505;
	/// <summary>
	/// 3506 取消
	/// </summary>
	private const int Msg_3506 = 3506;
	/// <summary>
	/// 3507 傳送申請
	/// </summary>
	private const int Msg_3507 = 3507;
	/// <summary>
	/// 3508 新增好友
	/// </summary>
	private const int Msg_3508 = 3508;
	/// <summary>
	/// 3510 推薦歌迷
	/// </summary>
	private const int Msg_3510 = 3510;
	/// <summary>
	/// 3511 追星榜
	/// </summary>
	private const int Msg_3511 = 3511;
	/// <summary>
	/// 3512 目前歌手沒有追蹤該名歌迷，快去新增該歌迷追隨你吧
	/// </summary>
	private const int Msg_3512 = 3512;
	/// <summary>
	/// 1506 {0} 使用 {1} 參加公測活動。
	/// </summary>
	private const int Message_1506 = 1506;

	/// <summary>
	/// 取得選擇中歌迷用
	/// </summary>
	private FansItem data;
	/// <summary>
	/// 打開該UI
	/// </summary>
	protected override void Create()
	{
		// The view component must be on PrefabObject; every later step reads widgets through _UI.
		_UI = PrefabObject.GetComponent<FRecommendedView>();
		
		_UI.Title.text = R_String.Get(Msg_3501);
		_UI.ic_SearchContend.text = R_String.Get(Msg_3504);
		_UI.ic_InputText.text = R_String.Get(Msg_3505);
		_UI.ic_EmptyText.text = R_String.Get(Msg_3512);
		// Both states of each toggle get the same label, so the text does not change when toggled.
		_UI.RecommendBtn.labelOff.text = R_String.Get(Msg_3510);
		_UI.RecommendBtn.labelOn.text = R_String.Get(Msg_3510);
		_UI.TrackBtn.labelOff.text = R_String.Get(Msg_3511);
		_UI.TrackBtn.labelOn.text = R_String.Get(Msg_3511);
		_UI.ic_ScancelBtnText.text = R_String.Get(Msg_3506);
		_UI.ic_SsendBtnText.text = R_String.Get(Msg_3507);
		_UI.ic_FcancelBtnText.text = R_String.Get(Msg_3506);
		_UI.ic_FaddBtnText.text = R_String.Get(Msg_3508);
		
		_UI.BackBtn.onClick.AddListener(() =>
		{
			this.Hide();
		});
		_UI.SearchCancelBtn.onClick.AddListener(CancelClick);
		_UI.FriendCancelBtn.onClick.AddListener(CancelClick);
		_UI.SearchSendBtn.onClick.AddListener(SendSearchFriend);
		_UI.FriendAddBtn.onClick.AddListener(SendAddFriend);
		_UI.RecommendScroll.enabled = true;
		_UI.TrackScroll.enabled = true;

		_UI.RecommendBtn.toggle.onValueChanged.AddListener((bool isOn)=> 
		{
			if(isOn){
			}
		});
		_UI.TrackBtn.toggle.onValueChanged.AddListener((bool isOn)=> 
		{
			if(isOn){
			}
		});
		// Hooks the show and hide callbacks; OnShowForm is where the visible panel is chosen.
		EventHandler.OnShowForm = OnShowForm;
		EventHandler.OnHideForm = OnHideForm;
	}
	/// <summary>
	/// 當打開該UI時的動作
	/// </summary>
	private void OnShowForm()
	{
		// The instance is read on every show, so a change to its type or lists between shows is
		// picked up.
		_frecommended = FRecommended.Instance;
		// Everything is hidden first so only the panel chosen below is left active; an unmatched
		// _UIType leaves all hidden.
		CloseAll();
		switch (_frecommended._UIType)
		{
			case FRecommended.UIType.Search:
				OpenSearchFriend();
			break;
			case FRecommended.UIType.Track:
				OpenTrackUI();
			break;
			case FRecommended.UIType.Recommend:
				OpenRecommendUI();
			break;
		}
	}
	/// <summary>
	/// 當關閉該UI時的動作
	/// </summary>
	private void OnHideForm ()
	{
	}
	/// <summary>
	/// 將該UI關閉
	/// </summary>
	private void CloseAll ()
	{
		_UI.BackgroundObj.SetActive(false);
		_UI.RecommendGrid.SetActive(false);
		_UI.TrackGrid.SetActive(false);
		_UI.ToggleObj.SetActive(false);
		_UI.SearchObj.SetActive(false);
		_UI.SearchFriend.SetActive(false);
		_UI.FriendView.SetActive(false);
		_UI.ic_EmptyText.gameObject.SetActive(false);
	}
	/// <summary>
	/// 開啟互動背景
	/// </summary>
	private void OpenBackground()
	{
		_UI.BackgroundObj.SetActive(true);
		_UI.ToggleObj.SetActive(true);
	}
	/// <summary>
	/// 開啟推薦
	/// </summary>
	private void OpenRecommendUI()
	{
		OpenBackground();
		_UI.RecommendGrid.SetActive(true);
		_UI.TrackGrid.SetActive(false);
		// totalCount is set before RefillCells(0) so the refill from index 0 knows how many rows
		// exist.
		_UI.RecommendScroll.totalCount = _frecommended.RecommendList.Count;
		if (_frecommended.RecommendList.Count != 0)
		{
			_UI.ic_EmptyText.gameObject.SetActive(false);
			_UI.RecommendScroll.RefillCells(0);
		}
		else
		{
			_UI.ic_EmptyText.gameObject.SetActive(true);
			// With an empty list the grid itself is hidden again and only the message remains.
			_UI.RecommendGrid.SetActive(false);
		}
	}
	/// <summary>
	/// 開啟追星埔
	/// </summary>
	private void OpenTrackUI()
	{
		OpenBackground();
		_UI.RecommendGrid.SetActive(false);
		_UI.TrackGrid.SetActive(true);
		// Same pattern as the recommend list, sized from TrackList.
		_UI.TrackScroll.totalCount = _frecommended.TrackList.Count;
		if (_frecommended.TrackList.Count != 0)
		{
			_UI.TrackScroll.RefillCells(0);
			_UI.ic_EmptyText.gameObject.SetActive(false);
		}
		else
		{
			_UI.ic_EmptyText.gameObject.SetActive(true);
			_UI.TrackGrid.SetActive(false);
		}
	}
	/// <summary>
	/// 開啟搜尋好友
	/// </summary>
	private void OpenSearchFriend()
	{
		_UI.SearchObj.SetActive(true);
		_UI.SearchFriend.SetActive(true);
		_UI.FriendView.SetActive(false);
		// The search field is cleared each time this panel opens.
		_UI.SearchInput.text = string.Empty;
	}
	/// <summary>
	/// 開啟檢視好友
	/// </summary>
	private void OpenFriendView()
	{
		_UI.SearchObj.SetActive(true);
		_UI.SearchFriend.SetActive(false);
		_UI.FriendView.SetActive(true);
		// Takes the searched fan from SearchItem and fills the head picture, name and applied mark
		// from it.
		data = _frecommended.SearchItem;
		_UI.HeadPic.LoadPersonalImage(data.CardID, data.FacebookUserID);
		_UI.ic_FriendName.text = data.AliasName;
		_UI.HasSign.SetActive(data.IsApplied);
	}
	/// <summary>
	/// 關閉搜尋或好友搜尋
	/// </summary>
	private void CancelClick()
	{
		// Both cancel buttons close the whole form rather than returning to a list.
		Hide();
	}
	/// <summary>
	/// 送出好友申請
	/// </summary>
	private void SendSearchFriend() {
	}
	/// <summary>
	/// 申請加入好友
	/// </summary>
	private void SendAddFriend()
	{
	}
}
