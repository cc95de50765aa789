/*
 * Drives the send-item screen for one target player. OpenUI records the target, clears the
 * selection and the pending send, and fills Items with the bag entries whose item data has
 * CanSend. Send_Select copies the selected field into _sendField before the request. Response_Send
 * reads that copy rather than the live selection, then resets it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class ItemSendControl
{
    ItemSendUI _UI;
    
    uint _targetCardID;
    string _targetAliasName;
    ItemField _selectField;
    List<ItemField> _items = new List<ItemField>();
    /// <summary>
    /// Copy of the field being sent; a Pos of 0 means no send is pending.
    /// </summary>
    ItemField _sendField = new ItemField();

    //--------------------------

    public uint TargetCardID
    {
        get
        {
            return _targetCardID;
        }
    }

    public string TargetAliasName
    {
        get
        {
            return _targetAliasName;
        }
    }

    public List<ItemField> Items
    {
        get
        {
            return _items;
        }
    }
    
    public ItemField SelectField
    {
        get
        {
            return _selectField;
        }
        set
        {
            _selectField = value;
        }
    }

    /// <summary>
    /// Returns null until the UI exists, so callers check for null before invoking it.
    /// </summary>
    public Action OnUpdateSelect
    {
        get
        {
            if (_UI == null)
                return null;
            return _UI.UpdateSelect;
        }
    }

    //--------------------------

    public void OpenUI(uint targetCardID, string targetAliasName)
    {
        _targetCardID = targetCardID;
        _targetAliasName = targetAliasName;
        // Cleared in place because cells keep a reference to this list.
        _items.Clear();
        _selectField = null;
        _sendField.Count = 0;
        _sendField.ID = 0;
        _sendField.Pos = 0;

        var fields = PlayerControl.CurrentControl.PlayerData.ItemBag.Items;
        ItemField field;
        R_Item itemData;
        for (int i = 0; i < fields.Count; i++)
        {
            field = fields[i];
            itemData = field.GetData();
            // Entries with no table data are left out as well.
            if (itemData != null && itemData.CanSend)
                _items.Add(fields[i]);
        }

        if (_UI == null)
            _UI = UIStation.Class<ItemSendUI>();
        _UI.Show();
    }

    public void CloseUI()
    {
        if (_UI != null)
            _UI.Hide();
    }

    //--------------------------

    public void Send_Select()
    {
        // With nothing selected, no request is sent.
        if (_selectField == null)
            return;

        _sendField.Count = _selectField.Count;
        _sendField.ID = _selectField.ID;
        _sendField.Pos = _selectField.Pos;
        PlayerControl.CurrentControl.Send_Item_Send();
    }

    public void Response_Send(bool isOK)
    {
        if (isOK)
        {
            // The success message shows only when a send is pending, so a reply with Pos 0 shows
            // nothing.
            if (_sendField.Pos > 0)
            {
                R_Item itemData = _sendField.GetData();
                MessageDialog.ShowContent(287, new object[] { itemData.Name, TargetAliasName});
            }
        }
        else
        {
            MessageDialog.Show(288);
        }

        // Reset after any reply, so a repeated reply won't repeat the message.
        _sendField.Count = 0;
        _sendField.ID = 0;
        _sendField.Pos = 0;
    }
}
