/*
 * Drives the playlist, leaderboard, recommended singers and live-room screens through the test
 * Harness. OpenLiveList logs in, opens the live building and answers its (14,1) request with
 * Rooms. JoinRoom pools the room list and calls Join, which enters Bob's room. HostRoom expects
 * the live list to be open and runs the create-and-publish handshake. Outgoing packets are checked
 * as "main sub [hex]", with strings as a two-byte length plus UTF-8 and integers little-endian,
 * while Harness.Send feeds replies written as typed fields. Some rule tests call VideoList
 * directly after Harness.Reset and read back the PlayerPrefs keys it writes.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// 播放清單、排行榜、推薦歌手、直播間 (瀏覽、開播、加入、留言與表情、娃娃與屏蔽、追蹤/投票/送禮、觀看獎勵、離開)
public class Jobs52_62LiveTests
{
    /// <summary>
    /// Returns whichever active object of type T Unity finds first; the tests rely on there being
    /// one view of each type on screen.
    /// </summary>
    static T View<T>() where T : Component
    {
        return Object.FindObjectOfType<T>();
    }

    /// <summary>
    /// A two-room list: 2001 RoomA hosted by Amy and 2002 RoomB hosted by Bob; the followed tab in
    /// the live-list test shows only Amy's room.
    /// </summary>
    const string Rooms = "14 1 u16:2 u8:1 u32:2001 s: u8:1 s:RoomA s:Amy u8:20 u8:1 u32:5 u32:0 u8:0 u32:2002 s: u8:0 s:RoomB s:Bob u8:22 u8:0 u32:7 u32:0";

    // 地圖的直播建築 (要 (14,1))，伺服器送來 Amy 的 RoomA 與 Bob 的 RoomB
    static void OpenLiveList()
    {
        // Harness.Building clicks the named building on the map screen returned by Login, which
        // sends the (14,1) room-list request.
        Harness.Building(Harness.Login(), "LiveShow");
        Harness.Received(14, 1);
        Harness.Send(Rooms);
        Harness.Opened<LiveUI>();
    }

    // 開直播列表並加入 Bob 的 RoomB
    static void JoinRoom()
    {
        OpenLiveList();
        Harness.Pool<LiveGridCallBack>(View<LiveView>().LoopScrollRect_Live);
        Join();
    }

    // 點列表第 1 格 (Bob 的 RoomB) 加入，伺服器答應
    static void Join()
    {
        // Row 1 is Bob's RoomB; a status-0 reply with video id vid2002 admits the viewer, and
        // message 404 is shown and dismissed.
        Harness.Cell<LiveGridCallBack>(View<LiveView>().LoopScrollRect_Live, 1).JoinBtn.onClick.Invoke();
        Harness.Received(14, 4);
        Harness.Send("14 4 u8:0 u32:2002 s:vid2002 u32:8 u8:0");
        Harness.ShowsText("Message 404.");
        Harness.Run("click [ic_Button_1]");
    }

    // 已報名的玩家在直播列表開直播間：空標題不送出，伺服器答應 (14,2) 0 後開播 (開播外掛回覆串流代號，伺服器答應 (14,3) 0)
    static void HostRoom()
    {
        // A (10,4) reply of 1 marks the player as signed up, which CreateBtn requires.
        Harness.Send("10 4 u8:1");  // 已報名
        Harness.Until(() => PlayerControl.CurrentControl.PlayerData.IsApplied);
        Harness.Run("click CreateBtn");
        Harness.Run("click ClickCreate");
        // An empty title is refused with message 411 before anything is sent.
        Harness.ShowsText("Message 411.");  // 空標題
        Harness.Run("click [ic_Button_1]");
        Harness.Run("type CreateTitle My Show");
        Harness.Run("click ClickCreate");
        // The title "My Show" goes out as length 07-00 followed by its seven UTF-8 bytes.
        Assert.Equal("14 2 [07-00-4D-79-20-53-68-6F-77]", Harness.Received(14, 2));
        Harness.Send("14 2 u8:0");
        // A status-0 reply makes the player the room's host, and Text 683 appears before the
        // stream starts.
        Harness.Until(() => Live.Instance.IsMaster);
        Harness.ShowsText("\"Text 683\"");
        Harness.Run("click StartLiveBtn");
        // 開播外掛 (Android LivePublisher 替身) 以 UnitySendMessage 回覆串流代號
        UIStation.Class<LiveUI>().gameObject.SendMessage("OnLiveReply", "Start: abc123");
        // The plugin reply is faked with a SendMessage call; the text after "Start: " becomes the
        // stream code, sent in (14,3) as length 06-00 plus "abc123".
        Assert.Equal("14 3 [06-00-61-62-63-31-32-33]", Harness.Received(14, 3));
        Harness.Send("14 3 u8:0 s:abc123");
        Harness.ShowsText("Message 408.");
        Harness.Run("click [ic_Button_1]");
    }

    // 地圖的排行榜建築：要第一榜 (11,1)，伺服器回覆
    static void OpenLeaderBoard(string answer)
    {
        Harness.Building(Harness.Login(), "LeaderBoard");
        Harness.Opened<LeaderBoardUI>();
        // The first board request has an empty body.
        Assert.Equal("11 1 []", Harness.Received(11, 1));
        Harness.Send("11 1 " + answer);
        // LatestKind turning 1 shows the answer has been applied.
        Harness.Until(() => LeaderBoard.Instance.LatestKind == 1);
    }

    // 52
    [Fact]
    public void PlaylistListsSavedSongsRemovesOneAndOffersTheLeaderboardWhenEmpty()
    {
        Harness.Login();
        // An empty GetData stands for a fresh install with no saved songs.
        VideoList.Instance.GetData = new List<SongData>();  // 新安裝：沒有存過的歌
        string result;
        Assert.True(VideoList.Instance.AddList(new SongData { SongName = "SongA", Url = "https://youtu.be/aaa", CardID = 2001, FBID = "" }, out result));
        Assert.True(VideoList.Instance.AddList(new SongData { SongName = "SongB", Url = "https://youtu.be/bbb", CardID = 2002, FBID = "" }, out result));

        Harness.Run("click SignUP");
        Harness.Opened<VideoListUI>();
        Harness.ShowsText("\"Text 146\"");
        Harness.Pool<VideoListSongCellBack>(View<VideoListView>().VerticalScroll);
        VideoListSongCellBack cell = Harness.Cell<VideoListSongCellBack>(View<VideoListView>().VerticalScroll, 0);
        Assert.Equal("SongA", cell.SongName.text);

        // Removing SongA shifts SongB down to slot "0" and leaves SongListCount at 1.
        cell.RemoveBtn.onClick.Invoke();
        Harness.ShowsText("Remove SongA from the list?");
        Harness.Run("click [ic_Button_2]");
        Assert.Equal(1, PlayerPrefs.GetInt("SongListCount"));
        Assert.Equal("SongB", PlayerPrefs.GetString("0"));

        Harness.Cell<VideoListSongCellBack>(View<VideoListView>().VerticalScroll, 0).RemoveBtn.onClick.Invoke();
        Harness.ShowsText("Remove SongB from the list?");
        Harness.Run("click [ic_Button_2]");
        // Removing the last song shows message 351, and confirming it opens the leaderboard and
        // hides the playlist.
        Harness.ShowsText("Message 351.");
        Harness.Run("click [ic_Button_1]");
        Harness.Opened<LeaderBoardUI>();
        Assert.False(UIStation.Class<VideoListUI>().Visible);
    }

    // 52 規則：同名不重複加入；存檔鏈 位置→歌名→網址→CardID→FBID 重新讀回相同資料
    [Fact]
    public void PlaylistRefusesTheSameSongAndKeepsItsSavedChain()
    {
        Harness.Reset();
        VideoList list = VideoList.Instance;
        list.GetData = new List<SongData>();
        string result;
        Assert.True(list.AddList(new SongData { SongName = "One", Url = "u1", CardID = 7, FBID = "fb7" }, out result));
        // A successful add reports "null".
        Assert.Equal("null", result);
        Assert.False(list.AddList(new SongData { SongName = "One", Url = "u2", CardID = 8, FBID = "" }, out result));
        // The name alone decides a duplicate: "One" is refused as "same" even with a new URL and
        // card.
        Assert.Equal("same", result);
        list.CheckBool = true;
        // With CheckBool set, AddList refuses any song and reports "error".
        Assert.False(list.AddList(new SongData { SongName = "Two", Url = "u2", CardID = 8, FBID = "" }, out result));
        Assert.Equal("error", result);
        list.CheckBool = false;

        // Each song is stored as a chain of keys: slot "0" holds the name, the name holds the URL,
        // the URL holds CardID 7, and "7" holds the FBID.
        Assert.Equal("One", PlayerPrefs.GetString("0"));
        Assert.Equal("u1", PlayerPrefs.GetString("One"));
        Assert.Equal(7, PlayerPrefs.GetInt("u1"));
        Assert.Equal("fb7", PlayerPrefs.GetString("7"));
        // RemoveList drops the keys of the chain and lowers SongListCount to 0.
        list.RemoveList("One");
        Assert.Equal(0, PlayerPrefs.GetInt("SongListCount"));
        Assert.False(PlayerPrefs.HasKey("One"));
        Assert.False(PlayerPrefs.HasKey("u1"));
    }

    // 52 規則：依序與隨機播放的上一首/下一首
    [Fact]
    public void PlaylistOrderWrapsAndShuffleVisitsEverySong()
    {
        Harness.Reset();
        VideoList list = VideoList.Instance;
        list.GetData = new List<SongData>();
        string result;
        foreach (string name in new[] { "A", "B", "C" })
            list.AddList(new SongData { SongName = name, Url = "u" + name, CardID = 1, FBID = "" }, out result);
        list.setRandomBool(false);
        // In order mode Pre from 0 wraps to the last index 2, Next from 2 wraps to 0, and Next
        // from 1 gives 2.
        Assert.Equal(2, list.GetSongIndex("Pre", 0));
        Assert.Equal(0, list.GetSongIndex("Next", 2));
        Assert.Equal(2, list.GetSongIndex("Next", 1));

        list.setRandomBool(true);
        var seen = new HashSet<int>();
        // In shuffle mode, starting from -1 and stepping Next twice gives three indices, and all
        // three must be different, so each of A, B and C is visited once.
        int idx = list.GetSongIndex("Next", -1);
        for (int n = 0; n < 3; n++)
        {
            seen.Add(idx);
            if (n < 2)
                idx = list.GetSongIndex("Next", idx);
        }
        Assert.Equal(3, seen.Count);

        // 隨機順序排好之後才加入的歌，它的上一首仍在清單之內
        list.AddList(new SongData { SongName = "D", Url = "uD", CardID = 1, FBID = "" }, out result);
        // D is added after the shuffled order was built, yet Pre from its index 3 must still land
        // in 0..3.
        Assert.InRange(list.GetSongIndex("Pre", 3), 0, 3);
        list.setRandomBool(false);
    }

    // 52 規則：沒有網址的歌關掉提示後播下一首；關掉再開時從第一首播，歌名與播放記號跟著它
    [Fact]
    public void PlaylistSkipsASongWithoutALinkAndReopensAtTheFirstSong()
    {
        Harness.Login();
        VideoList.Instance.setRandomBool(false);
        VideoList.Instance.GetData = new List<SongData>();
        string result;
        VideoList.Instance.AddList(new SongData { SongName = "SongA", Url = "https://youtu.be/aaa", CardID = 2001, FBID = "" }, out result);
        VideoList.Instance.AddList(new SongData { SongName = "SongB", Url = "", CardID = 2002, FBID = "" }, out result);
        VideoList.Instance.AddList(new SongData { SongName = "SongC", Url = "https://youtu.be/ccc", CardID = 2003, FBID = "" }, out result);
        Harness.Run("click SignUP");
        VideoListUI ui = Harness.Opened<VideoListUI>();
        VideoListView view = View<VideoListView>();
        Harness.Pool<VideoListSongCellBack>(view.VerticalScroll);
        // The test points Content at the scroll rect's content so the view can mark the playing
        // row.
        view.Content = view.VerticalScroll.content.gameObject;  // 預製物件裡，歌曲清單的內容就是 Content
        Harness.Frames(5);
        Assert.Equal("SongA", view.SongName.text);
        // Row 1 is SongB, which has no URL; message 106 appears, and closing it plays the next
        // song, index 2 SongC.
        Harness.Cell<VideoListSongCellBack>(view.VerticalScroll, 1).SongBtn.onClick.Invoke();
        Harness.ShowsText("Message 106.");  // 沒有網址
        Harness.Run("click [ic_Button_1]");
        Harness.Frames(5);
        Assert.Equal(2, ui.VideoIndex);
        Assert.Equal("SongC", view.SongName.text);

        // After hiding and reopening, playback restarts at index 0 and the play marker moves back
        // to row 0.
        ui.Hide();
        Harness.Frames(3);
        Harness.Run("click SignUP");
        Harness.Opened<VideoListUI>();
        Harness.Frames(5);
        Assert.Equal("SongA", view.SongName.text);
        Assert.True(Harness.Cell<VideoListSongCellBack>(view.VerticalScroll, 0).PlayImage.activeSelf);
        Assert.False(Harness.Cell<VideoListSongCellBack>(view.VerticalScroll, 2).PlayImage.activeSelf);
    }

    /// <summary>
    /// The same leader row in two shapes: Row1 starts with a one-byte field for board 1 replies,
    /// Row7 with a two-byte field for board 7 replies.
    /// </summary>
    const string Row1 = " u8:1 s: u32:2001 s:Amy s:SongA u16:1 u8:1 u32:50 u8:1";
    const string Row7 = " u16:1 s: u32:2001 s:Amy s:SongA u16:1 u8:1 u32:50 u8:0";

    // 53
    [Fact]
    public void LeaderboardAsksForTheFirstBoardAndShowsTheAnswer()
    {
        // The leading u32:12 is the player's own rank, shown at the end of MyRank, followed by a
        // count of two rows.
        OpenLeaderBoard("u32:12 u8:2 u8:1 s: u32:2001 s:Amy s:SongA u16:1 u8:1 u32:50 u8:1 u8:2 s: u32:2002 s:Bob s:SongB u16:1 u8:2 u32:40 u8:0");
        Harness.ShowsText("\"Text 301\"");
        Assert.Equal(2, LeaderBoard.Instance.LeaderList.Count);
        Assert.Equal("Amy", LeaderBoard.Instance.LeaderList[0].Name);
        Assert.Equal(2, View<LeaderBoardView>().VerticalScroll.totalCount);
        Assert.EndsWith("12", View<LeaderBoardView>().MyRank.text);

        // 關掉再開又要第一榜；第一榜沒有人時，人氣榜照樣要得到
        Harness.Run("click BackBtn");
        Harness.Until(() => !Harness.Shown<LeaderBoardUI>());
        Harness.ClearReceived();
        Harness.Building(UIStation.Class<BigMapUI>(), "LeaderBoard");
        Harness.Opened<LeaderBoardUI>();
        Assert.Equal("11 1 []", Harness.Received(11, 1));
        // An empty answer clears LeaderList, and the popular board can still be requested from
        // ClassButton[1], starting at 0.
        Harness.Send("11 1 u32:0 u8:0");
        Harness.Until(() => LeaderBoard.Instance.LeaderList.Count == 0);
        Harness.Run("click ClassButton[1]");
        Assert.Equal("11 7 [00-00]", Harness.Received(11, 7));
    }

    // 53 規則：人氣榜 (7) 分頁接在前頁之後，送出已載入數為起點，載滿 max 後不再要求
    [Fact]
    public void PopularBoardPagesAppendAndStopAtTheMaximum()
    {
        OpenLeaderBoard("u32:0 u8:1" + Row1);
        LeaderBoard board = LeaderBoard.Instance;
        Harness.Run("click ClassButton[1]");
        Assert.Equal("11 7 [00-00]", Harness.Received(11, 7));
        // The reply's leading u16:3 is the maximum row count, followed by two rows.
        Harness.Send("11 7 u16:3 u32:0 u8:2" + Row7 + Row7);
        Harness.Until(() => board.LatestKind == 7);
        // The previous board was kind 1, so the list is replaced rather than appended.
        Assert.Equal(2, board.LeaderList.Count);  // 前一榜不是 7：換掉
        Assert.Equal(2, board.TargetBoard.No);    // 人氣榜用第 2 列
        Harness.ClearReceived();
        board.SendProtocol_ViewBoard(7);
        // The next page starts at the number already loaded, 2, sent as 02-00.
        Assert.Equal("11 7 [02-00]", Harness.Received(11, 7));

        Harness.Send("11 7 u16:3 u32:0 u8:1" + Row7);
        // The second page is appended, giving 3 rows, which reaches the maximum, so a further call
        // sends nothing.
        Harness.Until(() => board.LeaderList.Count == 3);  // 接在後面
        Harness.ClearReceived();
        board.SendProtocol_ViewBoard(7);
        Harness.NotSent(11, 7);
    }

    // 54
    [Fact]
    public void RecommendedSingersOpenFromTheLeaderboardAndListTheAnswer()
    {
        OpenLeaderBoard("u32:0 u8:1" + Row1);
        // Toggling Button[1] opens the recommended screen, which sends (11,6).
        Harness.Run("toggle Button[1]/[toggle]/toggle");
        Harness.Opened<RecommendUI>();
        Harness.Received(11, 6);

        // Builds five singer records, 2001 to 2005 named Singer0 to Singer4, used for both groups
        // in the reply.
        string five = "";
        for (int i = 0; i < 5; i++)
            five += " s: u32:" + (2001 + i) + " s:Singer" + i + " s:Song" + i + " s:Good u16:1 u8:1 u32:9";
        Harness.Send("11 6 u8:2 s:Weekly u8:1 s:Top" + five + " s:Rookies u8:2 s:New" + five);
        Harness.Until(() => Recommend.Instant.RecommendList.Count == 2);
        // Each group keeps its own five singers, so the second group's fifth entry is Singer4.
        Assert.Equal("Singer4", Recommend.Instant.RecommendList[1].LeaderData[4].Name);
        Assert.Equal(2, View<RecommendView>().VerticalScrollRect.totalCount);

        // The recommended screen's back button also closes the leaderboard beneath it.
        Harness.Run("click RecommendUI/[BackBtn]/BackBtn");
        Harness.Until(() => !Harness.Shown<RecommendUI>() && !Harness.Shown<LeaderBoardUI>());
    }

    // 55
    [Fact]
    public void LiveListShowsHotAndFollowedRooms()
    {
        BigMapUI map = Harness.Login();
        Harness.Building(map, "LiveShow");
        Assert.Equal("14 1 []", Harness.Received(14, 1));
        // A zero-room reply opens the live screen with the empty-list text 681.
        Harness.Send("14 1 u16:0");
        Harness.Opened<LiveUI>();
        Harness.ShowsText("\"Text 681\"");  // 沒有直播

        Harness.Building(map, "LiveShow");
        Harness.Send(Rooms);
        // The second request's answer fills the hot list with both rooms.
        Harness.Until(() => Live.Instance.LiveList_Hot.Count == 2);
        Harness.Pool<LiveGridCallBack>(View<LiveView>().LoopScrollRect_Live);
        Assert.Equal("RoomB", Harness.Cell<LiveGridCallBack>(View<LiveView>().LoopScrollRect_Live, 1).LiveRoomName.text);
        // LiveListBtn[1] switches to the followed tab, which holds only Amy's room and hides the
        // empty-list hint.
        Harness.Run("click LiveListBtn[1]");
        Assert.Equal(1, View<LiveView>().LoopScrollRect_Live.totalCount);
        Assert.False(View<LiveView>().EmptyList.gameObject.activeSelf);
        Assert.Equal("Amy", Harness.Cell<LiveGridCallBack>(View<LiveView>().LoopScrollRect_Live, 0).Name.text);
    }

    // 56
    [Fact]
    public void HostingNeedsSignUpATitleAndRunsToThePublisher()
    {
        OpenLiveList();
        Harness.Run("click CreateBtn");
        // A player who has not signed up is refused with this message.
        Harness.ShowsText("Only contestants can use this.");  // 401 未報名
        Harness.Run("click [ic_Button_1]");

        HostRoom();
        Assert.Equal("My Show", Live.Instance.LiveMaster.LiveListData.Title);
        Assert.True(Live.Instance.LiveRoomDone);

        // 回到前景時不重新開播 (返回鍵關掉 452)，下台後再開一台仍送出串流代號 (14,3)
        Harness.Run("home");
        // Returning from the background shows message 452 instead of restarting the stream, and
        // the back key closes it.
        Harness.ShowsText("Message 452.");
        Harness.Run("back");
        // Leaving asks with message 409; confirming sends (14,11), a status-0 reply ends the room,
        // and the room list is requested again.
        Harness.Run("click BackBtn");
        Harness.ShowsText("Message 409.");
        Harness.Run("click [ic_Button_2]");
        Harness.Received(14, 11);
        Harness.Send("14 11 u8:0");
        Harness.Until(() => !Live.Instance.LiveRoomDone);
        Harness.Received(14, 1);
        Harness.Send(Rooms);
        // Waiting and clearing makes the following checks see only packets from the second
        // hosting.
        Harness.Wait(1);
        Harness.ClearReceived();
        Harness.Run("click CreateBtn");
        Harness.Run("type CreateTitle Again");
        Harness.Run("click ClickCreate");
        Harness.Received(14, 2);
        Harness.Send("14 2 u8:0");
        Harness.Until(() => Live.Instance.IsMaster);
        Harness.ShowsText("\"Text 683\"");
        Harness.Run("click StartLiveBtn");
        UIStation.Class<LiveUI>().gameObject.SendMessage("OnLiveReply", "Start: def456");
        // The second stream still sends its new code, "def456", in (14,3).
        Assert.Equal("14 3 [06-00-64-65-66-34-35-36]", Harness.Received(14, 3));
    }

    // 57
    [Fact]
    public void JoiningARoomShowsTheHostsRoomOrTheRefusal()
    {
        OpenLiveList();
        Harness.Pool<LiveGridCallBack>(View<LiveView>().LoopScrollRect_Live);
        Harness.Cell<LiveGridCallBack>(View<LiveView>().LoopScrollRect_Live, 1).JoinBtn.onClick.Invoke();
        // The join request carries RoomB's id 2002 as the little-endian bytes D2-07-00-00.
        Assert.Equal("14 4 [D2-07-00-00]", Harness.Received(14, 4));
        // A status-2 reply shows message 411 and leaves the viewer outside.
        Harness.Send("14 4 u8:2 u32:0 s: u32:0 u8:0");
        Harness.ShowsText("Message 411.");  // 人數已滿
        Harness.Run("click [ic_Button_1]");

        // A status-0 reply enters the room as a viewer with video id vid2002; the follow button
        // shows because Bob is not yet followed.
        Harness.Send("14 4 u8:0 u32:2002 s:vid2002 u32:8 u8:0");
        Harness.Until(() => Live.Instance.LiveRoomDone);
        Harness.ShowsText("\"Text 684 Bob\"");
        Harness.ShowsText("Message 404.");
        Assert.False(Live.Instance.IsMaster);
        Assert.Equal("vid2002", Live.Instance.LiveMaster.UrlID);
        Assert.True(View<LiveView>().TrackBtn.gameObject.activeSelf);
    }

    // 57 規則：直播列表關掉再開後加入房間，比賽一開就離開直播間 (14,11)
    [Fact]
    public void AReopenedLiveScreenLeavesTheRoomWhenTheContestOpens()
    {
        OpenLiveList();
        Harness.Run("click BackBtn");
        Harness.Until(() => !Harness.Shown<LiveUI>());
        BigMapUI map = UIStation.Class<BigMapUI>();
        Harness.Building(map, "LiveShow");
        Harness.Send(Rooms);
        Harness.Opened<LiveUI>();
        Harness.Pool<LiveGridCallBack>(View<LiveView>().LoopScrollRect_Live);
        Join();
        Harness.ClearReceived();
        // Sending "contest" to the map starts a match request (4,1); the two (4,2) replies open
        // the match screen.
        map.bigmap.SendMessage("contest");
        Harness.Received(4, 1);
        Harness.Send("4 2 u8:2 u8:2 u8:1 s:fb1 u32:1001 s:Alice u8:2 s:fb2 u32:1002 s:Bob");
        Harness.Send("4 2 u8:1 s:https://www.youtube.com/watch?v=abcdefghijk");
        Harness.Opened<MatchUI>();
        // Opening the match makes the viewer leave the live room with (14,11) and a byte of 1.
        Assert.Equal("14 11 [01]", Harness.Received(14, 11));
    }

    // 58
    [Fact]
    public void ChatAndEmojiInALiveRoom()
    {
        JoinRoom();
        Harness.Run("type ChatInput hello");
        Harness.Run("click SendMsgBtn");
        // The chat text goes out as 05-00 plus the five bytes of "hello".
        Assert.Equal("14 7 [05-00-68-65-6C-6C-6F]", Harness.Received(14, 7));
        Harness.Send("14 7 u32:1001 s: u8:0 s:alice s:hello");
        // One chat line and one emoji, number 3, from Bob make two talk entries.
        Harness.Send("14 12 u32:2002 s: u8:1 s:Bob u16:3");
        Harness.Until(() => Live.Instance.TalkList.Count == 2);
        Assert.Equal(3, Live.Instance.TalkList[1].EmojiNo);
        Assert.Equal(2, View<LiveView>().ChatScrollRect.totalCount);

        // A second emoji within two seconds is refused with 258; after waiting 2.1 seconds it goes
        // out as the two-byte number 03-00.
        Harness.Run("click Emoji[2]");  // 兩秒內再送
        Harness.ShowsText("Message 258.");
        Harness.Run("click [ic_Button_1]");
        Harness.Wait(2.1);
        Harness.Run("click Emoji[2]");
        Assert.Equal("14 12 [03-00]", Harness.Received(14, 12));

        // A forbidden word is refused with message 260.
        Harness.Run("type ChatInput badword");
        Harness.Run("click SendMsgBtn");
        Harness.ShowsText("Message 260.");  // 禁用字
    }

    // 58 規則：同一句連送第四次被擋，且兩秒冷卻
    [Fact]
    public void RepeatedLiveChatIsRefusedOnTheFourthTime()
    {
        JoinRoom();
        // Four sends of the same text are spaced 2.1 seconds apart to pass the cooldown, so only
        // the repeat rule can stop the fourth.
        for (int n = 0; n < 4; n++)
        {
            if (n > 0)
                Harness.Wait(2.1);
            Harness.Run("type ChatInput again");
            Harness.Run("click SendMsgBtn");
        }
        // The fourth identical line shows message 259, and only three (14,7) packets were sent.
        Harness.ShowsText("Message 259.");
        Harness.Frames(5);
        Assert.Equal(3, Harness.Count(14, 7));
    }

    // 59
    [Fact]
    public void RoomDollsOpenAViewerCardAndTheHostShieldsAndUnshields()
    {
        OpenLiveList();
        HostRoom();
        // The doll list holds the host 1001 and the viewers 3001 Rig and 3002 Fan2.
        Harness.Send("14 5 u32:1001 u16:3 s:alice u8:1 u32:3001 u16:4 s:Rig u8:1 u32:3002 u16:6 s:Fan2");
        Harness.ShowsText("\"Fan2\"");
        Harness.Run("click ic_Doll_Pic_Front[0]");  // 主播點自己：不查
        Harness.Run("click ic_Doll_Pic_Back[0]");
        // Back doll 0 is Fan2, so the viewer-card request carries 3002 as BA-0B-00-00.
        Assert.Equal("14 8 [BA-0B-00-00]", Harness.Received(14, 8));
        Harness.Send("14 8 u32:3002 s: u8:0 s:Fan2 u8:1 u8:25 u8:0");
        Harness.Until(() => View<LiveView>().FrameObj.activeSelf);
        Assert.Equal("Fan2", View<LiveView>().FrameName.text);
        // Only one (14,8) was sent, showing that the click on the host's own doll sent nothing.
        Assert.Equal(1, Harness.Count(14, 8));
        Harness.Run("click FrameBGBtn");

        // A status-0 reply to (14,10) shows the shield panel.
        Harness.Run("click ManagerBtn");
        Harness.Received(14, 10);
        Harness.Send("14 10 u8:0");
        Harness.Until(() => View<LiveView>().ShieldUI.activeSelf);
        Harness.Run("click ic_Doll_Pic_Back[0]");
        Harness.Send("14 8 u32:3002 s: u8:0 s:Fan2 u8:1 u8:25 u8:0");
        Harness.Until(() => View<LiveView>().FrameObj.activeSelf);
        Assert.True(View<LiveView>().FrameShieldBtn.gameObject.activeSelf);  // 主播才有屏蔽鈕
        // Shielding asks with message 407; confirming sends 3002 followed by 01.
        Harness.Run("click FrameShieldBtn");
        Harness.ShowsText("Message 407.");
        Harness.Run("click [ic_Button_2]");
        Assert.Equal("14 9 [BA-0B-00-00-01]", Harness.Received(14, 9));
        Harness.Send("14 9 u8:0 u32:3002");
        Harness.Until(() => Live.Instance.ShieldList.Count == 1);
        Harness.Run("click [ic_Button_1]");  // 262

        Harness.ClearReceived();
        Harness.Run("click ic_Doll_Pic_Back[0]");
        Harness.Send("14 8 u32:3002 s: u8:0 s:Fan2 u8:1 u8:25 u8:0");
        Harness.Until(() => View<LiveView>().FrameObj.activeSelf);
        // Fan2 is already shielded, so the button sends 00 at once without asking.
        Harness.Run("click FrameShieldBtn");  // 已屏蔽：直接解除
        Assert.Equal("14 9 [BA-0B-00-00-00]", Harness.Received(14, 9));
        Harness.Send("14 9 u8:0 u32:3002");
        Harness.Until(() => Live.Instance.ShieldList.Count == 0);
    }

    // 60
    [Fact]
    public void FollowVoteAndGiftTheHost()
    {
        JoinRoom();
        Harness.Run("click TrackBtn");
        // The follow request carries host 2002 followed by 01.
        Assert.Equal("2 15 [D2-07-00-00-01]", Harness.Received(2, 15));
        Harness.Send("2 15 u8:0 u32:2002 u8:1");
        Harness.Until(() => Live.Instance.LiveMaster.IsTrack);
        Assert.False(View<LiveView>().TrackBtn.gameObject.activeSelf);
        // Following posts the 694 text as a chat line.
        Assert.Equal("14 7 [08-00-54-65-78-74-20-36-39-34]", Harness.Received(14, 7, 5));  // 追蹤後留言 694

        // Voting without a tied phone shows message 101.
        Harness.Run("click VoteBtn");
        Harness.ShowsText("Message 101.");  // 未綁定手機
        Harness.Run("click [ic_Button_1]");

        // A successful vote reply from the server shows message 118.
        Harness.Send("9 7 u32:2002 u8:0 u32:51");  // 投票成功
        Harness.ShowsText("Message 118.");
        Harness.Run("click [ic_Button_1]");

        Harness.Run("click GiftBtn");
        Harness.Opened<GiftUI>();
        // Gifts opened in a room target the host's card, 2002.
        Assert.Equal(2002u, GiftManager.Instance.NowCardID);
    }

    // 61
    [Fact]
    public void WatchRewardIsNotAskedBeforeTenMinutesAndItsAnswersShow()
    {
        OpenLiveList();
        HostRoom();
        // No reward request is sent before ten minutes have passed.
        Harness.NotSent(14, 14);  // 十分鐘未到：不要求
        // 開播時 GetRewardTime 記下 Now+10 分；往前撥 10 分鐘即看滿十分鐘，Update 送出一次
        System.Reflection.FieldInfo rewardTime = typeof(LiveUI).GetField("_GetRewardTime", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        LiveUI ui = UIStation.Class<LiveUI>();
        rewardTime.SetValue(ui, ((System.DateTime)rewardTime.GetValue(ui)).AddMinutes(-10));
        Assert.Equal("14 14 []", Harness.Received(14, 14));
        Harness.Frames(10);
        // Ten more frames still leave a single request, so the reward is asked only once.
        Assert.Equal(1, Harness.Count(14, 14));
        // Replies 2 and 1 show the not-yet-ten-minutes and already-claimed texts.
        Harness.Send("14 14 u8:2");
        Harness.ShowsText("尚未10分鐘");
        Harness.Run("click [ic_Button_1]");
        Harness.Send("14 14 u8:1");
        Harness.ShowsText("已領過");
    }

    // 62
    [Fact]
    public void LeavingAsViewerAsksThenReopensTheList()
    {
        JoinRoom();
        // A viewer leaving is asked with message 406; confirming sends (14,11) with 01.
        Harness.Run("click BackBtn");
        Harness.ShowsText("Message 406.");
        Harness.Run("click [ic_Button_2]");
        Assert.Equal("14 11 [01]", Harness.Received(14, 11));
        Harness.ClearReceived();
        // A status-0 reply ends the room, requests the room list again and empties the chat.
        Harness.Send("14 11 u8:0");
        Harness.Until(() => !Live.Instance.LiveRoomDone);
        Assert.Equal("14 1 []", Harness.Received(14, 1));
        Assert.Empty(Live.Instance.TalkList);

        // 主播關台：觀眾看到 410 後回列表
        Join();
        // A (14,11) of 1 from the server means the host closed the room; the viewer sees message
        // 410.
        Harness.Send("14 11 u8:1");
        Harness.ShowsText("Message 410.");
    }
}
