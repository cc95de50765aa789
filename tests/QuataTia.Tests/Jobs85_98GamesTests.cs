/*
 * Drives the mall, gacha, roulette, ticket, ad, bar-mission, quiz and card-game screens through
 * Harness, usually by logging in, opening a building and clicking real buttons. Each test then
 * checks the outgoing request bytes, or that no request went out, feeds a scripted server reply
 * and waits for the UI to react. A few tests call game rules directly on hand-built objects.
 * Shared singletons such as the shop manager and the leaderboard cache outlive a test, so Dispose
 * and the setup helpers reset them to keep tests independent.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 小遊戲、商城與獎勵 (工作 85-98)
public class Jobs85_98GamesTests : IDisposable
{
    // 關掉畫面 (移除其監聽)，並丟掉商城管理員單例與它對伺服器整點的監聽，不留給下一個測試
    public void Dispose()
    {
        // A Unity object converts to false when it is missing or destroyed, so teardown only hides
        // screens when a station still exists.
        if (UIStation.Instance)
            UIStation.Instance.HideAllUI();
        // The manager's private static `_instance` is read by reflection because there is no
        // public way to reach or reset it.
        FieldInfo field = typeof(ShopTicketManager).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);
        var manager = (IGameListener)field.GetValue(null);
        // The listener has to be removed before the field is nulled, or the old manager keeps
        // receiving GSTimeUpdate callbacks in later tests.
        if (manager != null)
            CommonObject<ClientListener>.Object.RemoveListener(manager, ClientObserver.GSTimeUpdate);
        field.SetValue(null, null);
        // The cached single-stage leaderboard data is cleared too, so the two-second cache from
        // one test cannot satisfy another test's request.
        UnionSingleStageScoreList.Instance.ResetAllData();
    }

    /// <summary>
    /// GetComponentsInChildren without includeInactive returns only active cells, in hierarchy
    /// order, so index 0 is the first cell shown.
    /// </summary>
    static T[] Cells<T>(LoopScrollRect list) where T : Component
    {
        return list.content.GetComponentsInChildren<T>();
    }

    // 登入後開商城：任務格子 0 輪盤、1 任務、2 翻牌遊戲
    static MissionArea[] OpenShop(out UI_ShopTicket shop)
    {
        Harness.Building(Harness.Login(), "Mall");
        shop = UIStation.Class<ShopTicketUI>().PrefabObject.GetComponent<UI_ShopTicket>();
        // Both scroll lists are pooled before their content is read, so the cells exist when Cells
        // looks for them.
        Harness.Pool<MissionArea>(shop.MHorizontalScrollRect);
        Harness.Pool<ShopItem>(shop.VerticalScrollRect);
        return Cells<MissionArea>(shop.MHorizontalScrollRect);
    }

    static UI_PlayGround OpenPlayGround()
    {
        // Card-game entry and score singletons are reset first, so stage choice and totals from an
        // earlier test cannot leak in.
        CardGameCanGetIn.Instance.ResetAllData();
        CalScore.Instance.ResetAllData();
        UI_ShopTicket shop;
        // Cell 2 of the mission strip is the card game, so its button opens the playground.
        OpenShop(out shop)[2].MissionBtn.onClick.Invoke();
        // The playground is built over a few frames, so the test waits before reading
        // `_UIPlayGround`.
        Harness.Frames(3);
        UI_PlayGround playGround = UIStation.Class<PlayGroundUI>()._UIPlayGround;
        Harness.Pool<StageAttr>(playGround.stageBoardVScroll);
        return playGround;
    }

    [Fact]
    public void CardGameStartsOnTheServersYesAndSendsThePairsFound()
    {
        UI_PlayGround playGround = OpenPlayGround();
        // Stage 0 has no entry cost, so its cost label reads the free text.
        Assert.Equal("免費", Cells<StageAttr>(playGround.stageBoardVScroll)[0].enterCose.text);

        Cells<StageAttr>(playGround.stageBoardVScroll)[0].enterStage.onClick.Invoke();
        // Entering sends main 13, sub 6 with the stage number at once, before any reply arrives.
        Assert.Equal("13 6 [01]", Harness.Received(13, 6));
        Harness.Send("13 6 u8:0");
        UI_CardGamePanel panel = null;
        // `panel` is assigned inside the condition, so it is set when the wait ends; six
        // duplicated cards means stage 1 has been laid out.
        Harness.Until(() => UIStation.Exist<CardGameUI>() && UIStation.Class<CardGameUI>().IsReady
            && (panel = UIStation.Class<CardGameUI>().PrefabObject.GetComponent<UI_CardGamePanel>()).duplicateObject.Length == 6);

        // 兩張同答案的牌為一對
        GameObject first = panel.duplicateObject[0];
        // The first card is excluded, so the search finds its partner and not the card itself.
        int pair = Array.FindIndex(panel.duplicateObject, c => c != first
            && c.GetComponent<CardAttr>().answer == first.GetComponent<CardAttr>().answer);
        // Child 1 of a card holds its Button; flipping the pair should raise the bingo count to 1.
        first.transform.GetChild(1).GetComponent<Button>().onClick.Invoke();
        panel.duplicateObject[pair].transform.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Assert.Equal("1", panel.countBingo.text);

        // 時間到：送出每關配對數、總數與密碼 (第 1 關 1 對，總數 1，密碼 0)
        panel.GetComponent<CardGameTimer>().endTime = DateTime.Now.AddSeconds(-2);
        // The report has twelve bytes; going by the comment above, the leading ones are stage 1's
        // pair count and the running total.
        Assert.Equal("13 7 [01-01-01-01-01-00-00-00-00-00-00-00]", Harness.Received(13, 7));
        Harness.Send("13 7 u8:0 u32:1 u32:5");
        Harness.Until(() => panel.scorePanel.activeSelf);
        Assert.Equal("1", panel.DA5.text);
        // The reply's third field, 5, is shown as the argument of text 1052.
        Assert.Equal("Text 1052 5", panel.DA6.text);
    }

    [Fact]
    public void CardGameRulesPairTheCardsAndGradeTheScore()
    {
        Harness.Boot();
        CardGameCanGetIn.Instance.ResetAllData();
        // Stage data is loaded for card game 1 with no UI flow, so the rules can be checked on
        // bare objects.
        CardGameCanGetIn.Instance.cardGameIdWantToPlay = 1;
        var ui = new GameObject("CardGameUI");
        var controler = new GameObject("Panel").AddComponent<CardGameControler>();
        controler.transform.SetParent(ui.transform);
        controler.LoadStageData();
        controler.CreateNewStageAttr();

        // 第 1 關 6 張、2 欄；每個答案剛好兩張，同答案同一個娃娃
        Assert.Equal(6, controler.totalCardNumber);
        // Six cards laid out in two columns.
        Assert.Equal(2, controler.DetermineCardConstraint());
        var count = new int[3];
        var doll = new int[3];
        // Answers must fall in 0..2 or the arrays throw; each answer must appear twice and always
        // with the same dollID.
        for (int i = 0; i < 6; i++)
        {
            var card = new GameObject("Card").AddComponent<CardAttr>();
            controler.GiveCardAttr(i, card);
            count[card.answer]++;
            Assert.True(doll[card.answer] == 0 || doll[card.answer] == card.dollID);
            doll[card.answer] = card.dollID;
            // Neither of these two doll ids may appear on a card.
            Assert.True(card.dollID != 114 && card.dollID != 278);
        }
        Assert.Equal(new[] { 2, 2, 2 }, count);

        // 清完一盤進下一關 (8 張)，到 endPanel 後不再前進
        controler.CompleteStage();
        controler.CreateNewStageAttr();
        Assert.Equal(8, controler.totalCardNumber);
        // Only one CompleteStage runs before this second stage; the third call finds the end
        // panel, so nowStage stops at index 2 and does not reach 3.
        controler.CompleteStage();
        controler.CompleteStage();
        Assert.Equal(2, controler.nowStage);

        // 評語：ScoreD 1、C 10、B 20、A 30
        Assert.Equal(1018, controler.GetNPCCommantID(0));
        Assert.InRange(controler.GetNPCCommantID(9), 1018, 1023);
        Assert.InRange(controler.GetNPCCommantID(10), 1024, 1029);
        Assert.InRange(controler.GetNPCCommantID(30), 1036, 1041);
        // A score of 0 does not qualify for the leaderboard.
        Assert.False(controler.IsInLeaderBoard(0));
    }

    [Fact]
    public void CardGameLeaderboardShowsTheTopThreeAndCachesForTwoSeconds()
    {
        UI_PlayGround playGround = OpenPlayGround();

        playGround.SeeLeaderBoard.onClick.Invoke();
        Assert.Equal("13 8 [01]", Harness.Received(13, 8));
        // The reply has two entries (Bob 30, Carol 20), so the third slot shows the vacant text
        // and 4 fills BA04.
        Harness.Send("13 8 u8:1 u32:4 u8:2 u32:1002 s: s:Bob u32:30 u32:1003 s: s:Carol u32:20");
        Harness.Until(() => playGround.St1Name.text == "Bob");
        Assert.Equal("Carol", playGround.St2Name.text);
        Assert.Equal("從缺", playGround.St3Name.text);
        Assert.Equal("Text 1006 4", playGround.BA04.text);
        Assert.True(playGround.leaderBoardPanel.activeSelf);

        // 返回先關掉排行榜；兩秒內再看同一關不再詢問伺服器
        playGround.BackBtn.onClick.Invoke();
        Assert.False(playGround.leaderBoardPanel.activeSelf);
        // Received is cleared so the NotSent check below only sees traffic from the second click.
        Harness.ClearReceived();
        // Reopening within two seconds reuses the cached list: no 13/8 request goes out, and Bob
        // is still first.
        playGround.SeeLeaderBoard.onClick.Invoke();
        Harness.NotSent(13, 8);
        Assert.Equal("Bob", playGround.St1Name.text);
    }

    // 扭蛋建築：伺服器送來各台 (編號、剩餘數量、項目)
    static GachaView OpenGacha(string machines)
    {
        // The 16/1 request goes out when the building opens; the reply then fills the view, and
        // the first machine's name shows it has loaded.
        Harness.Building(Harness.Login(), "Cashapon");
        Harness.Received(16, 1);
        GachaView view = UIStation.Class<GashaponUI>()._View;
        Harness.Send("16 1 " + machines);
        Harness.Until(() => view.Name.text == "Doll machine");
        return view;
    }

    [Fact]
    public void GachaDrawsOneAndShowsThePrize()
    {
        GachaView view = OpenGacha("u8:2 u16:1 u16:100 u8:0 u16:2 u16:50 u8:0");
        // Machine 1 costs 100 per draw, shown as 1000 for ten in the highlight colour.
        Assert.Equal("<color=#FFF096FF>1000</color>", view.CostTen_Money.text);

        view.BtnOne_Repeat.onClick.Invoke();
        // A single draw on machine 1 sends bytes 01-00-01.
        Assert.Equal("16 3 [01-00-01]", Harness.Received(16, 3));
        Harness.Send("16 3 u16:1 u8:1 u16:2");
        Harness.Until(() => view.O_Name.text == "Prize 2", 10);
        Assert.True(view.GetOne.activeSelf);
    }

    [Fact]
    public void GachaChecksStockAndMoneyBeforeDrawing()
    {
        // 5 個存貨：十連抽不送出
        GachaView view = OpenGacha("u8:2 u16:1 u16:5 u8:0 u16:2 u16:50 u8:0");
        // Stock 5 is below the 10 that a ten-draw needs, so nothing is sent.
        view.BtnTen_Repeat.onClick.Invoke();
        Harness.NotSent(16, 3);
        // 第 2 台收鑽石 (10×10)，玩家的 100 鑽剛好夠
        view.Btn_R.onClick.Invoke();
        Assert.Equal("Limited machine", view.Name.text);
        view.BtnTen_Repeat.onClick.Invoke();
        // Ten draws at 10 diamonds cost 100, which the player's 100 diamonds cover exactly, so the
        // count 0A (10) goes out.
        Assert.Equal("16 3 [02-00-0A]", Harness.Received(16, 3));
        // At 99 diamonds the same ten-draw is refused before sending.
        PlayerControl.CurrentControl.PlayerData.Diamond = 99;
        Harness.ClearReceived();
        view.BtnTen_Repeat.onClick.Invoke();
        Harness.NotSent(16, 3);
    }

    [Fact]
    public void RouletteSpinsToTheServersPrize()
    {
        UI_ShopTicket shop;
        MissionArea roulette = OpenShop(out shop)[0];
        // Forty frames let the cooldown reach zero; the spin button only works then.
        Harness.Frames(40);  // 冷卻為 0 時才能轉

        roulette.RouReward.StartBtn.onClick.Invoke();
        Harness.Received(6, 3);
        Harness.ClearReceived();
        // Clicking the wheel while the first request is pending must not send a second 6/3.
        roulette.RouReward.RouletteObj.onClick.Invoke();  // 回覆之前再點轉盤：不再要一次
        Harness.NotSent(6, 3);
        Harness.Send("6 3 u8:1 u8:2");
        Harness.Until(() => roulette.RouReward.ShowReward.activeSelf, 5);
        Assert.Equal("Diamond", roulette.RouReward.GetRewardName.text);
        Assert.Equal("Text 266", roulette.RouReward.GetRewardMsg.text);

        // 今天已轉過：冷卻時間出現
        DateTime now = PlayerControl.CurrentControl.ServerTime;
        // Server time goes out as a u16 year and five u8 fields; a status of 2 with today's time
        // marks the roulette as already spun.
        Harness.Send(string.Format("6 3 u8:2 u16:{0} u8:{1} u8:{2} u8:{3} u8:{4} u8:{5}", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second));
        Harness.Until(() => roulette.ColdTime.gameObject.activeSelf);
        // Just after spinning today, more than three hours of cooldown remain.
        Assert.True(ShopTicketManager.Instance.getColdTime > 3 * 3600);
        Assert.False(roulette.Get.gameObject.activeSelf);
    }

    [Fact]
    public void TicketIsOfferedOnTheHourAndClaimed()
    {
        UI_ShopTicket shop;
        OpenShop(out shop);
        DateTime next = PlayerControl.CurrentControl.ServerTime.AddHours(1);
        // The 1/5 time is one hour ahead, which should make the ticket window appear.
        Harness.Send(string.Format("1 5 u16:{0} u8:{1} u8:{2} u8:{3} u8:{4}", next.Year, next.Month, next.Day, next.Hour, next.Minute));
        TicketUI ticket = Harness.Opened<TicketUI>();
        Harness.Frames(2);
        UI_Ticket view = ticket.PrefabObject.GetComponent<UI_Ticket>();
        Assert.Equal("Season 1", view.Title.text);
        Assert.Equal("3", view.GetNumTxt.text);

        view.GetBtn.onClick.Invoke();
        Assert.Equal("6 2 [01]", Harness.Received(6, 2));
        Harness.Send("6 2 u8:1");
        Harness.ShowsText("Message 132.");
    }

    [Fact]
    public void DiamondPurchaseEndsUnpaidAtTheBillingStandIn()
    {
        UI_ShopTicket shop;
        OpenShop(out shop);
        ShopItem[] items = Cells<ShopItem>(shop.VerticalScrollRect);
        Assert.Equal(2, items.Length);
        Assert.Equal("60 diamonds", items[0].ItemName.text);
        Assert.Equal("150", items[1].LblCost.text);

        items[0].ItemBtn.onClick.Invoke();
        Harness.Frames(5);
        Assert.True(IAP.m_IsBuy);
        // The billing call ends without payment, so diamonds stay at the starting 100 and the
        // label matches.
        Assert.Equal(100u, PlayerControl.CurrentControl.PlayerData.Diamond);
        Assert.Equal("100", shop.Diamond.text);
    }

    [Fact]
    public void AdRewardAsksThenPlaysAndWaitsForTheCooldown()
    {
        BigMapUI map = Harness.Login();
        Harness.Building(map, "ADs");
        AbRequestUI ask = Harness.Opened<AbRequestUI>();
        Assert.Equal("Text 826", ask._askAD.Title.text);

        // 等級 1 的廣告種類 3：R_VideoAD 的串流影片，播完即看完廣告 (17,3)
        ask._askAD.OK.onClick.Invoke();
        Assert.True(ask._askAD.ADShowing);
        Assert.False(ask._askAD.main.activeSelf);
        // Accepting sends 17/3 with an empty body and switches the title to text 830.
        Assert.Equal("17 3 []", Harness.Received(17, 3));
        Assert.Equal("Text 830", ask._askAD.Title.text);
        ask._askAD.NO.onClick.Invoke();
        Harness.Frames(3);
        Assert.False(ask.Visible);

        // 伺服器的冷卻時間內，廣告建築不開
        DateTime now = PlayerControl.CurrentControl.ServerTime;
        Harness.Send(string.Format("17 3 u16:{0} u8:{1} u8:{2} u8:{3} u8:{4} u8:{5}", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second));
        // After the reply sets a cooldown, clicking the ADs building again leaves the ask window
        // closed.
        Harness.Until(() => MapManager.Instance.getColdTime > 0);
        Harness.Building(map, "ADs");
        Assert.False(ask.Visible);
    }

    [Fact]
    public void BarDailyMissionsShowAndClaimTheReward()
    {
        Harness.Building(Harness.Login(), "Bar");
        JayBarUI bar = Harness.Opened<JayBarUI>();
        // The reply gives one mission, id 11, with progress 0 of 1, so its claim button stays
        // disabled.
        Harness.Send("17 1 u8:1 u8:11 u8:0 u8:0 u8:0");
        JayBarView view = bar.PrefabObject.GetComponent<JayBarView>();
        Harness.Until(() => view.ic_Desc[0].text == "Log in today.");
        Assert.Equal("0/1", view.ic_Progress[0].text);
        Assert.False(view.ic_Get[0].interactable);

        // 達成 (計數記號 0 到 1) 後領取：送出任務編號 (17,1)，伺服器回覆成功時顯示訊息 501 (任務的獎勵)
        Harness.Send("3 1 u8:6 u16:0 u16:1");
        Harness.Until(() => view.ic_Get[0].interactable);
        view.ic_Get[0].onClick.Invoke();
        Assert.Equal("17 1 [01]", Harness.Received(17, 1));
        Harness.Send("17 2 u8:1");
        Harness.ShowsText("Reward received: Gold.");
    }

    [Fact]
    public void StarPointMachineSendsThePlayerToTopUp()
    {
        // Three machines; two Right clicks reach the star machine, and Right hides on the last
        // one.
        GachaView view = OpenGacha("u8:3 u16:1 u16:100 u8:0 u16:2 u16:50 u8:0 u16:3 u16:30 u8:0");
        view.Btn_R.onClick.Invoke();
        view.Btn_R.onClick.Invoke();
        Assert.Equal("Star machine", view.Name.text);
        Assert.False(view.Btn_R.gameObject.activeSelf);

        // 星點 0 不夠 10：訊息 340，確定後開星點畫面，不送出抽獎
        view.BtnOne_Repeat.onClick.Invoke();
        Harness.ShowsText("Message 340.");
        // Button 2 of the message box confirms, opening the star-point screen with 0 shown.
        Harness.Run("click Message_02(Clone)/[ic_Button_2]");
        Assert.Equal("0", Harness.Opened<JalnoNorUI>().PrefabObject.GetComponent<JalnoNorView>().StarPoint.text);
        Harness.NotSent(16, 3);
    }

    // 商城的任務格子開任務畫面，伺服器送來任務 1 (影片) 與 2 (圖片測驗)；開始第 idx 格的任務
    static UI_ADMission StartMission(int idx, string name)
    {
        UI_ShopTicket shop;
        OpenShop(out shop)[1].MissionBtn.onClick.Invoke();
        Harness.Received(13, 1);
        UI_ADMission view = Harness.Opened<ADMissionUI>()._admission;
        Harness.Pool<QuastionList>(view.VScroll);
        // The reply lists missions 1 and 2, which fill two cells.
        Harness.Send("13 1 u8:2 u8:1 u8:2");
        QuastionList[] cells = null;
        Harness.Until(() => (cells = Cells<QuastionList>(view.VScroll)).Length == 2);
        Assert.Equal(name, cells[idx].GameName.text);

        // Cells built in the test lack these references, so the test wires them by hand before
        // clicking.
        cells[idx].AD = view;  // 預製物件裡的接線：格子接到任務畫面，說明頁接到作答區
        view.ADDesc.Selection = view.Selection;
        cells[idx].MissionItem.onClick.Invoke();
        Harness.Frames(3);
        view.ADDesc.Link.onClick.Invoke();
        return view;
    }

    [Fact]
    public void VideoMissionAsksForItsRewardWhenTheVideoEnds()
    {
        // 影片任務 (種類 2)：影片播完才送出完成 (13,3)
        StartMission(0, "Video");
        Harness.NotSent(13, 3);
        Assert.Equal("13 3 [01]", Harness.Received(13, 3));
    }

    [Fact]
    public void PictureQuizMissionSendsTheAnswersAndShowsTheReward()
    {
        // 圖片測驗：選正確答案 (Ans1) 後送出 (13,4)，獎勵 100×(1+1)
        UI_ADMission view = StartMission(1, "Picture quiz");
        DoMissionAsk ask = view.ADDesc.Selection.GetComponent<DoMissionAsk>();
        Harness.Pool<AnsSelection>(ask.VScroll);
        AnsSelection right = Array.Find(Cells<AnsSelection>(ask.VScroll), a => a.SelTxt.text == "A microphone");
        // The answer cell needs a link back to its question to report the choice.
        right.MainAsk = ask;
        right.SelBtn.onClick.Invoke();
        // Choosing the right answer sends 13/4 with bytes 02-01-01-01-00-01.
        Assert.Equal("13 4 [02-01-01-01-00-01]", Harness.Received(13, 4));
        Harness.ClearReceived();
        Harness.Send("13 4 u8:0 u8:2");
        // Reward 100×(1+1) gives the 200 shown.
        Harness.ShowsText("Reward received: 200 ");
        Harness.Received(13, 1);  // 領獎後重新要任務列表
    }

    [Fact]
    public void PromotionalAdOpensOnTheShowAndOffersTheCardGameOnClose()
    {
        Harness.Login();
        // 4/1 opens the promotional ad, which loads advert ID 1.
        Harness.Send("4 1 u8:0");
        ADUI ad = Harness.Opened<ADUI>();
        Assert.Equal(1, CommonObject<AdvertiseControl>.Object.Data.ID);

        // Closing the ad hides it and asks whether to play the card game; confirming opens the
        // playground.
        Harness.Run("click ic_GoBack");
        Harness.ShowsText("Play the card game?");
        Assert.False(ad.Visible);
        Harness.Run("click Message_02(Clone)/[ic_Button_2]");
        Harness.Opened<PlayGroundUI>();
    }

    [Fact]
    public void BallPuzzlePlacesOneBallPerBox()
    {
        // State is reset without logging in; the puzzle runs on bare GameObjects.
        Harness.Reset();
        var start = new GameObject("Start");
        var box = new BoxPlacedata { Obj = new GameObject("Box"), AnswerPos = new Vector3(1, 2, 0) };
        DragDrop[] balls = new DragDrop[2];
        for (int i = 0; i < 2; i++)
        {
            balls[i] = new GameObject("Ball" + i).AddComponent<DragDrop>();
            new GameObject("Text").AddComponent<Text>().transform.SetParent(balls[i].transform);
            balls[i].transform.SetParent(start.transform);
            balls[i].StartObj = start;
            balls[i].BoxObjData = new[] { box };
            // GetValue(i + 3) gives the two balls values 3 and 4.
            balls[i].GetValue(i + 3);
        }
        // The shared ball list must hold both balls so placing one can return the other.
        BallState.copy.BallObj = balls;
        MethodInfo place = typeof(DragDrop).GetMethod("ChangeValueAll", BindingFlags.Instance | BindingFlags.NonPublic);

        // ChangeValueAll is private, so it is called by reflection to place a ball in a box.
        place.Invoke(balls[0], new object[] { box });
        Assert.Equal(3, box.BallValue);
        Assert.True(balls[0].IsBoxValue(box));
        // A placed ball moves to the box's AnswerPos.
        Assert.Equal(new Vector3(1, 2, 0), balls[0].transform.localPosition);

        // 第二顆放進同一格：第一顆退回起點
        place.Invoke(balls[1], new object[] { box });
        // A second ball in the same box replaces the first: the box holds value 4, and ball 0 goes
        // back under the start object.
        Assert.Equal(4, box.BallValue);
        Assert.Same(start.transform, balls[0].transform.parent);
        Assert.Same(balls[1].gameObject, box.BallObj);

        // Returning the last ball leaves the box empty, with value 0.
        balls[1].ReductionPos();
        Assert.Equal(0, box.BallValue);
        Assert.False(box.HasBallObj);
    }
}
