/*
 * Drives the televised contest (MatchUI) and finals (FinalsUI) screens from the main map. Calling
 * SendMessage on the map object with "contest" or "Arena" triggers the entry request, and pushed
 * group 4 messages open and update the screens. Tests then assert on view fields and on the
 * requests sent back. EnterContest and EnterFinals are the shared entry paths, and EnterFinals
 * ties the phone first because the Arena refuses otherwise (Job78). Close clicks a dialog button
 * and lets two frames pass. Cell instantiates a supporter row from Resources under the support
 * list so it can be driven directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 電視牆比賽 (MatchUI) 與決賽 (FinalsUI)：從主地圖的建築進入，伺服器替身推送節目資料
public class Jobs70_84ContestTests
{
    const string Stream = "https://www.youtube.com/watch?v=abcdefghijk";

    static T View<T>(UIController ui) where T : Component
    {
        // Reads the component from the UI's PrefabObject; GetComponent gives null if it is absent.
        return ui.PrefabObject.GetComponent<T>();
    }

    // 點地圖的比賽建築 (MapInfo 送出 "contest")，伺服器送來演唱者與串流網址
    static MatchUI EnterContest()
    {
        BigMapUI map = Harness.Login();
        map.bigmap.SendMessage("contest");
        Assert.Equal("4 1 []", Harness.Received(4, 1));
        // The first 4 2 push lists two singers, Alice and Bob, whom Job72 and Job73 read back
        // later. The second push carries the stream, and the screen is checked as opened only
        // after both.
        Harness.Send("4 2 u8:2 u8:2 u8:1 s:fb1 u32:1001 s:Alice u8:2 s:fb2 u32:1002 s:Bob");
        Harness.Send("4 2 u8:1 s:" + Stream);
        return Harness.Opened<MatchUI>();
    }

    // 綁定手機的玩家 (預設新登入) 點地圖的決賽建築 (MapInfo 送出 "Arena")，伺服器送來決賽狀態
    static FinalsUIPrefab EnterFinals(BigMapUI map = null)
    {
        map = map ?? Harness.Login();
        // Setting the flag directly on player data lets the Arena click skip the 402 refusal that
        // Job78 exercises.
        PlayerControl.CurrentControl.PlayerData.PhoneIsTied = true;
        map.bigmap.SendMessage("Arena");
        Assert.Equal("4 21 []", Harness.Received(4, 21));
        Harness.Send("4 23 u8:1 u8:1 s:https://www.youtube.com/watch?v=finalslive1");
        Harness.Send("4 24 u8:1");
        FinalsUI ui = Harness.Opened<FinalsUI>();
        // Three frames let the prefab settle before its view component is read.
        Harness.Frames(3);
        return View<FinalsUIPrefab>(ui);
    }

    // 按對話框的按鈕；等它的佇列收掉
    static void Close(string button)
    {
        Harness.Run("click " + button);
        // Two frames give the dialog queue time to remove the clicked dialog before a test looks
        // for the next one.
        Harness.Frames(2);
    }

    // 應援清單的一格，如同物件池由預製物件複製出來 (空白替身)
    static FinalsSupSingerObj Cell(FinalsUIPrefab view)
    {
        // Parenting under the scroll content with worldPositionStays false keeps the row laid out
        // as a list cell. Callers then call ScrollCellIndex themselves to bind it to row 0.
        return Object.Instantiate(Resources.Load<FinalsSupSingerObj>("SupSingerCell"), view.ic_SupUI.ic_ScrollRect.content, false);
    }

    [Fact]
    public void Job70_ContestBuildingAsksForTheShowAndTheStreamOpensTheMatchScreen()
    {
        BigMapUI map = Harness.Login();
        // Before the contest, a 4 1 answer of 0 opens the ad screen with Show value 3; the finals
        // equivalent in Job78 gives 5.
        Harness.Send("4 1 u8:0");   // 比賽未開：複賽宣傳廣告
        Harness.Opened<ADUI>();
        Assert.Equal(3, (int)CommonObject<AdvertiseControl>.Object.Data.Show);

        map.bigmap.SendMessage("contest");
        Harness.Received(4, 1);
        Harness.Send("4 10");       // 沒有資格：訊息 471，按確定再問一次
        Harness.ShowsText("You are not qualified for this contest.");
        Close("Message_02(Clone)/[ic_Button_2]");
        // The count reaches two because the map click sent the first 4 1 and confirming the dialog
        // sent the second.
        Harness.Until(() => Harness.Count(4, 1) == 2);

        Harness.Send("4 2 u8:1 s:" + Stream);
        MatchUI ui = Harness.Opened<MatchUI>();
        // Opening the match screen reports the watching state with 4 5 at once.
        Assert.Equal("4 5 [01]", Harness.Received(4, 5));   // 觀賞狀態

        // The end push hides the screen and clears IsOpenLive; Job77 shows that it also hides
        // OneByOneUI.
        Harness.Send("4 11");       // 節目結束
        Harness.Until(() => !ui.Visible);
        Assert.False(MatchManager.Instance.IsOpenLive);
    }

    [Fact]
    public void Job71_StreamViewersMarqueeAndRefreshedLinkShowOnTheMatchScreen()
    {
        MatchUI ui = EnterContest();
        MatchView view = View<MatchView>(ui);
        Harness.Until(() => view.MediaPlayer.m_strFileName == "http://youtube.com/watch?v=abcdefghijk");

        Harness.Send("4 2 u8:4 u32:57");
        Harness.Send("4 13 s:Welcome");
        Harness.Send("4 12 s:SongA s:SongB");
        Harness.Until(() => view.ViewerText.text == "57" && view.Marquee.transform.Find("Background/Text").GetComponent<Text>().text == "Welcome");
        // The marquee queue holds exactly Welcome then SongA, so only the first string of the 4 12
        // push is queued, and the visible text is the head of the queue.
        Assert.Equal(new List<string> { "Welcome", "SongA" }, view.Marquee.Messages);

        Harness.Send("4 14 s:https://youtu.be/bbbbbbbbbbb");
        Harness.Until(() => view.MediaPlayer.m_strFileName == "http://youtube.com/watch?v=bbbbbbbbbbb");
    }

    [Fact]
    public void Job72_VotingOpensWhenTheCountdownEndsAndNeedsATiedPhone()
    {
        MatchUI ui = EnterContest();
        MatchView view = View<MatchView>(ui);
        Harness.Send("4 2 u8:6 u8:0 u16:0");  // 不能投票
        Harness.Until(() => view.VoteText.text == "Text 745");

        // With a two-second delay the countdown text is matched at 00:01. By then the screen has
        // asked for candidates with 4 3.
        Harness.Send("4 2 u8:6 u8:1 u16:2");  // 2 秒後開放投票
        Harness.Until(() => view.VoteText.text == "投票倒數:00:01");
        Assert.Equal("4 3 []", Harness.Received(4, 3));

        // Two candidates are listed, so slot 2 stays hidden; Bob's name in slot 1 comes from the
        // earlier singer list.
        Harness.Send("4 3 u16:0 u8:2 u8:1 u32:5 u8:2 u32:7");
        Harness.Until(() => view.VotingUI.gameObject.activeSelf);
        Assert.Equal("Bob", view.VotingUI._Name[1].text);
        Assert.False(view.VotingUI._SingerObj[2].activeSelf);

        // The phone check runs on click, before any 4 4 request is built.
        Harness.Run("click _Singer[1]");        // 手機未綁定：訊息 473，不送票
        Harness.ShowsText("Message 473.");
        Close("Message_02(Clone)/[ic_Button_1]");
        Assert.Equal(0, Harness.Count(4, 4));

        PlayerControl.CurrentControl.PlayerData.PhoneIsTied = true;
        Harness.Run("click _Singer[1]");
        Assert.Equal("4 4 [02-EA-03-00-00]", Harness.Received(4, 4));
        // Bob's stored votes still equal the 7 from the 4 3 answer, so the click does not change
        // the count locally.
        Assert.Equal(7u, MatchManager.Instance.SingerList[1].Votes);

        // The 4 4 answer closes voting, shows ImageMask and resets the vote text. A 4 3 count of
        // one proves that no new candidate request followed.
        Harness.Send("4 4 u8:0 u32:1002 u16:1");  // 投票結束：不再要求投票
        Harness.Until(() => !view.VotingUI.gameObject.activeSelf && view.ImageMask.activeSelf);
        Harness.Until(() => view.VoteText.text == "Text 745");
        Assert.Equal(1, Harness.Count(4, 3));
    }

    [Fact]
    public void Job73_SupportViewListsVotesAndCharmAndResultsLightTheStage()
    {
        MatchUI ui = EnterContest();
        MatchView view = View<MatchView>(ui);
        // Names come from the singer list, while votes and ic_Meili come from this push. Two
        // entries leave slot 2 hidden.
        Harness.Send("4 5 u8:2 u8:1 u32:10 u32:20 u8:2 u32:30 u32:40");
        Harness.Until(() => view.SupHelpFastUI.ic_Name[1].text == "Bob");
        Assert.Equal("30", view.SupHelpFastUI.ic_Votes[1].text);
        Assert.Equal("40", view.SupHelpFastUI.ic_Meili[1].text);
        Assert.False(view.SupHelpFastUI.ic_SingerObj[2].activeSelf);

        Harness.Send("4 7 u8:2 u32:99");     // 第 2 位演唱者達標
        // A 4 7 push for singer 2 raises a dialog with Bob's name and the value 99, followed on a
        // new line by Text 752.
        Harness.ShowsText("eu_046_name \"Bob\"");
        Assert.Contains("eu_046_text \"99\\nText 752\"", Harness.Tree());

        Harness.Send("4 6 u32:1009 u8:1 u8:2");  // 支持者不在台上：光點落在舞台
        // Supporter 1009 stands on no doll, so the light lands under DollUI.Self. The light's
        // suffix follows the push's last field: 2 here, 1 in Job76.
        Harness.Until(() => view.DollUI.Self.transform.Find("ic_Sup_Light_2(Clone)") != null);
    }

    [Fact]
    public void Job74_BarrageIsSentOnceItPassesTheWordRateAndRepeatChecks()
    {
        MatchUI ui = EnterContest();
        MatchView view = View<MatchView>(ui);
        Harness.Run("click ChatBtn");
        Assert.True(view.BarrageInputUI.gameObject.activeSelf);

        // Whitespace-only input sends nothing. Input is capped at twenty characters, so the long
        // text becomes "a message longer tha", which is sent and then cleared from the box.
        Harness.Run("type BarrageInputUI/[ic_Input]/ic_Input    ");   // 空白：不送
        Harness.Run("click BarrageInputUI/[ic_Send]/ic_Send");
        Harness.Run("type BarrageInputUI/[ic_Input]/ic_Input a message longer than twenty");
        Assert.Equal("a message longer tha", view.BarrageInputUI.ic_Input.text);
        Harness.Run("click BarrageInputUI/[ic_Send]/ic_Send");
        Assert.Equal("4 9 [14-00-61-20-6D-65-73-73-61-67-65-20-6C-6F-6E-67-65-72-20-74-68-61]", Harness.Received(4, 9));
        Assert.Equal("", view.BarrageInputUI.ic_Input.text);

        // A second send inside two seconds shows prompt 755 and adds no 4 9 request.
        Harness.Run("type BarrageInputUI/[ic_Input]/ic_Input hi");   // 2 秒內再送：提示 755
        Harness.Run("click BarrageInputUI/[ic_Send]/ic_Send");
        Harness.Until(() => view.BarrageInputUI.ic_SendPrompt.text == "Text 755");
        Assert.Equal(1, Harness.Count(4, 9));

        // An incoming 4 9 barrage spawns an ic_Text1 clone that carries its text.
        Harness.Send("4 9 s:Bravo");
        Harness.ShowsText("ic_Text1(Clone) \"Bravo\"");
    }

    [Fact]
    public void Job75_AdQuizAnswersAfterTheAdVideoAndReportsTheResult()
    {
        MatchUI ui = EnterContest();
        MatchADUI ad = View<MatchView>(ui).MatchADUI;
        Harness.Send("4 15 u8:1 u8:1");
        Harness.Until(() => ad.Self.activeSelf && ad.MediaPlayer.m_strFileName == "http://youtube.com/watch?v=matchad0001");
        Assert.Equal("Which one is a fruit?", ad.Question.text);
        // The right answer is found by its text rather than a fixed index, and the set check
        // proves the four answer labels are distinct.
        int right = System.Array.FindIndex(ad.AnsText, t => t.text == "Apple");
        var answers = new HashSet<string>();
        foreach (Text t in ad.AnsText)
            answers.Add(t.text);
        Assert.Equal(4, answers.Count);

        // Until Q_Object shows after the ad video, answer clicks send nothing.
        Harness.Run("click AnsBtn[" + right + "]");   // 廣告還沒播完：不作答
        Assert.Equal(0, Harness.Count(4, 15));

        Harness.Until(() => ad.Q_Object.activeSelf);   // 廣告影片播完
        Harness.Run("click AnsBtn[" + right + "]");
        Assert.Equal("4 15 [00-01]", Harness.Received(4, 15));
        // After the answer goes out, message 475 must appear and the ad panel must close within
        // six seconds.
        Harness.Until(() => Harness.Tree().Contains("Message 475.") && !ad.Self.activeSelf, 6);
        Close("Message_01(Clone)/[ic_Button_1]");
    }

    [Fact]
    public void Job76_ShowDollsListTheSupportersOnStage()
    {
        MatchUI ui = EnterContest();
        MatchDollPrefab dolls = View<MatchView>(ui).DollUI;
        // Two dolls fill slots 0 and 1, and slot 2 stays hidden.
        Harness.Send("4 8 u8:2 u32:1001 u16:1 s:Ann u32:1002 u16:2 s:Ben");
        Harness.Until(() => dolls.ic_Doll_Name[1].text == "Ben");
        Assert.Equal("Ann", dolls.ic_Doll_Name[0].text);
        Assert.True(dolls.ic_Doll_Obj[1].activeSelf);
        Assert.False(dolls.ic_Doll_Obj[2].activeSelf);

        Harness.Send("4 6 u32:1002 u8:2 u8:1");   // 支持者在台上：光點落在他的公仔
        Harness.Until(() => dolls.ic_Doll_Obj[1].transform.Find("ic_Sup_Light_1(Clone)") != null);
    }

    [Fact]
    public void Job77_OneByOneCameraStartsAndStopsAndClosesWithTheShow()
    {
        EnterContest();
        // Shown directly through UIStation. Start and stop each hide their own button and show the
        // other, and the 4 11 end push hides this screen too.
        OneByOneUI ui = UIStation.Class<OneByOneUI>();   // 用戶端沒有開啟它的程式 (MatchManager 缺)
        ui.Show();
        Harness.Until(() => ui.IsReady && ui.Visible);
        Harness.Run("click ic_StartBtn");
        OneByOneView view = View<OneByOneView>(ui);
        Assert.False(view.ic_StartBtn.gameObject.activeSelf);
        Assert.True(view.ic_StopBtn.gameObject.activeSelf);
        Harness.Run("click ic_StopBtn");
        Assert.True(view.ic_StartBtn.gameObject.activeSelf);

        Harness.Send("4 11");
        Harness.Until(() => !ui.Visible);
    }

    [Fact]
    public void Job78_ArenaNeedsATiedPhoneThenTheFinalsOpenOverTheMapAndClose()
    {
        BigMapUI map = Harness.Login();
        // Without a tied phone no 4 21 goes out, and confirming the dialog moves on to
        // PhoneLoginUI.
        map.bigmap.SendMessage("Arena");                 // 未綁定手機：訊息 402
        Harness.ShowsText("Please verify your phone number first.");
        Assert.Equal(0, Harness.Count(4, 21));
        Close("Message_01(Clone)/[ic_Button_1]");   // 前往綁定手機
        Harness.Until(() => UIStation.Exist<PhoneLoginUI>());

        // A 4 21 answer of 0 opens the finals ad with Show value 5.
        Harness.Send("4 21 u8:0");                       // 決賽宣傳廣告
        Harness.Opened<ADUI>();
        Assert.Equal(5, (int)CommonObject<AdvertiseControl>.Object.Data.Show);

        EnterFinals(map);
        // The finals screen hides the map object and leaves no visible loading screen; 4 34 closes
        // the finals and shows the map again.
        Assert.False(map.gameObject.activeSelf);
        Assert.False(UIStation.Exist<LoadingUI>() && UIStation.Class<LoadingUI>().Visible);

        Harness.Send("4 34");
        Harness.Until(() => !UIStation.Class<FinalsUI>().Visible && map.gameObject.activeSelf);
    }

    // 決賽畫面開好之前連來幾次狀態：只開一次，關掉後地圖留著、決賽不再自己打開
    [Fact]
    public void Job78_StatesBeforeTheFinalsAreOpenOpenThemOnce()
    {
        BigMapUI map = Harness.Login();
        PlayerControl.CurrentControl.PlayerData.PhoneIsTied = true;
        map.bigmap.SendMessage("Arena");
        Harness.Received(4, 21);
        // Three state pushes arrive while the finals are still opening. After 4 34 and a
        // 1.5-second wait, the map stays up and the finals stay hidden, so no queued state reopens
        // the screen.
        Harness.Send("4 24 u8:1");
        Harness.Send("4 24 u8:0");
        Harness.Send("4 24 u8:4");
        Harness.Opened<FinalsUI>();
        Harness.Frames(5);
        Harness.Send("4 34");
        Harness.Until(() => !UIStation.Class<FinalsUI>().Visible && map.gameObject.activeSelf);
        Harness.Wait(1.5);
        Assert.True(map.gameObject.activeSelf);
        Assert.False(UIStation.Class<FinalsUI>().Visible);
    }

    [Fact]
    public void Job79_FinalsPlayTheLiveStreamOrTheSponsorAdsAndTheBanner()
    {
        FinalsUIPrefab view = EnterFinals();
        Harness.Until(() => view.ic_LiveVideo.ic_MediaPlayer.m_strFileName == "http://youtube.com/watch?v=finalslive1");
        // Opening the finals also sends the banner's 13 2 request, while the sponsor video object
        // stays hidden during live play.
        Assert.Equal("13 2 [0B]", Harness.Received(13, 2));   // 橫幅 R_admission 11 要求允許標記
        Assert.False(view.ic_AdvertiseVideo.ic_GameObject.activeSelf);

        // Subtype 1 with flag 0 and an empty link switches to ad time: IsAdvertiseTime is set and
        // the sponsor video shows.
        Harness.Send("4 23 u8:1 u8:0 s:");                  // 廣告時間
        Harness.Until(() => view.ic_AdvertiseVideo.ic_GameObject.activeSelf);
        Assert.True(CommonObject<FinalsControl>.Object.Data.IsAdvertiseTime);

        Harness.Run("click Banner/[GoProcess]/GoProcess");  // 沒裝 app：開商店連結
        // After the click, the banner label reads Text 903.
        Assert.Equal("Text 903", view.Banner.BtnLabel.text);
    }

    [Fact]
    public void Job80_BetsGoOutOnlyWhileInvestingIsOpen()
    {
        FinalsUIPrefab view = EnterFinals();
        // Subtype 8 sets the song info and subtype 3 sets the score to 300. The 4 24 push with 4
        // then enters the 押注開始 frame and enables the Yes button.
        Harness.Send("4 23 u8:8 u32:1001 s:fb s:Alice s:SongX");
        Harness.Send("4 23 u8:3 u32:300");
        Harness.Send("4 24 u8:4");                           // 押注開始
        Harness.Until(() => CommonObject<FinalsControl>.Object.Data.Frame == FinalsFrame.押注開始);
        Assert.True(view.ic_BetUI.G_Bet.G_Yes.ic_Button.interactable);
        Assert.Equal("SongX", view.ic_BetUI.G_Bet.G_Info.ic_SongName.text);
        Assert.Equal("300", view.ic_BetUI.G_Bet.ic_Score.text);

        Harness.Run("click G_Yes/[ic_Button]/ic_Button");
        Assert.Equal("4 25 [01]", Harness.Received(4, 25));
        // Of the two totals in subtype 4, the second (50) lands on the No side.
        Harness.Send("4 23 u8:4 u32:100 u32:50");
        Harness.Send("4 25 u8:1");                           // 訊息 512
        Harness.Until(() => view.ic_BetUI.G_Bet.G_No.ic_TotalInvestPoints.text == "50" && Harness.Tree().Contains("Message 512."));
        Close("Message_01(Clone)/[ic_Button_1]");

        // A 4 25 answer of 2 clears CanInvest, so the later No click adds no request and the count
        // stays at one.
        Harness.Send("4 25 u8:2");                           // 停止押注
        Harness.Until(() => !CommonObject<FinalsControl>.Object.Data.CanInvest && Harness.Tree().Contains("已停止押注"));
        Close("Message_01(Clone)/[ic_Button_1]");
        Harness.Run("click G_No/[ic_Button]/ic_Button");
        Assert.Equal(1, Harness.Count(4, 25));

        // The settle push moves to the 押注結算 frame and stores its last field, 200, as
        // SumupGetPoints.
        Harness.Send("4 26 u8:1 u8:2 u32:200");              // 結算
        Harness.Until(() => CommonObject<FinalsControl>.Object.Data.Frame == FinalsFrame.押注結算);
        Assert.Equal(200u, CommonObject<FinalsControl>.Object.Data.SumupGetPoints);
    }

    [Fact]
    public void Job81_CheeringSendsGiftsToTheSingerAndRaisesTheLocalScore()
    {
        FinalsUIPrefab view = EnterFinals();
        Harness.Run("click ic_SupHelp");
        Assert.Equal("4 31 []", Harness.Received(4, 31));
        Harness.Send("4 31 u8:2 u32:1001 s:fb1 s:Alice u32:12345 u8:1 u32:1002 s:fb2 s:Bob u32:500 u8:2");
        Harness.Until(() => view.ic_SupUI.gameObject.activeSelf);
        Assert.Equal("100", view.ic_SupUI.Cost[0].text);     // R_Gift 5 金幣
        Assert.Equal("1000", view.ic_SupUI.Cost[2].text);
        Assert.Equal(1, view.ic_SupUI.ic_ScrollRect.totalCount);

        FinalsSupSingerObj cell = Cell(view);
        cell.ScrollCellIndex(0);
        // Scores are formatted in 萬 units: 12345 shows as 1萬2345分貝. The tenfold cheer raises it
        // locally to 13345, which is 1000 more, before any reply.
        Assert.Equal("1萬2345分貝", cell.ic_Score.text);
        cell.SendMessage("ClickOn");                         // 十倍應援
        Assert.Equal("6 1 [05-0A-E9-03-00-00]", Harness.Received(6, 1));
        Assert.Equal("1萬3345分貝", cell.ic_Score.text);

        // 4 32 updates scores in FinalsControl's singer list. 4 33 fills the ranking, showing slot
        // 1 and hiding slot 2.
        Harness.Send("4 32 u8:2 u32:1001 u32:20000 u8:1 u32:1002 u32:600 u8:2");
        Harness.Until(() => CommonObject<FinalsControl>.Object.SingerList[1].Score == 600);
        Harness.Send("4 33 u8:2 u8:1 u32:1001 s:fb1 u8:2 u32:1002 s:fb2");
        Harness.Until(() => view.ic_SupRank.gameObject.activeSelf && view.ic_SupRank.SingerObj[1].activeSelf);
        Assert.False(view.ic_SupRank.SingerObj[2].activeSelf);
    }

    [Fact]
    public void Job81_CheeringSwitchesToDiamondsWhenGoldRunsOut()
    {
        FinalsUIPrefab view = EnterFinals();
        Harness.Run("click ic_SupHelp");
        Harness.Send("4 31 u8:1 u32:1001 s:fb1 s:Alice u32:0 u8:1");
        Harness.Until(() => view.ic_SupUI.gameObject.activeSelf);
        // With 500 gold, the tenfold cheer cannot be paid in gold. The first click shows 532,
        // switches SupCostkind to 1 and relabels costs in diamonds, and sends nothing.
        PlayerControl.CurrentControl.PlayerData.Gold = 500;   // 十倍要 1000 金幣

        FinalsSupSingerObj cell = Cell(view);
        cell.ScrollCellIndex(0);
        cell.SendMessage("ClickOn");
        Harness.ShowsText("Message 532.");
        Assert.Equal(1, FinalsControl.Instance.SupCostkind);
        Assert.Equal("1", view.ic_SupUI.Cost[0].text);       // R_Gift 114 鑽石
        Assert.Equal(0, Harness.Count(6, 1));

        Close("Message_01(Clone)/[ic_Button_1]");
        // The diamond cheer goes out and takes the score from 0 to 10000. It shows as 1萬0000, so
        // the remainder is padded to four digits.
        cell.SendMessage("ClickOn");
        Assert.Equal("6 1 [72-0A-E9-03-00-00]", Harness.Received(6, 1));
        Assert.Equal("1萬0000分貝", cell.ic_Score.text);
    }

    [Fact]
    public void Job82_FinalsBarrageChecksStateDiamondsAndTextBeforeSending()
    {
        FinalsUIPrefab view = EnterFinals();
        // Subtype 6 with 0 closes the barrage, so a send gives 523; subtype 6 with 1 later sets
        // CanBarrage.
        Harness.Send("4 23 u8:6 u8:0");
        Harness.Send("4 23 u8:7 u8:0");
        Harness.Run("type ic_BarrageInput/[ic_Input]/ic_Input Go Alice");
        Harness.Run("click ic_Send_Small");                  // 尚未開放：訊息 523
        Harness.ShowsText("Message 523.");
        Close("Message_01(Clone)/[ic_Button_1]");

        Harness.Send("4 23 u8:6 u8:1");
        Harness.Until(() => CommonObject<FinalsControl>.Object.CanBarrage);
        // Effect sends are checked against the diamond balance first, and the refusal adds no 4 29
        // request.
        Harness.Run("click ic_Send_Effect");                 // 200 鑽石 > 100：訊息 526
        Harness.ShowsText("Message 526.");
        Close("Message_02(Clone)/[ic_Button_1]");
        Assert.Equal(0, Harness.Count(4, 29));

        Harness.Run("click ic_Send_Small");
        Assert.Equal("4 29 [01-08-00-47-6F-20-41-6C-69-63-65]", Harness.Received(4, 29));
        Assert.Equal("", view.ic_BarrageInput.ic_Input.text);
        // A 0 answer to the sent barrage raises message 521.
        Harness.Send("4 29 u8:0");
        Harness.ShowsText("Message 521.");
        Close("Message_01(Clone)/[ic_Button_1]");

        Harness.Run("click ic_Send_Small");                  // 空白：訊息 528
        Harness.ShowsText("Message 528.");
        Close("Message_01(Clone)/[ic_Button_1]");
        // Subtype 7 with 1 marks a send in progress, showing Text 870, and any further send is
        // blocked with 524, so the count stays at one.
        Harness.Send("4 23 u8:7 u8:1");                      // 正在發送：訊息 524
        Harness.Until(() => view.ic_BarrageInput.ic_StateText.text == "Text 870");
        Harness.Run("type ic_BarrageInput/[ic_Input]/ic_Input again");
        Harness.Run("click ic_Send_Small");
        Harness.ShowsText("Message 524.");
        Assert.Equal(1, Harness.Count(4, 29));
        Close("Message_01(Clone)/[ic_Button_1]");
    }

    [Fact]
    public void Job83_CallOutInvitationIsAnsweredAndClosedByTheHost()
    {
        FinalsUIPrefab view = EnterFinals();
        // A call-out push with an empty token opens nothing; with a token, the panel opens and
        // shows it as the title.
        Harness.Send("4 27 s:10.0.0.1 s:");                  // 沒有 token：不開
        Harness.Send("4 27 s:10.0.0.1 s:HostToken");
        Harness.Until(() => view.ic_CallOut.gameObject.activeSelf);
        Assert.Equal("HostToken", view.ic_CallOut.ic_Title.text);

        Harness.Run("click ic_Accept");
        // Accept sends 4 28 with 01, and a 4 28 push closes the panel. Refuse also sends 4 28,
        // bringing the count to two, and closes it.
        Assert.Equal("4 28 [01]", Harness.Received(4, 28));
        Harness.Send("4 28");
        Harness.Until(() => !view.ic_CallOut.gameObject.activeSelf);

        Harness.Send("4 27 s:10.0.0.1 s:Again");
        Harness.Until(() => view.ic_CallOut.gameObject.activeSelf);
        Harness.Run("click ic_Refuse");
        Harness.Until(() => Harness.Count(4, 28) == 2 && !view.ic_CallOut.gameObject.activeSelf);
    }

    [Fact]
    public void Job84_FinalsMarqueeScrollsTheMessagesInTurn()
    {
        FinalsUIPrefab view = EnterFinals();
        Harness.Send("4 30 s:");                             // 空字串不排入
        Harness.Frames(2);
        // The private _messages queue is read through reflection to prove the empty string was
        // never queued.
        Assert.Empty((List<string>)typeof(FinalsMarquee).GetField("_messages", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(view.ic_Marquee));
        Harness.Send("4 30 s:FinalsNews");
        Harness.Send("4 30 s:Second");
        Harness.Until(() => view.ic_Marquee.ic_Text.text == "FinalsNews");
        // Messages show in arrival order; the second must replace the first within fifteen
        // seconds.
        Harness.Until(() => view.ic_Marquee.ic_Text.text == "Second", 15);
    }
}
