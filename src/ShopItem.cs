/*
 * Fills one cell of a vertically looping shop list from ShopTicketManager._shopItem and buys that
 * item on click. The badge picture DoublePic is chosen from the player's DepositBonus switch, the
 * item's DBMark sign and its TipType. The same choice is rerun whenever a ServerSignUpdateEvent
 * message arrives, so the badge follows sign changes while the cell is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour , IGameListener{

    [Header("鑽石小舖")]
    public GameObject ShopObj;
    public LoopVerticalScrollRect VerticalScrollRect;
    public LayoutElement Layout;
    public Button ItemBtn;
    public Text ItemName;
    public Image ItemPic;
    public Image BackPic;
    public Image DoublePic;
    public Text LblCost;


    private int index;
    private R_ShopItem data;

    #region Deposit
    /// <summary>
    /// First is the CStr.DoublePic index of the badge shown while the deposit bonus applies;
    /// TipType also indexes the same array directly.
    /// </summary>
    private enum Deposit
    {
        First =0,
        Recommend=1,
        
    }
    #endregion

    void OnDisable()
    {
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.ServerSignUpdateEvent);
    }
    /// <summary>
    /// index is a position in ShopTicketManager._shopItem; the listener added on each call is
    /// removed only in OnDisable.
    /// </summary>
    public void ScrollCellIndex(int idx)
    {
        index = idx;
        data = ShopTicketManager.Instance._shopItem[index];
        ItemPic.LoadSprite(data.ItemPicName);
        LblCost.text = data.NTD;
        ItemName.text = data.ItemName;
        // With the bonus switch at 1 and the player lacking the item's DBMark sign, badge 0 takes
        // precedence over TipType. For example, a missing sign gives DoublePic[0], a present sign
        // with TipType 2 gives DoublePic[2], and TipType 0 hides the badge.
        if (PlayerControl.CurrentControl.PlayerData.DepositBonus == 1)//DB== Switch
        {
            if (!PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(data.DBMark))
            {
                DoublePic.gameObject.SetActive(true);
                DoublePic.LoadSprite(CStr.DoublePic[(int)Deposit.First]);
            }
            else
            {
                if (data.TipType != 0)
                {
                    // Inside this branch TipType is nonzero, so the badge is always shown.
                    DoublePic.gameObject.SetActive(!(data.TipType == 0));
                    DoublePic.LoadSprite(CStr.DoublePic[data.TipType]);
                }
                else
                    DoublePic.gameObject.SetActive(false);
            }
        }
        else
        {
            if (data.TipType != 0)
            {
                DoublePic.gameObject.SetActive(!(data.TipType == 0));
                DoublePic.LoadSprite(CStr.DoublePic[data.TipType]);
            }
            else
                DoublePic.gameObject.SetActive(false);

        }

        ItemBtn.onClick.RemoveAllListeners();
        ItemBtn.onClick.AddListener(BtnOnClick);
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.ServerSignUpdateEvent);
    }
    void BtnOnClick()
    {
        AudioClipManager.Instance.PlaySound((int)eSoundItem.Button3);
        // The buy request goes through ShopTicketManager by ItemID, not through this cell's index.
        ShopTicketManager.Instance.BuyShopItem(data.ItemID);
    }

    void IGameListener.OnMessage(int observer)
    {
        switch (observer)
        {
            case (int)ClientObserver.ServerSignUpdateEvent:
                // Same rule as ScrollCellIndex, applied to the item data loaded there.
                if (PlayerControl.CurrentControl.PlayerData.DepositBonus == 1)//DB== Switch
                {
                    if (!PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(data.DBMark))
                    {
                        DoublePic.gameObject.SetActive(true);
                        DoublePic.LoadSprite(CStr.DoublePic[(int)Deposit.First]);
                    }
                    else
                    {
                        if (data.TipType != 0)
                        {
                            DoublePic.gameObject.SetActive(!(data.TipType == 0));
                            DoublePic.LoadSprite(CStr.DoublePic[data.TipType]);
                        }
                        else
                            DoublePic.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (data.TipType != 0)
                    {
                        DoublePic.gameObject.SetActive(!(data.TipType == 0));
                        DoublePic.LoadSprite(CStr.DoublePic[data.TipType]);
                    }
                    else
                        DoublePic.gameObject.SetActive(false);

                }
                break;
        }

    }
}
