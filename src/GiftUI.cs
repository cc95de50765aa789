/*
 * Controls the gift screen. Create binds the scroll list, the back button and the currency texts.
 * Showing the form subscribes to gold, diamond and gift ticket changes, and hiding it
 * unsubscribes. SetShow records the target card and the panel height before showing, and GoBack
 * keeps the screen open while a send is pending.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftUI : UIController, IGameListener
{
    const ushort STRING_141 = 141; //禮物
    const ushort Message_146 = 146; //警告：发送礼物中无法关闭

    private UI_Gift giftUI;
    private LoopVerticalScrollRect VerticalScrollRect;
    private PlayerData _player;
    private int GiftPosY;

    protected override void Create()
    {
        giftUI = PrefabObject.GetComponent<UI_Gift>();
        _player = PlayerControl.CurrentControl.PlayerData;
        giftUI.HorizontalScrollRect.totalCount = GiftManager.Instance.GiftNum;
        giftUI.HorizontalScrollRect.RefillCells(0);
        giftUI.Btn.onClick.AddListener(GoBack);
        giftUI.Gold.text = _player.Gold.ToString();
        giftUI.Diamond.text = _player.Diamond.ToString();
        giftUI.Title.text = R_String.Get(STRING_141);
        EventHandler.OnShowForm = OnShowForm;
        EventHandler.OnHideForm = OnHideForm;
    }

    void OnShowForm()
    {
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.PlayerDiamond);
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.PlayerGold);
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.GiftTicket);

        // A PosY of 0 leaves the panel where it is.
        if (GiftPosY != 0)
            giftUI.Target.transform.localPosition = new Vector3(giftUI.Target.transform.localPosition.x, GiftPosY, giftUI.Target.transform.localPosition.z);
        // Without sign 16 the player gets dialog 145, whose confirm callback calls GetFirstTicket.
        if (!PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(16))
        {
            MessageDialog.Show(145, GetFirstTicket, null, null);
        }
           
    }

    private void GetFirstTicket()
    {
        PlayerControl.CurrentControl.Send_First_Item();
    }

    public void SetShow(uint cardID, int PosY = 0)
    {
        // SendResult reads this card ID when it reports each batch.
        GiftManager.Instance.NowCardID = cardID;
        GiftPosY = PosY;
        Show();
    }

    void OnHideForm()
    {
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.PlayerDiamond);
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.PlayerGold);
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.GiftTicket);
    }

    public void GoBack()
    {
        // The screen stays open while WaitToSend is set, because GiftCount still holds an unsent
        // batch or a cooldown.
        if(GiftManager.Instance.WaitToSend)
        {
            MessageDialog.ShowFloatText(Message_146);
            return;
        }
        ChatRoom.Instance.GiftUI_Hide();
        Live.Instance.OpenChat();
        Hide();
    }

    void IGameListener.OnMessage(int observer)
    {
        if(observer == (int)ClientObserver.PlayerDiamond)
        {
            giftUI.Diamond.text = _player.Diamond.ToString();
        }

        if (observer == (int)ClientObserver.PlayerGold)
        {
            giftUI.Gold.text = _player.Gold.ToString();
        }

        if (observer == (int)ClientObserver.GiftTicket)
        {
            // A ticket change refills the cells so that each one reads its bag count again.
            giftUI.HorizontalScrollRect.RefillCells(0);
        }
    }

    protected override void OnBackPressed()
    {
        GoBack();
    }
}
