/*
 * Drives the fan chat-room screen through scripted clicks, typing and pushed group 12 messages,
 * then checks what the UI shows and which requests it sent back. OpenChatRooms logs in, opens the
 * chat-room building and answers the room-list request with Rooms. JoinMainRoom builds on it by
 * clicking the main room's join button and answering with MainRoom, and each test starts from one
 * of these two helpers. View reads the view off the registered ChatRoomUI on every call instead of
 * keeping a reference.
 */
using UnityEngine;
using Xunit;

// 粉絲聊天室：瀏覽與加入、開房、留言表情與成員、擴散、離開、房內問答、從聊天投票
public class Jobs63_69ChatRoomTests
{
    /// <summary>
    /// Two-room list answer. The main room, MainRoom by Amy, carries the head count 100 that test
    /// 63 reads back from main_Count. BobRoom by Bob becomes scroll cell 0.
    /// </summary>
    const string Rooms = "12 1 u8:2 u8:1 u32:2001 s: u8:1 s:MainRoom s:Amy u8:1 u8:20 u32:100 u8:2 u32:2002 s: u8:0 s:BobRoom s:Bob u8:0 u8:22 u32:7";
    // 主房間：兩位粉絲頭像、兩句舊留言 (第二句是替 Amy 拉票的投票貼)
    const string MainRoom = "12 3 u8:0 u8:1 u32:2001 s: s:Amy s:MainRoom u32:101 u8:2 u32:2001 s: u32:2003 s: u8:2 u32:2001 s: u8:1 s:Amy s:hi u16:0 u32:0 u32:2003 s: u8:0 s:Cat s:vote u16:0 u32:2001 s: s:Amy";

    // 地圖建築「聊天室」：MapInfo 的 Msg 即點擊時送給 UI_BigMap 的訊息
    static void OpenChatRooms()
    {
        Harness.Building(Harness.Login(), "LiveChat");
        Harness.Opened<ChatRoomUI>();
        // Opening the screen is expected to request the room list by itself. The list only fills
        // once Rooms is pushed back, and ShowsText confirms that by finding the main room title in
        // the UI tree.
        Harness.Received(12, 1);
        Harness.Send(Rooms);
        Harness.ShowsText("\"MainRoom\"");
    }

    /// <summary>
    /// Returns only after ChatRoomUIInfo is active, so callers can assert on the room panel
    /// straight away; the join request must have gone out before MainRoom is answered.
    /// </summary>
    static ChatRoomView JoinMainRoom()
    {
        OpenChatRooms();
        Harness.Run("click Add_MainChatRoom");
        Harness.Received(12, 3);
        Harness.Send(MainRoom);
        // Polls instead of asserting at once, so the join answer may be handled over later frames.
        Harness.Until(() => View().ChatRoomUIInfo.activeSelf);
        return View();
    }

    static ChatRoomView View()
    {
        // Goes through UIStation each time, so a test always sees the view that the registered
        // ChatRoomUI currently holds.
        return UIStation.Class<ChatRoomUI>()._view;
    }

    // 63
    [Fact]
    public void RoomListShowsTheMainRoomAndJoiningShowsItsTalk()
    {
        OpenChatRooms();
        Assert.Equal("100", View().main_Count.text);
        // The pool has to be set up before Cell can fetch a row. Index 0 holds BobRoom, while the
        // main room's figures appear in the separate main_ fields.
        Harness.Pool<ChatRoomItem>(View().ic_ScrollRect);
        ChatRoomItem cell = Harness.Cell<ChatRoomItem>(View().ic_ScrollRect, 0);
        Assert.Equal("BobRoom", cell.ic_Title.text);
        cell.Add_ChatRoom.onClick.Invoke();
        Assert.Equal("12 3 [02-D2-07-00-00]", Harness.Received(12, 3));
        // A refusal (u8:1) to the BobRoom join must raise message 254, and the dialog is dismissed
        // before the main room is tried.
        Harness.Send("12 3 u8:1");
        Harness.ShowsText("Message 254.");  // 無法加入
        Harness.Run("click [ic_Button_1]");

        Harness.Run("click Add_MainChatRoom");
        Harness.Send(MainRoom);
        Harness.Until(() => View().ChatRoomUIInfo.activeSelf);
        // A successful join sets IsDone and hides the list panel PartyInfo; test 67 checks that
        // both revert on leaving.
        Assert.True(ChatRoom.Instance.IsDone);
        Assert.False(View().PartyInfo.activeSelf);
        Assert.Equal("MainRoom", View().m_Title.text);
        // MainRoom brings two old posts, so the talk list starts at two; test 65 grows it to four.
        Assert.Equal(2, View().ic_ChatRoomScrollRect.totalCount);
        // A 12 4 push updates only the in-room counter m_Count, which is separate from the list's
        // main_Count.
        Harness.Send("12 4 u32:102");
        Harness.Until(() => View().m_Count.text == "102");
    }

