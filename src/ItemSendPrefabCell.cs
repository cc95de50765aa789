/*
 * Cell for the send list, used at two levels. A row cell, which has no ic_Icon, passes indexes
 * idx*4 to idx*4+3 to its four children. A child cell shows the ItemField at its index in
 * ItemSendControl.Items and mirrors ItemSendControl.SelectField in its toggle. Turning a toggle
 * off clears the selection if this cell held it. Both selecting and clearing notify the UI through
 * OnUpdateSelect.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class ItemSendPrefabCell : MonoBehaviour
{
    [Header("物品")]
    public Toggle ic_Toggle;
    public Image ic_Ground;
    public Image ic_Icon;
    public RectTransform ic_Icon_Crt;
    public RectTransform ic_Icon_Item_Crt;
    public RectTransform ic_Icon_Gift_Crt;
    public Text ic_Count;

    [Header("存放格")]
    public ItemSendPrefabCell ic_Cell_1;
    public ItemSendPrefabCell ic_Cell_2;
    public ItemSendPrefabCell ic_Cell_3;
    public ItemSendPrefabCell ic_Cell_4;

    ItemSendControl _sendControl;
    List<ItemField> _items;
    int _idx;

    //------------------

    public void ScrollCellIndex(int idx)
    {
        gameObject.name = "Cell " + idx.ToString();
        _idx = idx;

        /// Cell_4 格的物品。
        if (ic_Icon == null)
        {
            // Row 3 covers items 12 to 15.
            int newIdx = idx * 4;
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
			_sendControl = CommonObject<ItemSendControl>.Object;
			_items = _sendControl.Items;

			// The listener is added once, on the first bind, so rebinds don't stack it.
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
		if (itemData == null)
			gameObject.SetActive(false);
		else
		{
			ic_Icon.LoadSprite(itemData.SpriteName);
			ic_Count.text = string.Format("x{0}", field.Count);
		}

        // Compared by reference, so a recycled cell shows as selected only when it holds the
        // selected field.
        bool isOn = _sendControl.SelectField == _items[_idx];
        // Called directly because setting isOn fires onValueChanged only when the value actually
        // changes.
        ToggleSelect(isOn);
        ic_Toggle.isOn = isOn;
	}

    private void ToggleSelect(bool isOn)
    {
        if (_items != null && _idx < _items.Count)
        {
            if (isOn)
            {
                _sendControl.SelectField = _items[_idx];
                if (_sendControl.OnUpdateSelect != null)
                    _sendControl.OnUpdateSelect();
            }
            else if (_sendControl.SelectField == _items[_idx])
            {
                // The selection is cleared only if this cell owned it, since another cell may
                // already have taken it.
                _sendControl.SelectField = null;
                if (_sendControl.OnUpdateSelect != null)
                    _sendControl.OnUpdateSelect();
            }
        }
    }
}
