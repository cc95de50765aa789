using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// One reusable row of the fans list; content comes from FansList.Items by the row index.
/// </summary>
public class FansListPrefabCell : MonoBehaviour {

	#region Static Parameter
	const ushort MESSAGE_11 = 11;		// 確定要取消追蹤嗎？
	#endregion

	public GameObject ic_Background;			// 背景
	public Image ic_Head_Field;					// 頭像框
	public RawImage ic_Head;					// 頭像 (Facebook 頭像貼圖會使用 RawImage)
	public Button ic_Head_Button;				// 頭像按鈕
	public Image ic_IsApplied;					// 正式粉絲標記
	public Text ic_AliasName;					// 粉絲名稱
	public Text ic_CityName;					// 城市 / 年齡 / 性別
	public Image ic_NewSong;					// 新歌標記
	public Image ic_Gender_Girl;				// 性別
	public Image ic_Gender_Boy;					// 性別

	public Button ic_Send;						// 送寵物按鈕

	public Button ic_TrackOff;					// // 關注我的人觀察開啟/關閉
	public Button ic_TrackOn;					// // 關注我的人觀察開啟/關閉
	public GameObject ic_Loading;				// 讀取中...


	#region Private Parameter
	FansList _fansList;			// 上層參考
	int _idx;					// Cell 編號
	List<FansItem> _items;		// 資料來源
	FansItem _item;				// 當前資料編號
	/// <summary>
	/// Earliest realtime at which this cell may request its missing page again.
	/// </summary>
	float _getTime;
	#endregion

	#region Unity Event
	#endregion

	#region Public Property
	/// <summary>
	/// (for RefillCell) 取得 Cell 編號
	/// </summary>
	public int Idx
	{
		get { return _idx; }
	}
	#endregion

	#region Scroll Function

	/// <summary>
	/// (for RefillCell) Cell Index
	/// </summary>
	/// <param name="idx"></param>
	public void ScrollCellIndex(int idx)
	{
		// 設定編號
		this.name = "Cell " + idx;
		_idx = idx;

		// 初始化
		if (_items == null) {
			_fansList = CommonObject<FansList>.Object;
			_items = _fansList.Items;
			ic_Head_Button.onClick.AddListener(ButtonViewPersonalData);
			ic_Send.onClick.AddListener(ButtonSend);
			ic_TrackOff.onClick.AddListener(ButtonTrack);
			ic_TrackOn.onClick.AddListener(ButtonTrack);
		}

		// 清空標記
		ic_Background.SetActive(idx % 2 == 0);

		// 設定可用性
		bool isActive = idx < _items.Count;
		// A null slot means that entry has not been loaded from the server yet.
		bool hasItem = isActive && _items [idx] != null;
		ic_Head_Field.gameObject.SetActive ( hasItem);
		ic_IsApplied.gameObject.SetActive ( hasItem);
		ic_CityName.transform.parent.gameObject.SetActive ( hasItem);
		ic_AliasName.transform.parent.gameObject.SetActive ( hasItem);
		ic_NewSong.gameObject.SetActive ( hasItem);
		ic_TrackOff.gameObject.SetActive ( hasItem);			// tracking 開關
		ic_TrackOn.gameObject.SetActive ( hasItem);
		ic_Send.gameObject.SetActive ( hasItem);
		// Loading shows only while the entry is missing; indexes past the end show nothing and
		// return.
		ic_Loading.SetActive( ! hasItem);
		_item = null;
		if (! isActive) return;

		// 讀取要求
		if (_items [idx] == null) {
			// At most one page request every 5 seconds per cell, so scrolling over an unloaded
			// slot does not flood the server.
			if (Time.realtimeSinceStartup >= _getTime) {
				_fansList.Send_GetList(idx);
				_getTime = Time.realtimeSinceStartup + 5f;
			}
			return;
		}

		bool canSend = _fansList.CanSendItem;
		// The gift button shows only on the Track page, and is dimmed to 30% alpha when sending is
		// not possible.
		ic_Send.gameObject.SetActive(_fansList.Page == FansList.ContentPage.Track);
		ic_Send.interactable = canSend;
		var sendImage = ic_Send.GetComponent<Image>();
		Color color = sendImage.color;
		color.a = canSend ? 1 : 0.3f;
		sendImage.color = color;

		var sendText = ic_Send.GetComponentInChildren<Text>();
		color = sendText.color;
		color.a = canSend ? 1 : 0.3f;
		sendText.color = color;
		// 設定資料
		_item = _items[idx];
	
		ic_Head_Field.enabled = false;
		ic_Head.LoadPersonalImage(_item.CardID, _item.FacebookUserID);			// 頭像

		ic_IsApplied.gameObject.SetActive(_item.IsApplied);		// 是否為正式粉絲
		ic_AliasName.text = _item.AliasName;						// 填寫暱稱

		// A zero Age or CityID counts as unset: both unset gives empty text, one gives just the
		// other, both gives "city，age".
		if (_item.CityID == 0 && _item.Age == 0) {
			ic_CityName.text = string.Empty;
		} else if (_item.CityID == 0) {
			ic_CityName.text = _item.Age.ToString();
		} else if (_item.Age == 0) {
			ic_CityName.text = _item.CityName;
		} else {
			ic_CityName.text = string.Format("{0}，{1}", _item.CityName, _item.Age);
		}
		ic_NewSong.gameObject.SetActive(_item.IsNewSong);			// 是否有新歌
		bool isBoy = _item.IsBoy;
		ic_Gender_Boy.gameObject.SetActive(isBoy);					// 性別
		// Any non-boy gender value shows the girl icon.
		ic_Gender_Girl.gameObject.SetActive(! isBoy);
		UpdateTrack();
	}

	/// <summary>
	/// 按下頭像按鈕
	/// </summary>
	private void ButtonViewPersonalData()
	{
		// 關閉追隨者視窗
		_fansList.CloseUI();

		// 開啟 Personal Profile 頁面
		CommonObject<Character>.Object.OpenUI(_item.CardID);
	}

	/// <summary>
	/// 按下禮物按鈕
	/// </summary>
	private void ButtonSend()
	{
		CommonObject<ItemSendControl>.Object.OpenUI(_item.CardID, _item.AliasName);
	}

	/// <summary>
	/// (按鈕) Tracking 開啟 / 關閉
	/// </summary>
	private void ButtonTrack()
	{
		bool isInTrack = _item.IsTrack;
		// Stopping a track asks for confirmation; starting one is sent at once.
		if (isInTrack) {
			// 關閉 : 跳出確認訊息框
			MessageDialog.Show(MESSAGE_11,
				new MessageDialog.DialogCommand(SendTrack), 
				null, 
				null);
		} else {
			// 開啟 : 直接送
			SendTrack();
		}
	}

	/// <summary>
	/// (button) 送出 Track 設定
	/// </summary>
	private void SendTrack()
	{
		_fansList.Send_SetTrack(_item);
	}

	/// <summary>
	/// 更新 Track 設定
	/// </summary>
	private void UpdateTrack()
	{
		// Also called by broadcast from FansListUI, possibly before this cell has data.
		if (_item == null) return;

		bool isInTrack = _item.IsTrack;
		ic_TrackOff.gameObject.SetActive(! isInTrack);
		ic_TrackOn.gameObject.SetActive( isInTrack);
		// 是 Track 頁： 關閉非 Track 項目
		if (_fansList.Page == FansList.ContentPage.Track && _fansList.IsSelf) {
			gameObject.SetActive(isInTrack);
		}
	}
	#endregion
}
