/*
 * Renders one row of a chat room list and handles the buttons on that row. ScrollCellIndex takes a
 * row index and, on first use, binds the cell to the ChatRoom singleton's talk list and wires up
 * its buttons. It then picks one of five panels based on who posted the message and whether the
 * message names a singer, and sizes the text bubble from the message length. The row's TalkData is
 * kept in a field, so the button handlers act on the message last rendered. VoteClick stores the
 * chosen singer on ChatRoom and opens the vote panel; the shared SendVote button then runs
 * SendVoteConfirm, which reads that singer back and sends the vote.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

public class ChatRoomTalkItem : MonoBehaviour
{
    /// <summary>
    /// Panel roots that ScrollCellIndex switches between. A1 is the local player's own message
    /// without a singer and B1 is the local player's own message with a singer. A2 is a message
    /// from the room's card ID, A3 is a message from anyone else, and B2 is another poster's
    /// message with a singer.
    /// </summary>
    public GameObject A1;
    public GameObject A2;
    public GameObject A3;
    public GameObject B1;
    public GameObject B2;
    public Image A1_Head_Field;
    public RawImage A1_Head;
    public Text A1_Name;
    public Image A1_EmojiNo;
    public Image A1_MsgImage;
    public Text A1_Msg;
    public Image A1_IsApplied;
    public Button A1_AboutPerson;
    public LayoutElement A1_Layout;
    public LayoutElement A1_Layout_Text;
    public Image A2_Head_Field;
    public RawImage A2_Head;
    public Text A2_Name;
    public Image A2_EmojiNo;
    public Image A2_MsgImage;
    public Text A2_Msg;
    public Image A2_IsApplied;
    public Button A2_AboutPerson;
    public LayoutElement A2_Layout;
    public LayoutElement A2_Layout_Text;
    public Image A3_Head_Field;
    public RawImage A3_Head;
    public Text A3_Name;
    public Image A3_EmojiNo;
    public Image A3_MsgImage;
    public Text A3_Msg;
    public Image A3_IsApplied;
    public Button A3_AboutPerson;
    public LayoutElement A3_Layout;
    public LayoutElement A3_Layout_Text;
    public RawImage B1_Head;
    public Text B1_Name;
    public Image B1_IsApplied;
    public RawImage B1_Head_Singer;
    public Text B1_Name_Singer;
    public Text B1_Msg;
    public Button B1_AboutPerson;
    public Button B1_VoteBtn;
    public Button B1_OpenPersonal;
    public RawImage B2_Head;
    public Text B2_Name;
    public Image B2_IsApplied;
    public RawImage B2_Head_Singer;
    public Text B2_Name_Singer;
    public Text B2_Msg;
    public Button B2_AboutPerson;
    public Button B2_VoteBtn;
    public Button B2_OpenPersonal;

    /// <summary>
    /// The row this cell last rendered; ButtonAboutPerson, OpenPersonal and VoteClick all read it.
    /// </summary>
    private TalkData _item;
    /// <summary>
    /// Room card ID, copied once during first setup; it decides whether another poster's plain
    /// message uses A2 or A3.
    /// </summary>
    private uint _CardID;
    /// <summary>
    /// Index last passed to ScrollCellIndex; UpdateTalkItem compares against it.
    /// </summary>
    private int _idx;
    /// <summary>
    /// Starts as an empty list of this cell's own and is replaced during first setup by ChatRoom's
    /// list, so later rows are read from the shared list.
    /// </summary>
    public List<TalkData> _TalkItems = new List<TalkData>();

    private void ScrollCellIndex(int idx)
    {
        // The GameObject name follows the row it shows, so row 5 gives "Cell 5".
        gameObject.name = "Cell " + idx.ToString();
        _idx = idx;

        // The first-time setup runs once per cell, because it fills _TalkItems with the shared
        // ChatRoom list. Each cell that runs it registers the same handler on the shared SendVote
        // button, replacing any earlier registration of it.
        if (_TalkItems.Count == 0)
        {
            _CardID = ChatRoom.Instance._ChatRoomInfo.CardID;
            _TalkItems = ChatRoom.Instance._TalkItems;
            A1_AboutPerson.onClick.AddListener(ButtonAboutPerson);
            A2_AboutPerson.onClick.AddListener(ButtonAboutPerson);
            A3_AboutPerson.onClick.AddListener(ButtonAboutPerson);
            B1_AboutPerson.onClick.AddListener(ButtonAboutPerson);
            B2_AboutPerson.onClick.AddListener(ButtonAboutPerson);
            B1_VoteBtn.onClick.AddListener(VoteClick);
            B2_VoteBtn.onClick.AddListener(VoteClick);
            // SendVoteConfirm is static, so the delegate passed by every cell compares equal, and
            // this removal drops a registration made by any earlier cell before the new one is
            // added.
            ChatRoom.Instance._UI._view.SendVote.onClick.RemoveListener(SendVoteConfirm);
            ChatRoom.Instance._UI._view.SendVote.onClick.AddListener(SendVoteConfirm);
            B1_OpenPersonal.onClick.AddListener(OpenPersonal);
            B2_OpenPersonal.onClick.AddListener(OpenPersonal);
        }

        // idx must lie within the shared list, or the indexer throws.
        _item = _TalkItems[idx];

        // Messages whose author is the local player use A1 or B1; no name field is filled on this
        // side.
        if (_item.CardID == PlayerControl.CurrentControl.PlayerData.CardID)
        {
            A1.SetActive(_item.Singer_CardID == 0);
            A2.SetActive(false);
            A3.SetActive(false);
            B1.SetActive(_item.Singer_CardID != 0);
            B2.SetActive(false);
            if (_item.Singer_CardID != 0)
            {
                B1_Head.LoadPersonalImage(_item.CardID, _item.FBID);
                // The applied badge is shown or hidden from Applied converted with
                // Convert.ToBoolean.
                B1_IsApplied.gameObject.SetActive(System.Convert.ToBoolean(_item.Applied));
                B1_Head_Singer.LoadPersonalImage(_item.Singer_CardID, _item.Singer_FBID);
                B1_Name_Singer.text = _item.Singer_NickName;

                B1_Msg.text = _item.Msg;
            }
            else
            {
                A1_Head.LoadPersonalImage(_item.CardID, _item.FBID);
                A1_Msg.text = _item.Msg;
                A1_IsApplied.gameObject.SetActive(System.Convert.ToBoolean(_item.Applied));

                // A nonzero EmojiNo indexes GlobalConst.StickerSprite and shows that sticker in
                // place of the bubble and text; zero shows the text bubble.
                if (_item.EmojiNo != 0)
                {
                    A1_EmojiNo.gameObject.SetActive(true);
                    A1_EmojiNo.LoadSprite(GlobalConst.StickerSprite[_item.EmojiNo]);
                    A1_MsgImage.gameObject.SetActive(false);
                    A1_Msg.gameObject.SetActive(false);
                }
                else
                {
                    A1_EmojiNo.gameObject.SetActive(false);
                    A1_MsgImage.gameObject.SetActive(true);
                    A1_Msg.gameObject.SetActive(true);
                }

                // Width is 20 per character, capped at 300: 10 characters give 200, and 40
                // characters give 800, which is clamped to 300.
                var Size = A1_Msg.text.Length * 20;
                if (Size >= 300)
                {
                    Size = 300;
                }

                // Height uses integer division: 10 characters give 10/16*30+30 = 30, so the outer
                // layout is 240 by 50 and the text is 200 by 31. 40 characters give 2*30+30 = 90,
                // so the outer layout is 340 by 110.
                Vector3 vec = new Vector3(Size, A1_Msg.text.Length / 16 * 30 + 30, 0);
                A1_Layout.preferredWidth = vec.x + 40;
                A1_Layout.preferredHeight = vec.y + 20;
                A1_Layout_Text.preferredWidth = vec.x;
                A1_Layout_Text.preferredHeight = vec.y + 1;
            }
        }
        else
        {
            // Messages from other authors: B2 when a singer is named, otherwise A2 or A3.
            A1.SetActive(false);
            B1.SetActive(false);
            B2.SetActive(_item.Singer_CardID != 0);

            if (_item.Singer_CardID != 0)
            {
                A2.SetActive(false);
                A3.SetActive(false);
                B2_Head.LoadPersonalImage(_item.CardID, _item.FBID);
                B2_Name.text = _item.NickName;
                B2_IsApplied.gameObject.SetActive(System.Convert.ToBoolean(_item.Applied));
                B2_Head_Singer.LoadPersonalImage(_item.Singer_CardID, _item.Singer_FBID);
                B2_Name_Singer.text = _item.Singer_NickName;
                B2_Msg.text = _item.Msg;
            }
            else if (_item.CardID == _CardID)
            {
                // The author matches the room card ID, so the A2 panel is used.
                A1.SetActive(false);
                A2.SetActive(true);
                A3.SetActive(false);
                A2_Head.LoadPersonalImage(_item.CardID, _item.FBID);
                A2_Name.text = _item.NickName;
                A2_Msg.text = _item.Msg;
                A2_IsApplied.gameObject.SetActive(System.Convert.ToBoolean(_item.Applied));

                if (_item.EmojiNo != 0)
                {
                    A2_EmojiNo.gameObject.SetActive(true);
                    A2_EmojiNo.LoadSprite(GlobalConst.StickerSprite[_item.EmojiNo]);
                    A2_MsgImage.gameObject.SetActive(false);
                    A2_Msg.gameObject.SetActive(false);
                }
                else
                {
                    A2_EmojiNo.gameObject.SetActive(false);
                    A2_MsgImage.gameObject.SetActive(true);
                    A2_Msg.gameObject.SetActive(true);
                }
                // Same sizing rule as the A1 panel, applied to A2.
                var Size = A2_Msg.text.Length * 20;
                if (Size >= 300)
                {
                    Size = 300;
                }

                Vector3 vec = new Vector3(Size, A2_Msg.text.Length / 16 * 30 + 30, 0);
                A2_Layout.preferredWidth = vec.x + 40;
                A2_Layout.preferredHeight = vec.y + 20;
                A2_Layout_Text.preferredWidth = vec.x;
                A2_Layout_Text.preferredHeight = vec.y + 1;
            }
            else
            {
                // Every other author without a singer gets A3.
                A1.SetActive(false);
                A2.SetActive(false);
                A3.SetActive(true);
                A3_Head.LoadPersonalImage(_item.CardID, _item.FBID);
                A3_Name.text = _item.NickName;
                A3_Msg.text = _item.Msg;
                A3_IsApplied.gameObject.SetActive(System.Convert.ToBoolean(_item.Applied));

                if (_item.EmojiNo != 0)
                {
                    A3_EmojiNo.gameObject.SetActive(true);
                    A3_EmojiNo.LoadSprite(GlobalConst.StickerSprite[_item.EmojiNo]);
                    A3_MsgImage.gameObject.SetActive(false);
                    A3_Msg.gameObject.SetActive(false);
                }
                else
                {
                    A3_EmojiNo.gameObject.SetActive(false);
                    A3_MsgImage.gameObject.SetActive(true);
                    A3_Msg.gameObject.SetActive(true);
                }
                // Same sizing rule as the A1 panel, applied to A3.
                var Size = A3_Msg.text.Length * 20;
                if (Size >= 300)
                {
                    Size = 300;
                }

                Vector3 vec = new Vector3(Size, A3_Msg.text.Length / 16 * 30 + 30, 0);
                A3_Layout.preferredWidth = vec.x + 40;
                A3_Layout.preferredHeight = vec.y + 20;
                A3_Layout_Text.preferredWidth = vec.x;
                A3_Layout_Text.preferredHeight = vec.y + 1;
            }
        }
    }

    private void ButtonAboutPerson()
    {
        // Asks the server for the author's info, but never for the local player's own messages.
        if (_item.CardID != PlayerControl.CurrentControl.PlayerData.CardID)
            PlayerControl.CurrentControl.Send_GetSomeoneInfo(_item.CardID);
    }

    private static void SendVoteConfirm()
    {
        // Row 1 of the R_GameInfomation table supplies the game index sent with the vote.
        R_GameInfomation gameInfo = TableData.GetData<R_GameInfomation>(1);
        // Singer_CardID and Singer_NickName come from the values VoteClick stored on ChatRoom, so
        // the last cell that passed VoteClick's checks decides who receives the vote.
        PlayerControl.CurrentControl.SendVote(ChatRoom.Instance.Singer_CardID, gameInfo.Index);
        RecordVoting.Instance.AddVotingInfo(ChatRoom.Instance.Singer_CardID, string.Empty, ChatRoom.Instance.Singer_NickName);
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    private void OpenPersonal()
    {
        // Only rows that name a singer open a personal stage; the second argument is passed as 0.
        if (_item.Singer_CardID != 0)
        {
            PersonalStage.Instance.OpenPersonalStage(_item.Singer_CardID, 0);
        }
    }

    private void VoteClick()
    {
        // The voting window is built from row 1 of the same table that SendVoteConfirm reads.
        var gameInfo = TableData.GetData<R_GameInfomation>(1);

        //報有限制
        var TStart = new System.DateTime(gameInfo.TicketTimeSYY, gameInfo.TicketTimeSMM, gameInfo.TicketTimeSDD, gameInfo.TicketTimeSHH, 0, 0);
        // Both bounds fall on the hour, with minutes and seconds set to zero.
        var TEnd = new System.DateTime(gameInfo.TicketTimeEYY, gameInfo.TicketTimeEMM, gameInfo.TicketTimeEDD, gameInfo.TicketTimeEHH, 0, 0);


        string[] Str = new string[1];
        // Checks run in order and the first failure shows its message and returns: the account
        // must be tied, the server time must not be before TStart or after TEnd, the singer must
        // not already be voted for, a ticket must have been obtained, and the ticket count must be
        // nonzero.
        if (!CommonObject<PhoneLogin>.Object.AccountIsTied)
        {
            // The callback passed to MessageDialog.Show opens the PhoneLogin UI.
            MessageDialog.Show(101, null, () => { CommonObject<PhoneLogin>.Object.OpenUI(null); }, null);
            return;
        }
        else if (PlayerControl.CurrentControl.ServerTime < TStart)
        {
            MessageDialog.Show(119);
            return;
        }
        else if (PlayerControl.CurrentControl.ServerTime > TEnd)
        {
            MessageDialog.Show(153);
            return;
        }
        else if (PersonalStage.Instance.CheckIsVoted(1, _item.Singer_CardID))
        {
            MessageDialog.Show(114);
            return;
        }
        else if (ShopTicketManager.Instance.HasGetTicket(0) == false)
        {
            // The callback passed to MessageDialog.Show opens ShopTicketUI.
            MessageDialog.Show(115
                , null, () => { UIStation.Class<ShopTicketUI>().Show(); }, null);
            return;
        }
        else if (PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount(gameInfo.TicketMark) == 0 && ShopTicketManager.Instance.HasGetTicket(0) == true)
        {
            MessageDialog.Show(116);
            return;
        }

        // The current ticket count becomes the single argument formatted into string 124.
        Str[0] = PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount(gameInfo.TicketMark).ToString();
        //判斷時間在投票時段才可以進入
        if (PlayerControl.CurrentControl.ServerTime >= TStart && PlayerControl.CurrentControl.ServerTime < TEnd)
        {
            // These assignments are the hand-off SendVoteConfirm depends on; they must happen
            // before the SendVote button is pressed.
            ChatRoom.Instance.Singer_CardID = _item.Singer_CardID;
            ChatRoom.Instance.Singer_NickName = _item.Singer_NickName;
            ChatRoom.Instance._UI._view.VoteObj.SetActive(true);
            ChatRoom.Instance._UI._view.VoteContend.text = string.Format(R_String.Get(124), Str);
        }
        else
        {
            // Reached only when the server time equals TEnd exactly, since the earlier check uses
            // a strict greater-than and this window excludes TEnd.
            MessageDialog.Show(119);
        }
    }

    private void UpdateTalkItem(int idx)
    {
        // Rebuilds the cell only if it still shows that row; calls for any other index do nothing.
        if (idx == _idx)
            ScrollCellIndex(idx);
    }
}
