using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// One reusable gift row; content comes from GiftBox.Items by the row index.
/// </summary>
public class GiftBoxViewItem : MonoBehaviour {

	#region Static Parameter
	#endregion

	public GameObject ic_BackGround;			// 背景
	public Image ic_Icon_Field;				// 物品圖示框
	public Image ic_Icon;					// 物品圖示
	public Text ic_Name;					// 物品名稱
	public Text ic_Count;					// 數量

	#region Private Parameter
	GiftBox _giftList;			// 公用物件
	int _idx;					// Cell 編號
	List<GiftBoxItem> _items;	// 資料來源
	GiftBoxItem _item;				// 當前資料編號
	#endregion

	#region Unity Event
	#endregion

	#region Scroll Function

	/// <summary>
	/// (for RefillCell) Cell Index
	/// </summary>
	/// <param name="idx"></param>
	private void ScrollCellIndex(int idx)
	{
		// 設定編號
		this.name = "Cell " + idx;
		_idx = idx;

		// 初始化
		if (_items == null) {
			_giftList = CommonObject<GiftBox>.Object;
			_items = _giftList.Items;
		}

		// 設定資料
		_item = _items[idx];
		// Alternating rows show the background.
		ic_BackGround.SetActive(idx % 2 == 0);		// 底色
		ic_Icon_Field.enabled = false;				// 圖示框
		ic_Icon.LoadSprite(_item.IconName);			// 圖示
		ic_Name.text = _item.Name;					// 名稱
		ic_Count.text = _item.Count.ToString();		// 數量
	}


	#endregion
}
