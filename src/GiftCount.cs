/*
 * Batches repeated clicks on one gift into a single send. CountAdd counts each click, paying from
 * the bag first and checking gold or diamonds for the rest, and SendResult reports the item and
 * paid counts and then resets the batch. FixedUpdate sends a batch once MaxTime seconds pass
 * without a click, then runs a cooldown that drains FillImg, and CountAdd and CanSend refuse
 * clicks during it. GiftManager.Instance.WaitToSend is cleared when a batch is sent, when a click
 * is refused for lack of funds and when the cooldown ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftCount : MonoBehaviour
{
    public Image FillImg;
    public float MaxCount = 10;
    public float MaxTime = 1;
    private float CountDownTime = 1; //cd時間
    public byte GiftID = 0;
    private ushort MsgID111 = 111;
    private ushort MsgID112 = 112;
    private ushort ItemID = 0;
    private float CountNum = 0; //送出數量
    private float UseNum = 0;//道具數量
    private float dTime = 0;
    private bool IsCountDown = false;
    private uint costNum = 0;

    public bool CountAdd(R_Gift GiftData)
    {
        if (IsCountDown)
            return false;
        // A click is paid from the bag while the bag holds more of this item than the batch has
        // already used.
        if (PlayerControl.CurrentControl.PlayerData.ItemBag.Count(GiftData.ItemNo) > UseNum)
        {
            UseNum += 1;
            ItemID = GiftData.ItemNo;
        }//先送道具
        else
        {
            // Prices every paid click in the batch plus this one: with Amount 10, CountNum 3 and
            // UseNum 1 it is 10 × 3 = 30.
            ulong unitPrice = GiftData.Amount * ((uint)CountNum - (uint)UseNum + 1);
            if (GiftData.Kind == 1)
            {
                if (PlayerControl.CurrentControl.PlayerData.Gold < unitPrice)
                {
                    // Kind 1 pays in gold. When gold is short, the shortfall divided by five is
                    // compared with diamonds: a price of 30 against gold 10 gives 4, so 4 or more
                    // diamonds offer the exchange screen and fewer offer the shop.
                    if ((unitPrice -PlayerControl.CurrentControl.PlayerData.Gold)/5 > PlayerControl.CurrentControl.PlayerData.Diamond)
                        MessageDialog.Show(MsgID111, null, GoShop, null);
                    else
                    {
                        costNum = GiftData.Amount;
                        MessageDialog.Show(MsgID112, null, GoExchange, null);
                    }
                    GiftManager.Instance.WaitToSend = false;
                    return false;
                }
                
            }
            else
            {
                if (PlayerControl.CurrentControl.PlayerData.Diamond < unitPrice)
                {
                    MessageDialog.Show(MsgID111, null, GoShop, null);
                    GiftManager.Instance.WaitToSend = false;
                    return false;
                }      
            }
        }//道具不夠才算金額

        CountNum += 1;
        // Each click adds 1/MaxCount, so with MaxCount 10 the bar grows by 0.1 and is full at the
        // tenth click.
        FillImg.fillAmount += 1 / MaxCount;
        dTime = 0;

        // Reaching MaxCount sends at once and starts the cooldown without waiting for MaxTime.
        if (CountNum == MaxCount)
        {
            IsCountDown = true;
            SendResult();
        }//計數達到最大值，送出
        return true;
    }
    private void GoShop()
    {
        Debug.Log("去商城");
        UIStation.Class<ShopTicketUI>().Show();
        UIStation.Class<GiftUI>().Hide();
    }
    private void GoExchange()
    {
        UIStation.Class<ExchangeUI>().SetShow(costNum);
        costNum = 0;
        UIStation.Class<GiftUI>().Hide();
    }
    public bool CanSend(byte iGiftID)
    {
        if (GiftID == 0)
            GiftID = iGiftID;
        // Choosing another gift while a batch is pending sends that batch and returns false, so
        // this click is not counted.
        if (GiftID != iGiftID)
        {
            if (CountNum != 0)
            {
                dTime = 0;
                IsCountDown = true;
                SendResult();
                GiftID = 0;
                ItemID = 0;
                return false;
            }
            GiftID = iGiftID;
        }
        return !IsCountDown;
    }
    private void SendResult()
    {
        uint CardID = GiftManager.Instance.NowCardID;
        // Bag slot of the item used, passed with the item send.
        ushort index = (ushort)PlayerControl.CurrentControl.PlayerData.ItemBag.Items.FindIndex(it => it.ID == ItemID);
        if (UseNum != 0)
            PlayerControl.CurrentControl.Send_ItemToStage(GiftID, ItemID, index, (byte)UseNum, CardID);
        PlayerControl.CurrentControl.Send_GiftToStage(GiftID, (byte)(CountNum - UseNum), CardID);
        Debug.Log("送出禮物" + CountNum);
        CountNum = 0;
        GiftID = 0;
        UseNum = 0;
        ItemID = 0;
        GiftManager.Instance.WaitToSend = false;
    }

    private void FixedUpdate()
    {
        if (IsCountDown)
        {
            dTime += Time.fixedDeltaTime;
            // The bar drains by one unit per second of cooldown and is set to zero when the
            // cooldown ends.
            FillImg.fillAmount -= Time.fixedDeltaTime;

            if (dTime >= CountDownTime)
            {
                dTime = 0;
                FillImg.fillAmount = 0;
                IsCountDown = false;
                GiftManager.Instance.WaitToSend = false;
            }
        }
        else
        {
            if (CountNum == 0)
                return;
            dTime += Time.fixedDeltaTime;
            if (dTime >= MaxTime)
            {
                dTime = 0;

                IsCountDown = true;
                SendResult();
            }

        }

    }
}
