/*
 * Sets up the shop screen when it is created. It wires the back button, shows the player's gold
 * and diamonds, sets the title from the string table, and fills the horizontal list with one cell
 * for each CStr.MidMission entry and the vertical list with ShopNum cells. It listens for gold and
 * diamond changes only while the form is shown, and OnMessage refreshes the matching text. The
 * back button and the device back key both hide the form and play the click sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopTicketUI : UIController, IGameListener
{
    const ushort STRING_141 = 141; //返回
    const ushort STRING_251 = 251; //商城
    const ushort STRING_252 = 252; //任務
    const ushort STRING_253 = 253; //鑽石
    const ushort STRING_254 = 254; //限時
    const ushort STRING_255 = 255; //限量
    const ushort STRING_256 = 256; //兌換
    const ushort STRING_258 = 258; //免費
    const ushort STRING_259 = 259;
    const ushort STRING_260 = 260;
    const ushort STRING_261 = 261; //玄
    const ushort STRING_262 = 262; //黃
    const ushort STRING_263 = 263; //橙
    const ushort STRING_264 = 264; //紅

    UI_ShopTicket shopTicketUI;
    LoopVerticalScrollRect VerticalScrollRect;
    PlayerData _player;

    public ShopTicketUI()
    {
    }
    protected override void Create()
    {
        // PrefabObject comes from UIController; the UI_ShopTicket component on it holds every
        // widget used here.
        shopTicketUI = PrefabObject.GetComponent<UI_ShopTicket>();
        _player = PlayerControl.CurrentControl.PlayerData;
        
        shopTicketUI.BackBtn.onClick.AddListener(GoBack);
        // Adding an empty string turns the number into text.
        shopTicketUI.Gold.text = _player.Gold + "";
        shopTicketUI.Diamond.text = _player.Diamond + "";
        shopTicketUI.UIName.text = R_String.Get(STRING_251);

        shopTicketUI.MHorizontalScrollRect.totalCount = CStr.MidMission.Length;
        // RefillCells(0) fills the list starting from its first cell.
        shopTicketUI.MHorizontalScrollRect.RefillCells(0);      
        shopTicketUI.VerticalScrollRect.totalCount = ShopTicketManager.Instance.ShopNum;
        shopTicketUI.VerticalScrollRect.RefillCells(0);


        // Subscribing on show and unsubscribing on hide means hidden forms get no gold or diamond
        // messages.
        EventHandler.OnShowForm = OnShowForm;
        EventHandler.OnHideForm = OnHideForm;
    }

    void OnShowForm()
    {
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.PlayerDiamond);
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.PlayerGold);
    }
    void OnHideForm()
    {
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.PlayerDiamond);
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.PlayerGold);
    }

    void GoBack()
    {
        Hide();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    /// <summary>
    /// The two checks are independent, and each one rereads the value from the shared player data.
    /// </summary>
    void IGameListener.OnMessage(int observer)
    {
        if (observer == (int)ClientObserver.PlayerDiamond)
        {
            shopTicketUI.Diamond.text = _player.Diamond +"";
        }
        if (observer == (int)ClientObserver.PlayerGold)
        {
            shopTicketUI.Gold.text = _player.Gold + "";
        }
    }

    protected override void OnBackPressed()
    {
        GoBack();
    }


}
