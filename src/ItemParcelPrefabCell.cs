/*
 * Fills one row of the parcel list from ItemParcelControl.ShowItems by index, and sends a get
 * request for that row's slot when its button is clicked. The first call caches the control and
 * list and adds the listener, so later calls reuse them.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class ItemParcelPrefabCell : MonoBehaviour
{
    public Image ic_BackGround;
    public RawImage ic_HeadIcon;
    /// <summary>
    /// 訂閱客服Icon
    /// </summary>
    public Image ic_IsApplied;

    public Text ic_AliasName;
    public Text ic_ItemName;
    public Button ic_Get;
   
    ItemParcelControl _controlParce;
    List<ItemParcelData> _items;
    ItemParcelData _item;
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

		if (_items == null)
		{
			_controlParce = CommonObject<ItemParcelControl>.Object;
			_items = _controlParce.ShowItems;

			ic_Get.onClick.AddListener(GetItem);
		}

        // An index past the end hides the cell; for example, index 4 when four items remain.
        if (idx >= _items.Count)
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);

        _item = _items[idx];
        R_Item itemData = TableData.GetData<R_Item>(_item.ItemID);
		// The background shows on even rows only, which gives alternating stripes.
		ic_BackGround.gameObject.SetActive(idx % 2 == 0);
		
		ImageManageExtension.LoadPersonalImage(ic_HeadIcon, _item.CardID, _item.FacebookUserID);
		ic_AliasName.text = _item.AliasName;
        ic_ItemName.text = itemData.Name;
    }

    public void GetItem()
    {
        _controlParce.Send_GetItem(_item.Pos,_item.ItemID);
    }
}
