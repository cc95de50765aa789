/*
 * Covers the player card and its social screens: own and other cards, profile editing and
 * birth-date checks, picture upload, follow and unfollow, paged fan and follow lists, the gift
 * box, search by name, id and song, reporting, the share reward, dolls, item sending, parcels,
 * vote records and recommendations. The helpers build on each other: Map logs in and returns the
 * map view, OwnCard opens the player's card from it, and BobsCard opens player 2002 on top with a
 * canned server reply. Dialog looks up a message row, waits for its text and clicks a button on
 * the matching Message_0N clone, so an open dialog never blocks the next step. Ids in received hex
 * are little-endian (1001 = E9-03-00-00, 2002 = D2-07-00-00), and strings carry a two-byte length
 * before their bytes.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 個人卡片與社交：卡片、編輯、頭像、關注、粉絲/關注清單、禮物盒、搜尋、檢舉、分享、公仔與物品、送物、包裹、投票紀錄、推薦
public class Jobs28_41ProfileTests
{
    // 啟動、接受條款並登入到主地圖
    static UI_BigMap Map()
    {
        return Harness.Login().bigmap;
    }

    // 主地圖上點「車」建築 (MapInfo 送出的訊息)：開啟自己的個人卡片
    static CharacterUI OwnCard(UI_BigMap map)
    {
        // Unity's SendMessage calls any method named Car on the map object's components, the same
        // call the map buildings use.
        map.SendMessage("Car");
        return Harness.Opened<CharacterUI>();
    }

    // 從自己的卡片開 Bob (2002) 的卡片，伺服器送來他的資料
    static CharacterUI BobsCard()
    {
        CharacterUI card = OwnCard(Map());
        CommonObject<Character>.Object.OpenUI(2002u);
        Harness.Send("2 16 u8:0 s: u32:2002 s:Bob u8:0 u8:2 u8:30 u8:3 u32:0 u32:120 u32:5 u32:6 u16:3 u32:50 u16:1 u32:9 u8:0 u32:4 u16:1");
        // The follow button is only shown on another player's card, so it becomes active once the
        // reply for 2002 has been applied.
        Harness.Until(() => card.view.ic_Trace.gameObject.activeInHierarchy);
        return card;
    }

    // 對話框顯示訊息 id，按一個按鈕關閉 (開著的對話框會擋住下一個)
    static void Dialog(ushort id, int button = 1)
    {
        R_Message data = TableData.GetData<R_Message>(id);
        // The row's Msg1 text must be on screen before the click, so a test cannot move on while
        // the dialog is still pending.
        Harness.ShowsText("\"" + data.Msg1 + "\"");
        // UIKind picks the prefab copy, for example Message_01 or Message_02; button 1 is the
        // default.
        Harness.Run("click Message_0" + data.UIKind + "(Clone)/[ic_Button_" + button + "]");
    }

    [Fact]
    public void Job28_ProfileCardShowsOwnDataAndAsksTheServerForOthers()
    {
        CharacterUI card = OwnCard(Map());
        Assert.Equal("alice", card.view.ic_AliasName.text);
        Assert.Equal("1001", card.view.ic_ID.text);
        Assert.False(card.view.ic_Trace.gameObject.activeSelf);

        CommonObject<Character>.Object.OpenUI(2002u);
        // Another player's card asks the server first; the fans button is already hidden before
        // any reply arrives.
        Assert.Equal("2 16 [D2-07-00-00]", Harness.Received(2, 16));
        Assert.False(card.view.ic_Fans_Button.gameObject.activeSelf);
        Harness.Send("2 16 u8:1 s: u32:2002 s:Bob u8:0 u8:2 u8:30 u8:3 u32:0 u32:120 u32:5 u32:6 u16:3 u32:50 u16:1 u32:9 u8:0 u32:4 u16:1");
        Harness.Until(() => card.view.ic_ID.text == "2002");
        Assert.Equal("Bob", card.view.ic_AliasName.text);
        Assert.Equal("30", card.view.ic_Age.text);
        Assert.Equal("5", card.view.ic_Fans.text);
        Assert.True(card.view.ic_Trace.gameObject.activeSelf);
        // String 81 labels the follow button before following; Job31 expects string 82 after the
        // server confirms.
        Assert.Equal(R_String.Get(81), card.view.ic_Trace_Text.text);
    }

    [Fact]
    public void Job29_EditProfileChecksTheFieldsThenSendsAndWritesBack()
    {
        OwnCard(Map());
        Harness.Run("click ic_Edited_Button");
        CharacterEditUI edit = Harness.Opened<CharacterEditUI>();

        // An 11-character name is refused with MESSAGE_18, and nothing is sent.
        Harness.Run("type CharacterEditUI/[ic_AliasName]/ic_AliasName Alicia12345");
        Harness.Run("click ic_Save");
        Dialog(CharacterEdit.MESSAGE_18);
        Harness.Run("type CharacterEditUI/[ic_AliasName]/ic_AliasName Alicia");
        // An introduction containing "badword" is refused with MESSAGE_20; neither refusal sends 1
        // 2.
        Harness.Run("type ic_Introduction I sing badword songs");
        Harness.Run("click ic_Save");
        Dialog(CharacterEdit.MESSAGE_20);
        Harness.NotSent(1, 2);

        Harness.Run("type ic_Introduction I sing");
        Harness.Run("click ic_Save");
        // 名字、性別 1、2000/1/1、星座 12 (摩羯)、城市 1、自我介紹
        Assert.Equal("1 2 [06-00-41-6C-69-63-69-61-01-D0-07-01-01-0C-01-06-00-49-20-73-69-6E-67]", Harness.Received(1, 2));
        // Result 10 shows MESSAGE_17, writes name and introduction into PlayerData and closes the
        // editor.
        Harness.Send("1 3 u8:10");
        Dialog(CharacterEdit.MESSAGE_17);
        Assert.Equal("Alicia", PlayerControl.CurrentControl.PlayerData.AliasName);
        Assert.Equal("I sing", PlayerControl.CurrentControl.PlayerData.Introduction);
        Assert.False(edit.Visible);
    }

    [Fact]
    public void BirthDateMustBeRealAndNotInTheFuture()
    {
        Map();
        CharacterEdit edit = CommonObject<CharacterEdit>.Object;
        R_Date date;
        byte star;
        // 21 March 2000 is accepted, and the star comes from GetStar(3, 21).
        Assert.True(edit.Check_Birth("2000", "3", "21", out date, out star, false));
        Assert.Equal(2000, date.Year);
        Assert.Equal(PlayerData.GetStar(3, 21), star);
        // 29 February 2001 does not exist, since 2001 is not a leap year, so it is refused; so is
        // an empty year.
        Assert.False(edit.Check_Birth("2001", "2", "29", out date, out star, false));
        Assert.False(edit.Check_Birth("", "5", "1", out date, out star, false));
        // The future is judged against server time, so any date in the next server year is
        // refused, as is year 1700.
        string next = (PlayerControl.CurrentControl.ServerTime.Year + 1).ToString();
        Assert.False(edit.Check_Birth(next, "1", "1", out date, out star, false));
        Assert.False(edit.Check_Birth("1700", "1", "1", out date, out star, false));
    }

    [Fact]
    public void Job30_PickedPictureIsUploadedBeforeTheServerIsTold()
    {
        OwnCard(Map());
        Harness.Run("click ic_Edited_Button");
        Harness.Opened<CharacterEditUI>();
        Harness.Run("click ic_SelectPicture");
        Harness.Opened<PicturePickUI>();
        PicturePick pick = CommonObject<PicturePick>.Object;
        // Waits until the picker has finished loading the device album.
        Harness.Until(() => pick.IsDoneGetAll);

        // 裝置相簿裡的一張圖 (這台機器的相簿是空的)，點它的格子
        string file = Path.Combine(Application.persistentDataPath, "photo.png");
        // The test picture is 32 bytes; the bytes uploaded must match them exactly.
        byte[] photo = new byte[32];
        photo[0] = 0x89;
        File.WriteAllBytes(file, photo);
        // The album is empty on this machine, so an item is added directly and the list redrawn
        // before a cell can be clicked.
        pick.Items.Add(new PicturePickItem { FilePath = file });
        PicturePickView view = UIStation.Class<PicturePickUI>().PrefabObject.GetComponent<PicturePickView>();
        UIStation.Class<PicturePickUI>().UpdateList();
        Harness.Pool<PicturePickViewItem>(view.ic_ScrollRect, view.ic_ScrollItem);
        PicturePickViewItem cell = Harness.Cell<PicturePickViewItem>(view.ic_ScrollRect, 0);
        cell.ic_Button1.onClick.Invoke();
        // 1 15 with 01 is sent only after the upload; Uploaded holds the bytes that reached the
        // file server.
        Assert.Equal("1 15 [01]", Harness.Received(1, 15));
        Assert.Equal(photo, Harness.Uploaded);

        // 上傳頁連不上：不通知伺服器
        GameLaunchTask.Instance.FileServerList[0].IP = "127.0.0.1:" + Harness.FreePort();
        Harness.ClearReceived();
        pick.Items.Add(new PicturePickItem { FilePath = file });
        cell.ic_Button1.onClick.Invoke();
        Harness.NotSent(1, 15);
    }

    [Fact]
    public void Job31_FollowSendsAtOnceAndUnfollowAsksFirst()
    {
        CharacterUI card = BobsCard();

        Harness.Run("click ic_Trace");
        // Follow sends 2002 and 01 at once; the reply changes the label to string 82.
        Assert.Equal("2 15 [D2-07-00-00-01]", Harness.Received(2, 15));
        Harness.Send("2 15 u8:0 u32:2002 u8:1");
        Harness.Until(() => card.view.ic_Trace_Text.text == R_String.Get(82));

        Harness.ClearReceived();
        Harness.Run("click ic_Trace");
        // Unfollow sends nothing until dialog 11 is confirmed with button 1, then sends 2002 with
        // 00.
        Harness.NotSent(2, 15);
        Dialog(11);
        Assert.Equal("2 15 [D2-07-00-00-00]", Harness.Received(2, 15));
    }

    [Fact]
    public void Job32_FansListShowsTheFansAndAsksForMissingPages()
    {
        OwnCard(Map());
        Harness.Run("click ic_Fans_Button");
        FansListUI list = Harness.Opened<FansListUI>();
        // The own fans list asks for owner 1001 from position 1.
        Assert.Equal("2 13 [E9-03-00-00-01-00-00-00]", Harness.Received(2, 13));
        Harness.Pool<FansListPrefabCell>(list.view.ic_ScrollRect, list.view.ic_ScrollItem);

        // 共 102 人，第一頁只來了兩人
        Harness.ClearReceived();
        // The reply gives owner 1001, total 102, start 1, count 2, then each fan's fields.
        Harness.Send("2 13 u32:1001 u32:102 u32:1 u16:2 u8:0 s: u32:2002 s:Bob u8:0 u8:20 u8:1 u8:1 u8:1 s: u32:2003 s:Cat u8:1 u8:0 u8:0 u8:0");
        Harness.Until(() => list.view.ic_ListCount.text == R_String.Get(84) + "102");
        // Items is sized to the total of 102 even though only two entries have data.
        Assert.Equal(102, CommonObject<FansList>.Object.Items.Count);
        string tree = Harness.Tree();
        Assert.Contains("\"Bob\"", tree);
        // A fan's line joins the city name and age 20 with a full-width comma.
        Assert.Contains("\"" + CStr.CityName[1] + "，20\"", tree);
        Assert.Contains("\"Cat\"", tree);
        // 第 3 格還沒有資料：向伺服器要第 101 筆開始的那一頁 (每頁 100 筆，只有頁首的格子會要)
        Assert.Equal("2 13 [E9-03-00-00-65-00-00-00]", Harness.Received(2, 13));
    }

    [Fact]
    public void Job33_GiftBoxAddsUpTheReceivedGifts()
    {
        OwnCard(Map());
        Harness.Run("click ic_Gifts_Button");
        GiftBoxUI box = Harness.Opened<GiftBoxUI>();
        Assert.Equal("2 17 [E9-03-00-00]", Harness.Received(2, 17));
        // Two gift kinds with counts 5 and 2 give a total of 7.
        Harness.Send("2 17 u32:1001 u32:7 u16:2 u8:1 u32:5 u8:2 u32:2");
        Harness.Until(() => box.view.ic_Gifts.text == "7");
        Assert.False(box.view.ic_EmptyText.gameObject.activeSelf);

        // An empty reply sets the total to 0 and shows the empty text.
        Harness.Send("2 17 u32:1001 u32:0 u16:0");
        Harness.Until(() => box.view.ic_Gifts.text == "0");
        Assert.True(box.view.ic_EmptyText.gameObject.activeInHierarchy);
    }

    [Fact]
    public void Job34_SearchByNicknameListsPlayersAndOpensTheirCard()
    {
        Map();
        Harness.Run("click Search");
        CharacterSearchUI search = Harness.Opened<CharacterSearchUI>();
        CharacterSearchUIPrefab view = search.PrefabObject.GetComponent<CharacterSearchUIPrefab>();
        Harness.Pool<CharacterSearchViewItem>(view.ic_ScrollRect, view.ic_ScrollItem);

        // Input of only spaces is refused with message 161 before anything is sent.
        Harness.Run("type ic_Input    ");
        Harness.Run("click ic_Search");
        Dialog(161);

        Harness.Run("type ic_Input Bob");
        Harness.Run("click ic_Search");
        // A name search sends four zero bytes, then 03-00 and "Bob".
        Assert.Equal("2 18 [00-00-00-00-03-00-42-6F-62]", Harness.Received(2, 18));
        Harness.Send("2 18 u8:0 u32:2 u8:0 s: u32:2002 s:Bob u8:1 s: u32:2004 s:Bobby");
        Harness.Until(() => view.ic_ResultNum.text == "2");
        Assert.Contains("\"Bobby\"", Harness.Tree());

        Harness.ClearReceived();
        Harness.Cell<CharacterSearchViewItem>(view.ic_ScrollRect, 1).ic_Button.onClick.Invoke();
        // Cell 1 is Bobby; clicking it requests card 2004 (D4-07-00-00) and opens the card screen.
        Assert.Equal("2 16 [D4-07-00-00]", Harness.Received(2, 16));
        Harness.Opened<CharacterUI>();
    }

    [Fact]
    public void SearchByIdSendsOnlyAValidNumber()
    {
        Map();
        Harness.Run("click Search");
        CharacterSearchUI search = Harness.Opened<CharacterSearchUI>();
        CharacterSearchUIPrefab view = search.PrefabObject.GetComponent<CharacterSearchUIPrefab>();
        Harness.Run("toggle ic_Condition_ID");

        Harness.Run("type ic_Input abc");
        Harness.Run("click ic_Search");
        // Non-numeric input in ID mode gives 0 results and the empty text without sending 2 18.
        Assert.Equal("0", view.ic_ResultNum.text);
        Assert.True(view.ic_EmptyText.gameObject.activeSelf);
        Harness.NotSent(2, 18);

        Harness.Run("type ic_Input 2002");
        Harness.Run("click ic_Search");
        Assert.Equal("2 18 [D2-07-00-00]", Harness.Received(2, 18));

        Harness.Run("toggle ic_Condition_Song");
        Harness.Run("type ic_Input Moon");
        Harness.Run("click ic_Search");
        // Song search uses message 2 19, with 04-00 and "Moon".
        Assert.Equal("2 19 [04-00-4D-6F-6F-6E]", Harness.Received(2, 19));
    }

    [Fact]
    public void Job35_ReportFromAnotherCardOpensAMailToService()
    {
        BobsCard();

        // The mail subject is "Report 2002 Bob", with spaces encoded as %20.
        Assert.Contains("OpenURL: mailto:" + GlobalConst.SERVICE_MAIL + "?subject=Report%202002%20Bob", Harness.Printed("click ic_MenuItem[3]"));
    }

    [Fact]
    public void Job36_ShareRewardIsAskedOnlyWhileTheShareMissionIsOpen()
    {
        Map();
        // While share mission 11 is open, CheckAndSend asks for the reward with an empty 17 2.
        BarManager.Instance.CheckAndSend();
        Assert.Equal("17 2 []", Harness.Received(17, 2));

        Harness.ClearReceived();
        R_BarMission share = TableData.GetList<R_BarMission>().Find(m => m.No == 11);
        // Updating the mission's EndMark in StaticSign closes it, so the next check sends nothing.
        PlayerControl.CurrentControl.PlayerData.StaticSign.Update(share.EndMark, 1);
        BarManager.Instance.CheckAndSend();
        Harness.NotSent(17, 2);
    }

    [Fact]
    public void Job37_DollsShowTheWornDollAndEquipAnother()
    {
        UI_BigMap map = Map();
        Harness.Send("3 1 u8:16 u16:1 u8:1");
        Harness.Send("3 1 u8:16 u16:2 u8:1");
        Harness.Send("3 1 u8:15 u16:2");
        // Two kind-16 updates for dolls 1 and 2 arrive first; the kind-15 update with 2 then sets
        // the worn doll.
        Harness.Until(() => PlayerControl.CurrentControl.PlayerData.DollID == 2);
        OwnCard(map);
        Harness.Run("click ic_DollUI");
        CharacterDollUI dolls = Harness.Opened<CharacterDollUI>();
        CharacterDollUIPrefab view = dolls.PrefabObject.GetComponent<CharacterDollUIPrefab>();
        // Opening the doll screen requests 15 3, and the worn doll is shown with its equip button
        // disabled.
        Assert.Equal("15 3 []", Harness.Received(15, 3));
        Assert.Equal("NO.2", view.ic_ID.text);
        Assert.False(view.ic_SetSelect.interactable);

        // 公仔格子 (DollListItemView) 被選時做的事
        CommonObject<CharacterDoll>.Object.SelectID = 1;
        // Setting SelectID and refreshing is what a doll cell does when selected.
        CommonObject<CharacterDoll>.Object.UpdateSelectDoll();
        Assert.Equal("NO.1", view.ic_ID.text);
        Harness.Run("click ic_SetSelect");
        // Equip sends doll 1 as 01-00; the server's kind-15 update confirms it and message 281
        // follows.
        Assert.Equal("3 5 [01-00]", Harness.Received(3, 5));
        Harness.Send("3 1 u8:15 u16:1");
        Harness.Until(() => PlayerControl.CurrentControl.PlayerData.DollID == 1);
        Dialog(281);
        Assert.False(view.ic_SetSelect.interactable);
    }

    [Fact]
    public void Job38_SendAnItemToAFollowedPlayer()
    {
        UI_BigMap map = Map();
        // Two items arrive, but only one can be sent, so the send list holds a single entry.
        Harness.Send("3 2 u16:2 u16:1 u16:1 u8:1 u16:2 u16:3 u8:1");
        Harness.Until(() => PlayerControl.CurrentControl.PlayerData.ItemBag.Count() == 2);
        OwnCard(map);
        Harness.Run("click ic_Tracks_Button");
        FansListUI list = Harness.Opened<FansListUI>();
        Harness.Pool<FansListPrefabCell>(list.view.ic_ScrollRect, list.view.ic_ScrollItem);
        Assert.Equal("2 14 [E9-03-00-00-01-00-00-00]", Harness.Received(2, 14));
        Harness.Send("2 14 u32:1001 u32:1 u32:1 u16:1 u8:0 s: u32:2002 s:Bob u8:0 u8:20 u8:1 u8:1 u8:0");
        Harness.ShowsText("\"Bob\"");

        Harness.Cell<FansListPrefabCell>(list.view.ic_ScrollRect, 0).ic_Send.onClick.Invoke();
        Harness.Opened<ItemSendUI>();
        ItemSendControl send = CommonObject<ItemSendControl>.Object;
        Assert.Single(send.Items);                     // 只有可送的物品 (R_Item.CanSend)
        Harness.Run("click ItemSendUI/[ic_Send]/ic_Send");
        Harness.NotSent(15, 1);      // 還沒選物品

        // Nothing is sent until an item is selected.
        send.SelectField = send.Items[0];
        Harness.Run("click ItemSendUI/[ic_Send]/ic_Send");
        // The request carries target 2002, then two two-byte values, 01-00 and 01-00.
        Assert.Equal("15 1 [D2-07-00-00-01-00-01-00]", Harness.Received(15, 1));
        Harness.Send("15 2 u8:0");
        Harness.ShowsText("\"Microphone was sent to Bob.\"");
    }

    [Fact]
    public void Job39_CollectAllParcelItems()
    {
        UI_BigMap map = Map();
        // Two parcel entries arrive, from Bob and from Cat.
        Harness.Send("15 1 u8:2 u8:1 u16:1 u32:2002 s: u8:0 s:Bob u8:2 u16:2 u32:2003 s: u8:0 s:Cat");
        Harness.Send("3 1 u8:15 u16:1");
        Harness.Until(() => CommonObject<ItemParcelControl>.Object.HasCount() && PlayerControl.CurrentControl.PlayerData.DollID == 1);
        OwnCard(map);
        Harness.Run("click ic_DollUI");
        CharacterDollUI dolls = Harness.Opened<CharacterDollUI>();
        // 兩個同名的 ic_ParcelButton/ic_Open 在同一個畫面上：按物品頁 (ItemPrefab) 的那個
        dolls.PrefabObject.GetComponent<ItemPrefab>().ic_ParcelButton.ic_Open.onClick.Invoke();
        // The parcel list shows both entries.
        Harness.Opened<ItemParcelUI>();
        Assert.Equal(2, CommonObject<ItemParcelControl>.Object.ShowItems.Count);

        Harness.ClearReceived();
        Harness.Run("click ic_GetAll");
        // Collect-all asks first; button 2 of message 289 confirms.
        Dialog(289, 2);
        // One 15 4 request is sent per parcel entry, two in all.
        Harness.Until(() => Harness.Count(15, 4) == 2);
        Assert.Equal("15 4 [01-01-00]", Harness.Received(15, 4));
    }

    [Fact]
    public void Job40_VoteRecordsListTheMostSupportedSingers()
    {
        Map();
        // A kind-6 count update sets the voting count to 3, which the record screen shows as
        // tickets.
        Harness.Send("3 1 u8:6 u16:" + (int)EPlayerCountKind.Voting + " u16:3");
        Harness.Until(() => PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount((byte)EPlayerCountKind.Voting) == 3);
        Harness.Run("click Vote");
        RecordVotingUI records = Harness.Opened<RecordVotingUI>();
        Assert.Equal("9 8 []", Harness.Received(9, 8));
        Assert.Equal("3", records.view.ic_Ticket_Count.text);
        // The reply lists two often-supported singers, then one recent one; Items holds the first
        // group and MixList the recent one.
        Harness.Send("9 9 u8:2 s: u32:2002 s:Bob u32:2 s: u32:2003 s:Cat u32:1 u8:1 s: u32:2004 s:Dan");
        Harness.Until(() => RecordVoting.Instance.IsGetDone);
        Assert.Equal(2, RecordVoting.Instance.Items.Count);
        Assert.Equal("Bob", RecordVoting.Instance.Items[0].AliasName);
        Assert.Equal("Dan", RecordVoting.Instance.MixList[0].AliasName);
    }

    // 40 規則：沒有常投的歌手、只有最近投的：切到最近榜仍列出最近投的歌手
    [Fact]
    public void Job40_TheRecentBoardListsItsSingersWhenNoneIsOftenSupported()
    {
        Map();
        Harness.Send("3 1 u8:6 u16:" + (int)EPlayerCountKind.Voting + " u16:1");
        Harness.Until(() => PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount((byte)EPlayerCountKind.Voting) == 1);
        Harness.Run("click Vote");
        RecordVotingUI records = Harness.Opened<RecordVotingUI>();
        Harness.Received(9, 8);
        Harness.Send("9 9 u8:0 u8:1 s: u32:2004 s:Dan");
        Harness.Until(() => RecordVoting.Instance.IsGetDone);
        // Switching to toggle 1 shows the recent board, which still lists Dan when no singer is
        // often supported.
        records.view.m_Button[1].toggle.isOn = true;
        Assert.Single(RecordVoting.Instance.Items);
        Assert.Equal("Dan", RecordVoting.Instance.Items[0].AliasName);
        Assert.Equal(1, records.view.ic_ScrollRect.totalCount);
    }

    [Fact]
    public void Job41_FriendRecommendationsScreenShowsItsEmptyRecommendPage()
    {
        Map();
        FRecommended.Instance.OpenRecommendUI();
        FRecommendedUI ui = Harness.Opened<FRecommendedUI>();
        FRecommendedView view = ui.PrefabObject.GetComponent<FRecommendedView>();
        // 沒有任何程式填入推薦名單：顯示空清單訊息
        Assert.True(view.ic_EmptyText.gameObject.activeSelf);
        // The empty text is string 3512, and the recommendation grid stays hidden.
        Assert.Equal(R_String.Get(3512), view.ic_EmptyText.text);
        Assert.False(view.RecommendGrid.activeSelf);
    }
}
