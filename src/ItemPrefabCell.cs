/*
 * Cell for the bag's looping list, used at two levels. A row cell, which has no ic_Item_ID, maps
 * its row index to four child cells: row 2 feeds items 8 to 11. A child cell shows the ItemField
 * at its index in ItemControl.Items, either as a doll or as an item, and keeps its toggle in step
 * with ItemControl.SelectField. Turning a toggle on sets SelectField and calls UpdateSelect.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class ItemPrefabCell : MonoBehaviour
{
	static public Color TextNormalColor = new Color(246f/255, 198f/255, 1);
    static public Color TextSelectColor = new Color(130f/255, 181f/255, 250f/255);
	[Header("物品")]
	public Toggle ic_Toggle;
    public Image ic_Doll_Ground;
    public Image ic_Doll_Icon;
    public Image ic_Item_Icon;
	public Text ic_Item_ID;
	public Text ic_Item_Count;

    [Header("存放格")]
    public ItemPrefabCell ic_Cell_1;
    public ItemPrefabCell ic_Cell_2;
    public ItemPrefabCell ic_Cell_3;
    public ItemPrefabCell ic_Cell_4;

    ItemControl _controlItem;
    List<ItemField> _items;
	int _idx;

    //------------------

    public int Idx
	{
		get
		{
			return _idx;
		}
	}

	//------------------

	public void ScrollCellIndex(int idx)
	{
		gameObject.name = "Cell " + idx.ToString();
        _idx = idx;

        /// Cell_4 格的物品。
        if (ic_Item_ID == null)
        {
            int newIdx = idx * 4;
            // Each child is optional, and a missing one is skipped.
            if (ic_Cell_1)
                ic_Cell_1.ScrollCellIndex(newIdx);
            if (ic_Cell_2)
                ic_Cell_2.ScrollCellIndex(newIdx + 1);
            if (ic_Cell_3)
                ic_Cell_3.ScrollCellIndex(newIdx + 2);
            if (ic_Cell_4)
                ic_Cell_4.ScrollCellIndex(newIdx + 3);
            return;
        }

        //Cell_1~4 格的物品。
        if (_items == null)
		{
			// Caching and adding the listener only once keeps repeated rebinds from stacking
			// listeners.
			_controlItem = CommonObject<ItemControl>.Object;
			_items = _controlItem.Items;

			ic_Toggle.onValueChanged.AddListener(ToggleSelect);
		}

		if (idx >= _items.Count) 
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);

		ItemField field = _items[idx];
		R_Item itemData = TableData.GetData<R_Item>(field.ID);
		R_Doll dollData = TableData.GetData<R_Doll>(field.ID);
		// A doll entry wins over an item entry with the same ID. The item's sprite is used if it
		// has one; otherwise the doll's sprite is used.
		if (dollData != null)
        {
            ic_Doll_Icon.gameObject.SetActive(true);
            if (itemData != null && !string.IsNullOrEmpty(itemData.SpriteName))
                ic_Doll_Icon.LoadSprite(itemData.SpriteName);
            else
                ic_Doll_Icon.LoadSprite(dollData.SpriteName);
            ic_Item_Icon.gameObject.SetActive(false);
            ic_Item_ID.text = string.Format("NO.{0}", field.ID);
			ic_Item_Count.text = string.Format("x{0}", field.Count);
		}
		else if (itemData != null)
        {
            ic_Doll_Icon.gameObject.SetActive(false);
            ic_Item_Icon.gameObject.SetActive(true);
			ic_Item_Icon.LoadSprite(itemData.SpriteName);
			// Plain items show their name where dolls show NO. and their ID.
			ic_Item_ID.text = itemData.Name;
            ic_Item_Count.text = string.Format("x{0}", field.Count);
        }
		else
			gameObject.SetActive(false);

		// Selection is compared by reference, so a recycled cell shows as selected only if it now
		// holds the selected field.
		bool isOn = _controlItem.SelectField == _items[_idx];
		ToggleSelect(isOn);
		ic_Toggle.isOn = isOn;
	}

	private void ToggleSelect(bool isOn)
	{
		// A selected toggle can't be clicked again, so it turns off only when another cell is
		// chosen or the cell is rebound; selected text uses TextSelectColor.
		ic_Toggle.interactable = !isOn;
		ic_Item_ID.color = isOn ? TextSelectColor : TextNormalColor;
		if (isOn && _items != null && _idx < _items.Count)
        {
		    _controlItem.SelectField = _items[_idx];
		    _controlItem.UpdateSelect();
        }
	}
}
