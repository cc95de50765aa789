/*
 * Runs the personal-stage flows end to end through the test Harness. OpenOwnStage logs in and
 * opens the player's own stage. It then feeds canned server replies for the stage, its donation
 * board and its messages, and adds the scroll-cell components the loaded prefabs lack so the grid
 * can be inspected. Each test clicks buttons, reads UI text and shared singletons such as
 * PersonalStage, VideoList and GiftManager, and compares outgoing packets with strings built by
 * Packet. StageCell needs a stage already opened by OpenOwnStage, and Confirm only works after a
 * step that raises the two-button dialog.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 工作 42-51：個人舞台、影片與播放清單、留言、投票、送禮、鑽石兌換、報名、選影片、錄影、編輯歌曲
public class Jobs42_51StageTests
{
    // Stage_1 case 1：自己的舞台 (1001)，兩首影片，第二首為主歌
    const string OwnStage = "9 1 u8:1 s: u32:1001 s:alice u8:1 u16:1 u8:0 u32:7 s:Hello u8:2 u8:2"
        + " u8:0 u8:2 s:https://www.youtube.com/watch?v=AAAAAAAAAAA s:SongOne u16:2020 u8:1 u8:2 u8:3 u8:4"
        + " u8:1 u8:2 s:https://www.youtube.com/watch?v=BBBBBBBBBBB s:SongTwo u16:2020 u8:1 u8:2 u8:3 u8:4"
        + " u32:2 u32:3 u32:4";
    // Stage_1 case 3：打賞榜，Carol 送了 2 個 Cake (魅力 5) 與 1 個 Star (魅力 20)
    const string Donations = "9 1 u8:3 u8:1 u8:1 u8:1 s: u32:3003 s:Carol u8:2 u8:2 u32:2 u8:3 u32:1";
    // Stage_2：兩則主留言 (20000 有一則回覆 20001)，最後一組編號 10000
    const string Messages = "9 2 u32:1001 u64:10000 u32:2"
        + " u8:0 u64:20000 u8:0 s: u32:3003 s:Carol s:Hi u16:2020 u8:1 u8:2 u8:3 u8:4 u64:20001"
        + " u8:0 u64:10000 u8:0 s: u32:3003 s:Carol s:Yo u16:2020 u8:1 u8:2 u8:3 u8:4 u64:0"
        + " u32:1 u8:0 u64:20001 u8:0 s: u32:1001 s:alice s:Thanks u16:2020 u8:1 u8:2 u8:3 u8:5";

    // 登入 → 地圖的車 (自己的角色) → 舞台按鈕 → 伺服器回覆舞台、打賞榜與留言
    static PersonalStageUI OpenOwnStage(string stage = OwnStage)
    {
        Harness.Login().bigmap.SendMessage("Car");  // 地圖建築 MapInfo 的點擊
        Harness.Opened<CharacterUI>(30);
        Harness.Run("click ic_Stage");
        // The (9,1) request has to be seen before the three replies are sent, so each reply
        // answers a pending request; the replies go in the order stage, donations, messages.
        Harness.Received(9, 1);
        Harness.Send(stage);
        Harness.Send(Donations);
        Harness.Send(Messages);
        PersonalStageUI ui = Harness.Opened<PersonalStageUI>(30);
        // The StageCell prefab gets a StageGridView built in code, whose three Star images are
        // created here, and a StageGridCallBack whose pool entry 0 points at the ReplyCell prefab
        // with a ReplyMsgCallBack, so reply rows can be pooled inside message cells.
        GameObject cell = Resources.Load<GameObject>("StageCell");
        StageGridView view = cell.AddComponent<StageGridView>();
        view.Star = new Image[3];  // 格子點亮的三顆星
        for (int i = 0; i < view.Star.Length; i++)
            view.Star[i] = new GameObject("Star" + i).AddComponent<Image>();
        StageGridCallBack prefab = cell.AddComponent<StageGridCallBack>();
        prefab.prefabPool.poolInfo[0].poolName = "ReplyObj";
        prefab.prefabPool.poolInfo[0].prefab = Resources.Load<GameObject>("ReplyCell");
        prefab.prefabPool.poolInfo[0].prefab.AddComponent<ReplyMsgCallBack>();
        // Pool fills the stage's vertical scroll rect with copies of the prepared cell so
        // StageCell can find them by index.
        Harness.Pool<StageGridCallBack>(ui._view.VerticalScrollRect, cell);
        return ui;
    }

    // 第 index 格 (舞台清單：0 個人資料，1 留言標題，2 起為主留言)
    static StageGridView StageCell(PersonalStageUI ui, int index)
    {
        // Searches every built cell for a matching Index and returns null when no cell carries
        // that index.
        foreach (StageGridCallBack cell in ui._view.VerticalScrollRect.content.GetComponentsInChildren<StageGridCallBack>())
        {
            if (cell.Index == index)
                return cell.GetComponent<StageGridView>();
        }
        return null;
    }

    // 點擊 (同玩家的 click，用於同名格子裡的按鈕)
    static void Click(Button button)
    {
        // Fails with the button's name when the button is hidden in the hierarchy, so a test
        // cannot press a button the player could not reach.
        Assert.True(button.gameObject.activeInHierarchy, button.name);
        button.onClick.Invoke();
    }

    // 封包內容 "main sub [hex]"，字串為 u16 長度 + UTF-8
    static string Packet(byte main, byte sub, params object[] fields)
    {
        // Only string, byte, uint and ulong fields are encoded; a value of any other type, such as
        // an int literal, adds no bytes, which is why callers write 1001u, 20000ul and (byte)1.
        var bytes = new System.Collections.Generic.List<byte>();
        foreach (object field in fields)
        {
            if (field is string)
            {
                byte[] text = Encoding.UTF8.GetBytes((string)field);
                // A string is written as a two-byte length followed by its UTF-8 bytes, so "Hi"
                // becomes 02-00-48-69 on a little-endian machine.
                bytes.AddRange(BitConverter.GetBytes((ushort)text.Length));
                bytes.AddRange(text);
            }
            else if (field is byte)
                bytes.Add((byte)field);
            else if (field is uint)
                bytes.AddRange(BitConverter.GetBytes((uint)field));
            else if (field is ulong)
                bytes.AddRange(BitConverter.GetBytes((ulong)field));
        }
        // BitConverter.ToString gives dash-separated upper-case hex, so Packet(9, 1, 1001u) yields
        // "9 1 [E9-03-00-00]" and a call with no fields yields "[]".
        return main + " " + sub + " [" + BitConverter.ToString(bytes.ToArray()) + "]";
    }

    // 確認對話框的「確定」(Message_02 的第二個按鈕)
    static void Confirm()
    {
        // Retries the click until the dialog exists, then waits two frames so the confirmed action
        // has run before the caller checks its result.
        Harness.Until(() => Program.Run("click Message_02(Clone)/[ic_Button_2]"));
        Harness.Frames(2);
    }

    // 工作 42：開啟舞台，顯示個人資料、影片、打賞榜與留言
    [Fact]
    public void Job42_OpenOwnStageShowsProfileVideosDonationsAndMessages()
    {
        PersonalStageUI ui = OpenOwnStage();

        // The stage request carries the viewed card id 1001 as its only field.
        Assert.Equal(Packet(9, 1, 1001u), Harness.Received(9, 1));
        // SongOne is listed first in the reply, but SongTwo is the main song and is the one shown.
        Assert.Equal("SongTwo", ui._view.SongName.text);  // 主歌排第一
        StageGridView profile = StageCell(ui, 0);
        Assert.Equal("alice", profile.Name.text);
        Assert.Equal("Hello", profile.IntroduceText.text);
        Assert.Equal("0", profile.Viewcount.text);
        Assert.Equal("4", profile.Votecount.text);
        Assert.Equal("3", profile.Giftcount.text);
        StageGridView first = StageCell(ui, 2);
        Assert.Equal("Carol", first.MsgName.text);
        Assert.Equal("Hi", first.Message.text);
        Assert.Equal("Yo", StageCell(ui, 3).Message.text);
        // The count covers the two top-level messages; the reply 20001 under message 20000 is not
        // counted.
        Assert.Equal("2", StageCell(ui, 1).Msgcount.text);

        Click(StageCell(ui, 0).MoreBtn);  // 打賞榜
        Assert.Contains("Carol", ui._view.RankTopThreeName[0].text);
        // Two Cakes at 5 charm plus one Star at 20 gives 2 * 5 + 20 = 30 for Carol's entry.
        Assert.Equal((uint)(2 * 5 + 20), CommonObject<Donation>.Object.DonationList[0].CharmValue);
    }

    // 工作 43：把目前的影片加入我的播放清單；再點一次，確認後移除
    [Fact]
    public void Job43_AddTheShownVideoToMyPlaylist()
    {
        PersonalStageUI ui = OpenOwnStage();

        // The first click adds the shown song; the second click on the same button asks for
        // confirmation and then removes it.
        Harness.Run("click EditBtn");
        Assert.True(VideoList.Instance.FindVideoList("SongTwo"));

        Harness.Run("click EditBtn");
        Confirm();
        Assert.False(VideoList.Instance.FindVideoList("SongTwo"));
    }

    // 工作 44：留言、回覆與刪除；未綁手機或含禁語時不送出
    [Fact]
    public void Job44_PostReplyAndDeleteStageMessages()
    {
        PersonalStageUI ui = OpenOwnStage();

        Harness.Run("click MsgBtn");
        // The message dialog stays closed until PhoneIsTied is set.
        Assert.False(ui._view.DialogObj.activeSelf);  // 未綁手機
        PlayerControl.CurrentControl.PlayerData.PhoneIsTied = true;
        Harness.Run("click MsgBtn");
        Assert.True(ui._view.DialogObj.activeSelf);
        Harness.Run("type InputMsg no spam here");
        Harness.Run("click SendBtn");
        // The filter rejects this text, so no (9,3) packet leaves.
        Harness.NotSent(9, 3);  // 禁語

        Harness.Run("type InputMsg Nice song");
        Harness.Run("click SendBtn");
        Assert.Equal(Packet(9, 3, 1001u, "Nice song"), Harness.Received(9, 3));
        // The server echoes the new message with id 30000 from alice; the test waits until the
        // list holds three top-level messages.
        Harness.Send("9 3 u32:1001 u64:30000 u8:0 s: u32:1001 s:alice s:\"Nice song\" u16:2020 u8:1 u8:2 u8:3 u8:6");
        Harness.Until(() => PersonalStage.Instance.MessageList.Count == 3);
        Harness.Frames(2);
        // The new message takes cell 2, the first message cell, so the newest message is listed
        // first.
        Assert.Equal("alice", StageCell(ui, 2).MsgName.text);

        // Carol's message 20000 has moved down to cell 3; the reply packet carries stage 1001,
        // parent message 20000 and its author 3003.
        Click(StageCell(ui, 3).ReplyBtn);
        Harness.Run("type InputMsg Thank you");
        Harness.Run("click SendBtn");
        Assert.Equal(Packet(9, 4, 1001u, 20000ul, 3003u, "Thank you"), Harness.Received(9, 4));
    }
    // 工作 45：投愛心票；票數為 0 時不開投票框
    [Fact]
    public void Job45_VoteForAContestantWithADailyTicket()
    {
        PersonalStageUI ui = OpenOwnStage();
        PlayerControl.CurrentControl.PlayerData.PhoneIsTied = true;
        Harness.Send("3 3 u8:1 u16:4 u16:2 u8:1 u16:3 u8:1 u16:4 u8:1 u16:5 u8:1");  // 已領今日票
        Harness.Send("9 8 u8:0");  // 今日尚未投票
        Harness.Frames(5);

        Harness.Run("click VoteBtn");
        // With no tickets available the vote box does not open.
        Assert.False(ui._view.VoteObj.activeSelf);  // 沒有票可用
        Harness.Send("3 3 u8:2 u16:1 u16:1 u16:3");  // 票數 3
        Harness.Frames(5);
        Harness.Run("click VoteBtn");
        Assert.True(ui._view.VoteObj.activeSelf);
        Harness.Run("click SendVote");
        // The vote packet names the stage 1001 and one ticket.
        Assert.Equal(Packet(9, 7, 1001u, (byte)1), Harness.Received(9, 7));
        // The reply's last field, 5, becomes PersonalStage.VoteCount, and a success closes the
        // vote box.
        Harness.Send("9 7 u32:1001 u8:0 u32:5");
        Harness.Until(() => !ui._view.VoteObj.activeSelf);
        Assert.Equal(5u, PersonalStage.Instance.VoteCount);
    }

    // 自己的舞台開啟送禮畫面 (已領首次免費道具)，補上禮物列表的格子
    static GiftUI OpenGifts()
    {
        OpenOwnStage();
        Harness.Send("3 3 u8:1 u16:1 u16:16 u8:1");
        Harness.Frames(5);
        Harness.Run("click GiftBtn");
        GiftUI gift = Harness.Opened<GiftUI>();
        // The gift list is pooled into the UI_Gift horizontal scroll rect so one GiftItemCallBack
        // exists per gift.
        Harness.Pool<GiftItemCallBack>(gift.PrefabObject.GetComponent<UI_Gift>().HorizontalScrollRect);
        Harness.Frames(2);
        return gift;
    }

    // 工作 46：送禮；同一禮物的連續點擊合併送出，鑽石不足的一下被拒
    [Fact]
    public void Job46_SendGiftsInBatches()
    {
        GiftUI gift = OpenGifts();
        GiftItemCallBack[] cells = gift.PrefabObject.GetComponentsInChildren<GiftItemCallBack>();
        Assert.Equal(GiftManager.Instance.GiftNum, cells.Length);

        // Three quick clicks on one gift are merged into a single (6,1) packet with gift 1, count
        // 3 and target 1001.
        for (int i = 0; i < 3; i++)
            Click(cells[0].Btn);  // Flower 100 金幣
        Assert.Equal(Packet(6, 1, (byte)1, (byte)3, 1001u), Harness.Received(6, 1));
        // Clearing the received packets and waiting 40 frames lets the cooldown pass, so the next
        // batch is sent on its own.
        Harness.ClearReceived();
        Harness.Frames(40);  // 冷卻

        for (int i = 0; i < 3; i++)
            Click(cells[3].Btn);  // Crown 50 鑽石：100 鑽石只夠兩個
        Assert.Equal(Packet(6, 1, (byte)4, (byte)2, 1001u), Harness.Received(6, 1));
        Assert.Contains("Message 111.", Harness.Tree());  // 鑽石不足：問要不要去商城
        Harness.Run("click Message_02(Clone)/[ic_Button_1]");
    }

    // 工作 47：金幣不足時以鑽石兌換金幣 (1 鑽石 = 5 金幣，不超過持有的鑽石)
    [Fact]
    public void Job47_ExchangeDiamondsForGoldWhenGoldRunsShort()
    {
        GiftUI gift = OpenGifts();
        GiftItemCallBack cake = gift.PrefabObject.GetComponentsInChildren<GiftItemCallBack>()[1];

        for (int i = 0; i < 3; i++)
            Click(cake.Btn);  // Cake 500 金幣：1000 金幣只夠兩個，第三個問要不要兌換
        // The third Cake click asks whether to exchange diamonds, and Confirm opens the exchange
        // screen.
        Confirm();
        ExchangeUI exchange = Harness.Opened<ExchangeUI>();
        Assert.Equal("10", exchange.PrefabObject.GetComponent<UI_Exchange>().InputMsg.text);
        // Typing 500 is clamped to 100, the diamonds held.
        Harness.Run("type ExchangeUI/[InputMsg]/InputMsg 500");
        Assert.Equal("100", exchange.PrefabObject.GetComponent<UI_Exchange>().InputMsg.text);
        Harness.Run("type ExchangeUI/[InputMsg]/InputMsg 30");
        // At 5 gold per diamond, 30 diamonds show as 150 gold.
        Assert.Equal("150", exchange.PrefabObject.GetComponent<UI_Exchange>().MoneyValue.text);
        Harness.Run("click Btn_Change");
        // The exchange packet carries the diamonds spent (30) and the gold expected (150).
        Assert.Equal(Packet(2, 11, 30u, 150u), Harness.Received(2, 11));
    }
    // 工作 48：尚未報名時從自己的舞台開報名畫面；報名成功後關閉舞台並記為已報名
    [Fact]
    public void Job48_SignUpFromMyStage()
    {
        PersonalStageUI ui = OpenOwnStage();

        // Before sign-up this button on the profile cell opens the sign-up screen.
        Click(StageCell(ui, 0).NoVideoBtn1);
        Harness.Opened<SignUpUI>();
        // A (10,1) reply of 1 marks the player as applied and closes both the sign-up screen and
        // the stage.
        Harness.Send("10 1 u8:1");
        Harness.Until(() => PlayerControl.CurrentControl.PlayerData.IsApplied);
        Assert.False(UIStation.Class<SignUpUI>().Visible);
        Assert.False(ui.Visible);
    }

    // 工作 49：報名畫面選手機影片 (到裝置影片與上傳外掛的替身為止)；錄影按鈕 (工作 50) 由畫面自己隱藏
    [Fact]
    public void Job49_PickAPhoneVideoToSignUp()
    {
        PersonalStageUI ui = OpenOwnStage();
        Click(StageCell(ui, 0).NoVideoBtn1);
        // The record button is already hidden when the sign-up screen opens.
        Assert.False(Harness.Opened<SignUpUI>().PrefabObject.GetComponent<UI_SignUp>().RecordBtn.gameObject.activeSelf);

        Harness.Run("click SelectVideoBtn");
        Harness.Opened<VideoPickUI>();
        // The picker opened from sign-up is put in the SignUP state.
        Assert.Equal(VideoPick.VideoPickState.SignUP, VideoPick.Instant.State);
    }

    // 工作 51：設定主歌 (第 1 首)；伺服器確認後只有那一首是主歌
    [Fact]
    public void Job51_SetTheMainSong()
    {
        PersonalStageUI ui = OpenOwnStage();
        // With IsApplied set, the same profile button opens the song editor instead of sign-up.
        PlayerControl.CurrentControl.PlayerData.IsApplied = true;
        Click(StageCell(ui, 0).NoVideoBtn1);
        EditSongUI edit = Harness.Opened<EditSongUI>();
        Harness.Pool<TrackGridCallBack>(edit.PrefabObject.GetComponent<EditSongUIView>().VerticalScroll);
        Harness.Frames(2);
        TrackGridCallBack[] tracks = edit.PrefabObject.GetComponentsInChildren<TrackGridCallBack>();
        Assert.Equal(3, tracks.Length);  // R_Condition 三個欄位

        // Pressing B01 on the first row and confirming sends (10,3) with that row's number, 1.
        Click(tracks[0].B01);
        Confirm();
        Assert.Equal(Packet(10, 3, (byte)1), Harness.Received(10, 3));
        Harness.Send("10 3 u8:1");
        // After the server's reply only the first edited video is the main song.
        Harness.Until(() => PersonalStage.Instance.EditVideo[0].IsMaster);
        Assert.False(PersonalStage.Instance.EditVideo[1].IsMaster);

        // 編輯已審核的第 2 首：先問 (127)，按編輯才開選擇視窗
        Harness.Until(() => Program.Run("click Message_01(Clone)/[ic_Button_1]"));  // 訊息 121
        // B02 on the second row asks first; pressing the dialog's first button opens the selection
        // panel.
        Click(tracks[1].B02);
        Harness.Until(() => Program.Run("click Message_02(Clone)/[ic_Button_1]"));
        Assert.True(edit.PrefabObject.GetComponent<EditSongUIView>().SelectObj.activeSelf);
    }
}
