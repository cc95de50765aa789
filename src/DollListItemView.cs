/*
 * Fills one scroll-list cell with a doll from the shared CharacterDoll item list. When the cell
 * has no doll image, it instead acts as a row that passes four indices on to its child cells. The
 * list and the toggle listener are bound on the first ScrollCellIndex call. Each call then hides
 * cells past the end of the list and syncs the used and new badges and the selection. Selecting a
 * cell writes its doll ID to CharacterDoll.SelectID and asks CharacterDoll to update.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DollListItemView : MonoBehaviour {

	#region Static Paramter
	public static Color TextNormalColor = new Color(246f / 255, 198f / 255, 255f / 255);
	public static Color TextSelectColor = new Color(130f / 255, 181f / 255, 250f / 255);
	#endregion

	[Header("自己")]
	public Toggle ic_Toggle;
	public Image ic_Ground;
	public Image ic_Doll;
	public Text ic_ID;
	public Image ic_Used;
	public Image ic_New;		// 新物品LOGO
	[Header("存放格")]
	public DollListItemView ic_Cell_1;
	public DollListItemView ic_Cell_2;
	public DollListItemView ic_Cell_3;
	public DollListItemView ic_Cell_4;

	#region Private Parameter
	CharacterDoll _characterDoll;
	List<R_Doll> _items;
	int _idx;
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

		// 直一組模式
		if (! this.ic_Doll) {
			// Each row owns four item indices; for example, row 2 gives its children 8, 9, 10 and
			// 11.
			int cellStart = idx * 4;
			if (ic_Cell_1) ic_Cell_1.ScrollCellIndex(cellStart + 0);
			if (ic_Cell_2) ic_Cell_2.ScrollCellIndex(cellStart + 1);
			if (ic_Cell_3) ic_Cell_3.ScrollCellIndex(cellStart + 2);
			if (ic_Cell_4) ic_Cell_4.ScrollCellIndex(cellStart + 3);
			return;
		}

		// 初始化
		if (_items == null) {
			// This runs only while _items is null, so repeated refills add the toggle listener
			// just once.
			_characterDoll = CommonObject<CharacterDoll>.Object;
			_items = _characterDoll.Items;
			ic_Toggle.onValueChanged.AddListener(ButtonSelect);
		}
		// A partly filled last row hides its extra cells; with 10 items, indices 10 and 11 are
		// deactivated.
		if (idx >= _items.Count) {
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);

		// 設定資料
		R_Doll dollData = _items[idx];

		ic_Doll.LoadDoll(dollData.ID);			// 頭像
		ic_ID.text = string.Format("NO.{0}", dollData.ID);				// 編號

		// 更換使用中娃娃
		ic_Used.gameObject.SetActive  ( dollData.ID == _characterDoll.UsedID);
		// The new badge needs a doll that is not in use, has a nonzero NewSign, and whose sign the
		// player's StaticSign does not yet hold.
		ic_New.gameObject.SetActive ( dollData.ID != _characterDoll.UsedID && dollData.NewSign > 0 && !PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(dollData.NewSign));

		// 設定是否為群選擇
		bool isOn = _characterDoll.SelectID == _items[_idx].ID;
		// Setting Toggle.isOn to its current value raises no event, so ButtonSelect is called
		// directly to apply the styling either way.
		ButtonSelect(isOn);
		ic_Toggle.isOn = isOn;
	}

	/// <summary>
	/// 按下後將 Group 選定
	/// </summary>
	private void ButtonSelect(bool isOn)
	{
		// A selected cell cannot be clicked off; only choosing another cell changes SelectID.
		ic_Toggle.interactable = ! isOn;
		ic_ID.color = isOn ? TextSelectColor : TextNormalColor;
		// Calls that arrive before the first initialization find _items null and only update the
		// styling.
		if (isOn && _items != null && _idx < _items.Count) {
			R_Doll dollData = _items[_idx];
			_characterDoll.SelectID = dollData.ID;
			_characterDoll.UpdateSelectDoll();

			// 需要更換標誌 (這個動作會把改選的NEW給蓋到，所以先執行)
			if (dollData.NewSign > 0 && !PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(dollData.NewSign)) {
				_characterDoll.Send_CancelNew(dollData.ID);
			}
		}
	}

	/// <summary>
	/// 更換使用中娃娃
	/// </summary>
	private void UpdateUsed()
	{
		if (ic_Doll && _items != null && _idx < _items.Count) {
			R_Doll dollData = _items[_idx];
			ic_Used.gameObject.SetActive  ( dollData.ID == _characterDoll.UsedID);
			ic_New.gameObject.SetActive ( dollData.ID != _characterDoll.UsedID && dollData.NewSign > 0 && !PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(dollData.NewSign)) ;
		}
	}
	#endregion
}
