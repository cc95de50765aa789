/*
 * Holds the parcel slots and drives the parcel screen. The constructor builds 50 empty slots with
 * Pos 1 to 50. GetShowItems rebuilds a filtered list of the occupied slots, and the UI cells read
 * that list. OpenUI, Response_UpdateItems and Response_GetItem rebuild the list before any redraw,
 * and a redraw happens only once the UI exists and is ready. Get requests go out through
 * PlayerControl, and IsGetAll and GetNum are reset on each request so Response_GetItem can limit
 * its message during a get-all.
 */
using System.Collections.Generic;

public class ItemParcelData
{
    /// <summary>
    /// 封包編號
    /// </summary>
    public byte Pos;

    /// <summary>
    /// 封包物品編號
    /// </summary>
    public ushort ItemID;

    /// <summary>
    /// 發送者編號
    /// </summary>
    public uint   CardID;
    /// <summary>
    /// 發送者FbID
    /// </summary>
    public string FacebookUserID;
    /// <summary>
    /// 是否訂閱客服
    /// </summary>
    public bool   IsApplied;
    /// <summary>
    /// 發送者姓名
    /// </summary>
    public string AliasName;
}

public class ItemParcelControl
{
    const ushort MESSAGE_152 = 152;

    ItemParcelUI _UI;

    /// <summary>
    /// The capacity of 50 sets the slot count, because the constructor reads Capacity to size its
    /// array.
    /// </summary>
    List<ItemParcelData> _items = new List<ItemParcelData>(50);
    /// <summary>
    /// Holds occupied slots only. Cells keep a reference to this same list, so it is cleared and
    /// refilled in place rather than replaced.
    /// </summary>
    List<ItemParcelData> _showItems = new List<ItemParcelData>();

    public uint MailID;

    /// <summary>
    /// 收取的包裹。
    /// </summary>
    public ItemParcelData GettingMailItem;

    /// <summary>
    /// 是否為取得全部物品。
    /// </summary>
    public bool IsGetAll;
    /// <summary>
    /// 取得數量。
    /// </summary>
    public ushort GetNum;

    //----------------------

    public ItemParcelControl()
    {
        ItemParcelData[] parce = new ItemParcelData[_items.Capacity];
        for (int i = 0; i < parce.Length; i++)
        {
            parce[i] = new ItemParcelData();
            // Pos is the index plus one, so Pos 1 is _items[0]; Response_GetItem relies on this
            // mapping.
            parce[i].Pos = (byte)(i + 1);
        }
        _items.AddRange(parce);
    }

    /// <summary>
    /// 封包欄位資料。
    /// </summary>
    public List<ItemParcelData> Items
    {
        get
        {
            return _items;
        }
    }

    /// <summary>
    /// 封包資料。
    /// </summary>
    public List<ItemParcelData> ShowItems
    {
        get
        {
            return _showItems;
        }
    }

    //----------------------

    public void OpenUI()
    {
        GetShowItems();

        // The UI is fetched once and reused on later opens.
        if (_UI == null)
            _UI = UIStation.Class<ItemParcelUI>();
        _UI.Show();
    }

    public void CloseUI()
    {
        if (_UI != null)
            _UI.Hide();
    }

    void GetShowItems()
    {
        _showItems.Clear();
        for (int i = 0; i < _items.Count; i++)
        {
            // ItemID 0 marks an empty slot.
            if (_items[i].ItemID > 0)
                _showItems.Add(_items[i]);
        }
    }

    /// <summary>
    /// 現有物品欄位是否有物品存放
    /// </summary>
    /// <returns>true:有物品 false:無物品</returns>
    public bool HasCount()
    {
        // Scans all slots rather than the show list, so the answer holds even before the show list
        // is rebuilt.
        for (int i = 0; i < _items.Count; i++)
        {
            if (_items[i].ItemID > 0)
                return true;
        }
      
        return false;
    }
    //----------------------

    public void Send_ParcelOpen()
    {
        PlayerControl.CurrentControl.Send_Item_ParcelOpen();
    }
    public void Send_GetItem(byte pos, ushort itemID)
    {
        GetNum = 0;
        IsGetAll = false;
        PlayerControl.CurrentControl.Send_Item_ParcelGet(pos, itemID);
    }
    public void Send_GetAllItems()
    {
        GetNum = 0;
        IsGetAll = true;
        // Sends one get request per shown slot; IsGetAll and GetNum are set first so
        // Response_GetItem can tell this batch from a single get.
        foreach (ItemParcelData item in _showItems)
        {
            PlayerControl.CurrentControl.Send_Item_ParcelGet(item.Pos, item.ItemID);
        }
    }

    //----------------------

    public void Response_UpdateItems()
    {
        GetShowItems();
        if (_UI != null && _UI.IsReady)
            _UI.UpdateCells();
    }

    public void Response_GetItem(byte pos, ushort itemID)
    {
        // pos is 1-based: pos 3 clears _items[2], and pos 0 would index -1 and throw.
        _items[pos - 1].ItemID = 0;
        GetShowItems();
        if (_UI != null && _UI.IsReady)
            _UI.UpdateCells();

        // In a get-all, the first reply moves GetNum from 0 to 1 and shows the dialog, and later
        // replies in the batch show nothing; a single get shows it every time.
        if (IsGetAll)
        {
            //避免一直出現網路缺失封包訊息
            if (GetNum == 0)
            {
                GetNum++;
                MessageDialog.Show(290);
            }
        }
        else
            MessageDialog.Show(290);
    }
}