    // 63 規則：250 人以上的房間不能加入
    [Fact]
    public void AFullMainRoomHidesItsJoinButton()
    {
        OpenChatRooms();
        Assert.True(View().Add_MainChatRoom.gameObject.activeSelf);
        // The button is visible at 100, and re-pushing the list with exactly 250 must hide it and
        // enable the full marker, so 250 is the lowest blocked count.
        Harness.Send("12 1 u8:1 u8:1 u32:2001 s: u8:1 s:MainRoom s:Amy u8:1 u8:20 u32:250");
        Harness.Until(() => !View().Add_MainChatRoom.gameObject.activeSelf);
        Assert.True(View().main_TableFull.enabled);
    }

    // 64
    [Fact]
    public void OpeningMyRoomChecksTheNameAndEntersIt()
    {
        OpenChatRooms();
        Harness.Run("click Open_ChatRoom");
        // Name checks run in turn: an empty name gives 263, then a banned word gives 255. The
        // typed text survives the rejection so it can be edited.
        Harness.Run("click SignupBtn");
        Harness.ShowsText("Message 263.");  // 空名稱
        Harness.Run("click [ic_Button_1]");
        Harness.Run("type SignupChatRoomName badword room");
        Harness.Run("click SignupBtn");
        Harness.ShowsText("Message 255.");  // 禁用字
        Harness.Run("click [ic_Button_1]");
        Assert.Equal("badword room", View().SignupChatRoomName.text);

        Harness.Run("type SignupChatRoomName My Room");
        Harness.Run("click SignupBtn");
        // The create request is matched byte for byte against the typed name. A success answer
        // must trigger an immediate join request for the new room and close the signup panel.
        Assert.Equal("12 2 [07-00-4D-79-20-52-6F-6F-6D]", Harness.Received(12, 2));
        Harness.Send("12 2 u8:0 s: u8:3");
        Assert.Equal("12 3 [03-E9-03-00-00]", Harness.Received(12, 3));
        Assert.False(View().SignupChatRoomUI.activeSelf);
        Harness.Send("12 3 u8:0 u8:3 u32:1001 s: s:alice s:MyRoom u32:1 u8:0 u8:0");
        Harness.Until(() => View().ChatRoomUIInfo.activeSelf);
        Assert.True(View().ic_Management.gameObject.activeSelf);  // 房主才有管理
    }

