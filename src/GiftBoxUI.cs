/*
 * Shows the gift box held by the shared GiftBox object. Create wires the back button and clears
 * the list. InitUI sets the title and shows loading before a fetch. UpdateUI fills the list and
 * the total once GiftBox reports the fetch done.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GiftBoxUI : UIController {

	#region Const string Param
	const ushort STRING_45 = 45;
	#endregion

	public GiftBoxView view;			// 元件群組

	#region Private Param
	GiftBox _giftList;			// 上層物件參考
	#endregion

	/// <summary>
	/// 介面初始化
	/// </summary>
	protected override void Create()
	{
		_giftList = CommonObject<GiftBox>.Object;

		// 初始化元件群
		view = PrefabObject.GetComponent<GiftBoxView>();

		// 關閉介面
		view.ic_GoBack.onClick.AddListener(() => {
			_giftList.CloseUI();
		});

		// 清空 Cell
		view.ic_ScrollItem.SetActive(false);
		view.ic_ScrollItem.transform.parent.gameObject.SetActive(false);
		view.ic_ScrollRect.totalCount = 0;
		view.ic_ScrollRect.enabled = true;
		view.ic_EmptyText.transform.parent.gameObject.SetActive(true);

	}

	/// <summary>
	/// 更新 UI
	/// </summary>
	public void InitUI()
	{
		view.ic_UI_Label.text = R_String.Get(STRING_45);
		view.ic_Gifts.text = "0";
		view.ic_EmptyText.gameObject.SetActive(false);
		view.ic_Loading.gameObject.SetActive(true);						// 開啟 Loading
	}


	/// <summary>
	/// (網路MSG) 清單讀取完畢
	/// </summary>
	public void UpdateUI()
	{
		// 還沒讀取
		if (! _giftList.IsGetDone) return;

		// 沒有東西
		bool isEmpty = _giftList.Items.Count <= 0;

		view.ic_ScrollRect.totalCount = _giftList.Items.Count;
		// Refilling from index 0 rebuilds the visible cells from the first gift.
		view.ic_ScrollRect.RefillCells(0);
		view.ic_EmptyText.transform.parent.gameObject.SetActive(isEmpty);
		view.ic_EmptyText.gameObject.SetActive(isEmpty);
		view.ic_Loading.SetActive(false);				// 關閉 Loading

		// 總計
		long totalGift = 0;
		// Item counts are summed into a long; for example, counts 3 and 5 display "8".
		for (int i = 0; i < _giftList.Items.Count; i++) {
			totalGift += _giftList.Items[i].Count;
		}
		view.ic_Gifts.text = totalGift.ToString();
	}

	/// <summary>
	/// 按下手機返回鍵
	/// </summary>
	protected override void OnBackPressed()
	{
		// 如果還沒進入介面，不允許關閉
		if (view && view.ic_GoBack) {
			// The back key reuses the on-screen back button's close path when the view exists.
			view.ic_GoBack.onClick.Invoke();
		} else {
			base.OnBackPressed();
		}
	}
}
