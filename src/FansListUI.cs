/*
 * Runs the fans and track list screen for the shared FansList object. Create wires the back button
 * and resets the list to an empty, hidden state. Network callbacks then refresh the title, the
 * count, the track buttons and the rows. UpdateUI_GetList waits until FansList reports the fetch
 * done, then refreshes every existing cell at its own index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FansListUI : UIController {

	#region Static Param
	const ushort STRING_40 = 40;
	const ushort STRING_41 = 41;
	const ushort STRING_46 = 46;
	const ushort STRING_47 = 47;
	const ushort STRING_84 = 84;
	const ushort STRING_85 = 85;
	#endregion

	public FansListPrefab view;			// 介面元件群

	#region Private Param
	FansList _fansList;
	GameObject [] ic_MenuGroup = new GameObject[2];
	public Button [] ic_MenuItem = new Button[6];
	#endregion

	/// <summary>
	/// 初始化
	/// </summary>
	protected override void Create()
	{
		_fansList = CommonObject<FansList>.Object;
		view = PrefabObject.GetComponent<FansListPrefab>();
		// 關閉介面
		view.ic_GoBack.onClick.AddListener(() => {
			_fansList.CloseUI();
		});

		// 清除往下拉資料
		view.ic_ListCount.text = "0";
		view.ic_ScrollItem.transform.parent.gameObject.SetActive(false);
		view.ic_ScrollItem.gameObject.SetActive(false);
		view.ic_ScrollRect.totalCount = 0;
		view.ic_ScrollRect.enabled = true;
		view.ic_EmptyText.transform.parent.gameObject.SetActive(false);

	}

	/// <summary>
	/// 更新 UI
	/// </summary>
	public void UpdateUI()
	{
		view.ic_UI_Label.text = (_fansList.Page == FansList.ContentPage.Fans) ? R_String.Get(STRING_40) : R_String.Get(STRING_41);
	}

	/// <summary>
	/// (網路) 關注設定
	/// </summary>
	public void UpdateUI_Track()
	{
		if (! view.ic_ScrollRect) return;
		if (! view.ic_ScrollRect.content) return;
		// This calls UpdateTrack on each cell under the content. DontRequireReceiver keeps
		// children without that method from raising errors.
		view.ic_ScrollRect.content.BroadcastMessage("UpdateTrack", SendMessageOptions.DontRequireReceiver);		// 會兩邊都用到
		bool isFanList = _fansList.Page == FansList.ContentPage.Fans;		// 是追隨者清單
		// On the player's own track page, a track change alters the shown count, so the count is
		// rebuilt.
		if (! isFanList && _fansList.IsSelf) {
			Update_ListCount();		
		}
	}

	/// <summary>
	/// (網路) 更新列表數量
	/// </summary>
	public void Update_ListCount()
	{
		// 追隨 or 關注
		bool isFanList = _fansList.Page == FansList.ContentPage.Fans;
		string prefix = isFanList ? R_String.Get(STRING_84) : R_String.Get(STRING_85);
		// The fans page and other players' lists use the fetched ListCount; the player's own track
		// page reads Tracks from player data instead.
		uint listCount = (isFanList || ! _fansList.IsSelf) ? _fansList.ListCount : PlayerControl.CurrentControl.PlayerData.Tracks;
		view.ic_ListCount.text = string.Format("{0}{1}", prefix, listCount);
	}
	
	/// <summary>
	/// (網路) 更新清單
	/// </summary>
	public void UpdateUI_GetList()
	{
		if (! _fansList.IsGetDone) return;

		Update_ListCount();			// 不要只有 init 時載入，否則網路晚到就沒有了
		bool isFanList = _fansList.Page == FansList.ContentPage.Fans;		// 是追隨者
		bool isEmpty = _fansList.Items.Count <= 0;
		if (isEmpty) {
			view.ic_EmptyText.text = isFanList ? R_String.Get(STRING_46) : R_String.Get(STRING_47);
			view.ic_ScrollRect.totalCount = 0;
		} else {
			view.ic_ScrollRect.totalCount = _fansList.Items.Count;
		}

		view.ic_EmptyText.transform.parent.gameObject.SetActive(isEmpty);
		// Passing true includes inactive cells, so cells that were hidden also re-read their data.
		FansListPrefabCell [] childList = view.ic_ScrollRect.content.GetComponentsInChildren<FansListPrefabCell>(true);
		for(int i=0;i<childList.Length;i++) {
			childList[i].ScrollCellIndex (childList[i].Idx);
		}
	}

	/// <summary>
	/// 按下手機返回鍵
	/// </summary>
	protected override void OnBackPressed()
	{
		// 如果還沒進入介面，不允許關閉
		if (view && view.ic_GoBack) {
			// The phone back key goes through the same handler as the on-screen back button;
			// before the view exists, the base behaviour is used.
			view.ic_GoBack.onClick.Invoke();
		} else {
			base.OnBackPressed();
		}
	}
}