    // 65
    [Fact]
    public void TalkEmojiDollsAndAMembersCardWithFollowAndHide()
    {
        ChatRoomView view = JoinMainRoom();
        // Text and emoji each produce their own request. Echoing both back as pushes grows the
        // talk list from MainRoom's two posts to four.
        Harness.Run("type InputMsg hello");
        Harness.Run("click SendBtn");
        Assert.Equal("12 6 [01-05-00-68-65-6C-6C-6F]", Harness.Received(12, 6));
        Harness.Run("click Emoji_Btn[2]");
        Assert.Equal("12 13 [01-03-00]", Harness.Received(12, 13));
        Harness.Send("12 6 u32:1001 s: u8:0 s:alice s:hello");
        Harness.Send("12 13 u32:1001 s: u8:0 s:alice u16:3");
        Harness.Until(() => ChatRoom.Instance._TalkItems.Count == 4);
        Assert.Equal(4, view.ic_ChatRoomScrollRect.totalCount);

        // The visitor-doll request went out on joining, before any click here. The answer lists
        // two dolls, with the player's own first.
        Assert.Equal("12 5 [01]", Harness.Received(12, 5));  // 進房即要訪客娃娃
        Harness.Send("12 5 u8:2 u32:1001 u16:4 s:alice u8:0 u32:2003 u16:3 s:Cat u8:0");
        Harness.ShowsText("\"Cat\"");
        Harness.Run("click ic_DollButton[0]");  // 自己：不查
        Harness.Run("click ic_DollButton[1]");
        Assert.Equal("12 7 [D3-07-00-00]", Harness.Received(12, 7));
        // A count of one proves that clicking the player's own doll sent no profile request.
        Assert.Equal(1, Harness.Count(12, 7));
        Harness.Send("12 7 u32:2003 s: u8:0 s:Cat u8:1 u8:30 u8:0");
        Harness.Until(() => view.ab_Name.text == "Cat");
        Assert.True(view.AboutPersonInfo.activeSelf);

        // Follow-off goes out in group 2, not 12. Hide asks for confirmation first, and only the
        // second dialog button sends the 12 9 request.
        Harness.Run("click ab_TrackOffBtn");
        Assert.Equal("2 15 [D3-07-00-00-01]", Harness.Received(2, 15));
        Harness.Run("click ab_HideBtn");
        Harness.ShowsText("Message 261.");
        Harness.Run("click [ic_Button_2]");
        Assert.Equal("12 9 [01-D3-07-00-00-01]", Harness.Received(12, 9));
    }

    // 65 規則：禁用字與同一句連送第四次被擋
    [Fact]
    public void ChatRoomRefusesBannedWordsAndTheFourthRepeat()
    {
        JoinMainRoom();
        Harness.Run("type InputMsg spam here");
        Harness.Run("click SendBtn");
        Harness.ShowsText("Message 260.");
        Harness.Run("click [ic_Button_1]");
        // Four identical sends: the first three go out and the fourth is blocked with 259. That
        // leaves exactly three 12 6 requests, since the banned-word attempt added none.
        for (int n = 0; n < 4; n++)
        {
            Harness.Run("type InputMsg again");
            Harness.Run("click SendBtn");
        }
        Harness.ShowsText("Message 259.");
        Assert.Equal(3, Harness.Count(12, 6));
    }

    // 66
    [Fact]
    public void SpreadAPaidMessageToOneOfMyFans()
    {
        ChatRoomView view = JoinMainRoom();
        Harness.Run("click SpreadBtn");
        Assert.Equal("12 19 []", Harness.Received(12, 19));
        Harness.Send("12 19 u16:2 u32:3001 s: u32:3002 s:");
        // Option 0 stays blank, so sending before picking triggers 269; picking index 2 selects
        // the second fan.
        Harness.Until(() => view.ic_Fans.options.Count == 3);  // 空白一項 + 兩位粉絲
        Assert.True(view.SpreadObj.activeSelf);

        Harness.Run("type InputSpreadMsg come");
        Harness.Run("click SendSpreadBtn");
        Harness.ShowsText("Message 269.");  // 沒選粉絲
        Harness.Run("click [ic_Button_1]");
        Harness.Run("pick ic_Fans 2");
        Harness.Run("click SendSpreadBtn");
        Assert.Equal("12 20 [01-BA-0B-00-00-04-00-63-6F-6D-65]", Harness.Received(12, 20));
        // A 0 result in the 12 20 answer surfaces as message 266.
        Harness.Send("12 20 u8:0");
        Harness.ShowsText("Message 266.");
    }

    // 67
    [Fact]
    public void LeavingTheRoomAsksThenReturnsToTheList()
    {
        ChatRoomView view = JoinMainRoom();
        // The management panel can be open right after joining, and then the first BackBtn closes
        // it. Only the next BackBtn asks to leave with 257.
        if (view.ManageRoomInfo.activeSelf)
            Harness.Run("click BackBtn");  // 空白預製物件的管理面板先關
        Harness.Run("click BackBtn");
        Harness.ShowsText("Message 257.");
        Harness.Run("click [ic_Button_2]");
        Assert.Equal("12 11 [01-01]", Harness.Received(12, 11));
        // Clearing here makes the final Received(12, 1) prove the list was requested again after
        // leaving, not when the screen first opened.
        Harness.ClearReceived();
        Harness.Send("12 11 u8:1");  // 房主關房
        Harness.ShowsText("Message 264.");
        Harness.Until(() => view.PartyInfo.activeSelf && !view.ChatRoomUIInfo.activeSelf);
        Assert.False(ChatRoom.Instance.IsDone);
        Assert.Equal("12 1 []", Harness.Received(12, 1));
    }

