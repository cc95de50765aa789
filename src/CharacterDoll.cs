/*
 * Drives the doll selection screen. OpenUI copies the player's current DollID into UsedID and
 * SelectID, keeps only the R_Doll table rows whose IDs the player's DollSign marks, opens the item
 * control and shows the UI. The Send methods forward requests to PlayerControl, and the Response
 * and Update methods refresh the UI only if it exists. CloseUI relies on _controlItem, which is
 * set in OpenUI.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterDoll
{
	private const ushort DIALOG_DOLL_UPDATE = 281;	// 변신 변경

	// 공유 UI
	public CharacterDollUI UI;
	
	// 안보이는 데이터
	public ushort UsedID;	// 적용 데이터 ID
	public ushort SelectID;	// 선택한 ID
	
	// 공유
	private ItemControl _controlItem;
	/// <summary>
	/// Refilled in place, so callers holding Items see each rebuild.
	/// </summary>
	private List<R_Doll> _items = new List<R_Doll>();
	public CharacterDoll()
	{
	}

	// Property
	public List<R_Doll> Items
	{
		get { return _items; }
	}

	// 동작
	public void OpenUI()
	{
		PlayerData playerdata = PlayerControl.CurrentControl.PlayerData;

		UsedID = playerdata.DollID;
		SelectID = playerdata.DollID;

		StaticSign sign = playerdata.DollSign;

		List<R_Doll> list = TableData.GetList<R_Doll>();
		_items.Clear();

		for(int i=0;i<list.Count;i++)
		{
			// If the table holds IDs 1, 2 and 3 and the sign marks only 2, then _items is [2].
			if(sign.HasSign(list[i].ID))
			{
				_items.Add(list[i]);
			}
		}

		_controlItem = CommonObject<ItemControl>.Object;
		_controlItem.OpenUI();

		if(!UI)
		{
			UI = UIStation.Class<CharacterDollUI>();
		}
		UI.Show();
	}

	public void CloseUI()
	{
		_controlItem.CloseUI();
		if(UI)
		{
			UI.Hide();
		}
	}
	
	public void Send_SelectDoll()
	{
		PlayerData playerdata = PlayerControl.CurrentControl.PlayerData;

		// Picking the doll that is already applied sends nothing.
		if(playerdata.DollID != SelectID)
		{
			PlayerControl.CurrentControl.Send_Character_Doll_Select();
		}
	}

	public void Send_CancelNew(ushort dollID)
	{
		PlayerControl.CurrentControl.Send_Character_Doll_CancelNew(dollID);
	}

	public void UpdateSelectDoll()
	{
		if(UI)
		{
			UI.UpdateUI_SelectDoll();
		}
	}

	public void UpdateSelectItem()
	{
		if(UI)
		{
			UI.UpdateItems_SelectItem();
		}
	}
	
	public void Response_UpdateDoll()
	{
		PlayerData playerdata = PlayerControl.CurrentControl.PlayerData;

		// A UsedID of 0 never triggers the dialog; it shows only when a nonzero applied doll
		// changes.
		if(0 < UsedID && UsedID != playerdata.DollID)
		{
			MessageDialog.Show(DIALOG_DOLL_UPDATE);
		}

		UsedID = playerdata.DollID;
		if(UI)
		{
			UI.UpdateUI_UsedDoll();
		}
	}

	public void Response_UpdateDolls()
	{
		// Without a UI the list is left stale; OpenUI rebuilds it anyway.
		if(UI)
		{
			PlayerData playerdata = PlayerControl.CurrentControl.PlayerData;
			StaticSign sign = playerdata.DollSign;

			List<R_Doll> list = TableData.GetList<R_Doll>();
			_items.Clear();

			for (int i = 0; i < list.Count; i++)
			{
				if (sign.HasSign(list[i].ID))
				{
					_items.Add(list[i]);
				}
			}
			UI.ReUpdateDolls();
		}
	}

	public void Response_UpdateDollNew()
	{
		if(UI)
		{
			UI.UpdateUI_NewDoll();
		}
	}
	
	public void UpdateParcel()
	{
		if(UI && UI.IsReady)
		{
			UI.UpdateParcel();
		}
	}
}
