/*
 * Keeps a sorted copy of the player's bag slots and the selected slot for the item screen.
 * GetItems rebuilds the copy when the UI opens and when an item update arrives.
 * Response_UpdateItems then moves the selection off a slot that has become empty. Sell and delete
 * requests go straight to PlayerControl.
 */
using System.Collections.Generic;

public class ItemControl
{
    public ItemField SelectField;
    public long SellGetGold = 0;
    List<ItemField> _items = new List<ItemField>();

    public List<ItemField> Items { get { return _items; } }

    #region 顯示UI

    /// <summary>
    /// 開啟UI
    /// </summary>
    public void OpenUI()
    {
        GetItems();

        // Reads index 0 directly, so the bag is expected to hold at least one slot.
        SelectField = _items[0];

        CommonObject<ItemParcelControl>.Object.Send_ParcelOpen();
    }

    /// <summary>
    /// 關閉UI
    /// </summary>
    public void CloseUI()
    {
        _items.Clear();
    }
    #endregion

    void GetItems()
    {
        var playerData = PlayerControl.CurrentControl.PlayerData;
        var bagItems = (List<ItemField>)playerData.ItemBag;
        _items.Clear();
        _items.AddRange(bagItems);        
        // Occupied slots (ID above 0) come first in Pos order, followed by empty slots in Pos
        // order. For example, slot 1 empty with slots 2 and 3 filled sorts as 2, 3, 1.
        _items.Sort((ItemField a, ItemField b) => 
        {
            if(a.ID > 0 && b.ID > 0)
            {
                return a.Pos - b.Pos;
            }
            else if(a.ID > 0 && b.ID == 0)
            {
                return -1;
            }
            else if(a.ID == 0 && b.ID > 0)
            {
                return 1;
            }
            else if(a.ID == 0 && b.ID == 0)
            {
                return a.Pos - b.Pos;
            }
            else
            {
                return 0;
            }            
        });
    }

    /// <summary>
    /// 送出 出售或刪除道具
    /// </summary>
    /// <param name="itemPos"></param>
    /// <param name="itemID"></param>
    /// <param name="count"></param>
    public void Send_SellOrDelete(ushort itemPos, ushort itemID, byte count)
    {
        PlayerControl.CurrentControl.Send_Item_SellOrDelete(itemPos, itemID, count);
    }

    /// <summary>
    /// 出售或刪除道具 回應
    /// </summary>
    public void Response_SellOrDelete()
    {
        // Shows the gold message only for a positive amount. The reset to zero stops the same
        // amount from showing again on a later response.
        if (SellGetGold > 0)
        {
            //獲得%1    Zh-tw:"%1"=金錢
            MessageDialog.ShowContent(286, new object[]{ SellGetGold });

            SellGetGold = 0;
        }
    }

    /// <summary>
    /// 更新道具資料並更新畫面
    /// </summary>
    public void UpdateSelect()
    {
        CommonObject<CharacterDoll>.Object.UpdateSelectItem();
    }

    /// <summary>
    /// 送出 更新道具回應
    /// </summary>
    public void Response_UpdateItems()
    {
        var characterDoll = CommonObject<CharacterDoll>.Object.UI;

        if (characterDoll == null)
        {
            return;
        }

        GetItems();

        if (SelectField.Pos > 0)
        {
            // An emptied selection moves to the nearest earlier slot that has an item and a count.
            // FindLastIndex searches backward from index Pos - 1, so Pos 5 checks indices 4 down
            // to 0. If no slot matches, the first entry is selected.
            if (SelectField.ID == 0 || SelectField.Count == 0)
            {
                int n = _items.FindLastIndex(SelectField.Pos - 1, it => it.ID > 0 && it.Count > 0);
                if (n < 0)
                {
                    SelectField = _items[0];
                }
                else
                {
                    SelectField = _items[n];
                }
            }
        }
        else
        {
            SelectField = _items[0];
        }

        characterDoll.ReUpdateItems();
    }
}