    // 68
    [Fact]
    public void RoomQuizShowsQuestionAnswerThenCloses()
    {
        ChatRoomView view = JoinMainRoom();
        // A question push opens QuestionsInfo, and the answer push swaps it for AnswerInfo. The 12
        // 18 push resets the question text to Text 520, and the question panel must close by
        // itself within the 5.5 seconds waited.
        Harness.Send("12 16 s:Who?");
        Harness.Until(() => view.QuestionsInfo.activeSelf && view.Questions.text == "Who?");
        Harness.Send("12 17 s:Amy");
        Harness.Until(() => view.AnswerInfo.activeSelf && !view.QuestionsInfo.activeSelf);
        Assert.Equal("Amy", view.Answer.text);
        Harness.Send("12 18");
        Harness.Until(() => view.Questions.text == "Text 520" && !view.AnswerInfo.activeSelf);
        Harness.Wait(5.5);
        Assert.False(view.QuestionsInfo.activeSelf);
    }

    // 69
    [Fact]
    public void VotingFromAChatPostChecksPhoneVoteLogThenTicket()
    {
        JoinMainRoom();
        // Cell 1 is the second old post, the vote post for Amy. It shows one of two layouts, and
        // Button picks the vote button of whichever is active.
        Harness.Pool<ChatRoomTalkItem>(View().ic_ChatRoomScrollRect);
        ChatRoomTalkItem post = Harness.Cell<ChatRoomTalkItem>(View().ic_ChatRoomScrollRect, 1);
        Assert.True(post.B1.activeSelf || post.B2.activeSelf);
        // Vote checks run in order. An untied phone gives 101; after the phone is tied, a vote log
        // already holding Amy gives 114; an empty log with no ticket gives 115. Each state gets a
        // few frames to land before the next click.
        Button(post).onClick.Invoke();
        Harness.ShowsText("Message 101.");  // 未綁定手機
        Harness.Run("click [ic_Button_1]");

        Harness.Send("1 12 u8:0");  // 手機驗證成功
        Harness.Until(() => PlayerControl.CurrentControl.PlayerData.PhoneIsTied);
        Harness.Send("9 8 u8:1 u8:1 u32:2001");  // 投票紀錄：已投過 Amy
        Harness.Frames(5);
        Button(post).onClick.Invoke();
        Harness.ShowsText("Message 114.");
        Harness.Run("click [ic_Button_1]");
        Harness.Send("9 8 u8:0");
        Harness.Frames(5);
        Button(post).onClick.Invoke();
        Harness.ShowsText("Message 115.");  // 還沒領票
        Harness.Run("click [ic_Button_1]");

        // 領到票後投票：每一格聊天都會掛上確認鈕，按一次只送一票
        Harness.Send("3 3 u8:1 u16:4 u16:2 u8:1 u16:3 u8:1 u16:4 u8:1 u16:5 u8:1");
        // Only after both 3 3 ticket pushes does the click open VoteObj instead of a message
        // dialog.
        Harness.Send("3 3 u8:2 u16:1 u16:1 u16:3");
        Harness.Frames(5);
        Button(post).onClick.Invoke();
        Assert.True(View().VoteObj.activeSelf);
        View().SendVote.onClick.Invoke();
        Harness.Received(9, 7);
        // The half-second wait lets any extra vote from other cells' confirm buttons arrive, so a
        // count of one shows a single 9 7 request.
        Harness.Wait(0.5);
        Assert.Equal(1, Harness.Count(9, 7));
    }

    /// <summary>
    /// Uses B2's button whenever B1 is inactive, without checking B2.
    /// </summary>
    static UnityEngine.UI.Button Button(ChatRoomTalkItem post)
    {
        return post.B1.activeSelf ? post.B1_VoteBtn : post.B2_VoteBtn;
    }
}
