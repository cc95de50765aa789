/*
 * Tests the main map after login: buildings and menu buttons, the billboard's video request and
 * rotation, padding of the doll lists, flying gift effects and the gift queue, bulletins, FAQ
 * pages, chat-room invitations and their preference switch, the contact form, and the mailbox.
 * Each test logs in through Harness, sends server messages, then checks sent messages, text in the
 * UI tree and singleton state. Flying counts gift effects in the tree; several tests use a fresh
 * flying gift to prove the map is back in front after a screen closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// 主地圖與其建築、看板、娃娃、收禮特效、公告、FAQ、系統設定、客服、信件、聊天室邀請
public class Jobs18_27MapTests
{
    // 18
    [Fact]
    public void MapBuildingsAndMenuButtonsOpenTheirScreens()
    {
        // Login returns the map screen, which Building uses to click buildings.
        BigMapUI map = Harness.Login();
        // 返回鍵關閉地圖上的畫面，只剩地圖時詢問是否離開；詢問關閉後地圖回到前景 (收到的禮物會飛)
        Harness.Run("click BigMapUI/[System]/System");
        Harness.Opened<SystemPreferenceUI>();
        // The first back closes preferences; the second, with only the map left, asks to quit; the
        // third dismisses that prompt.
        Harness.Run("back");
        Harness.Until(() => !UIStation.Class<SystemPreferenceUI>().Visible);
        Harness.Run("back");
        Harness.ShowsText("\"Quit the game?\"");
        Harness.Run("back");
        // Bob sends gift 2 with count 1, so exactly one effect should fly once the map is in front
        // again.
        Harness.Send("12 14 s:Bob u8:2 u8:1");
        Harness.Until(() => Flying("2") == 1);

        // 未綁定手機不能進擂台：提示 (訊息 402) 而不送出 (4,21)
        Harness.Building(map, "Arena");
        // Without a bound phone the Arena only shows a hint, so 4 21 must not appear in the log.
        Harness.NotSent(4, 21);

        Harness.Building(map, "contest");
        Assert.NotNull(Harness.Received(4, 1));

        Harness.Building(map, "Scout");
        Harness.Opened<VideoListUI>();

        Harness.Run("click BigMapUI/[System]/System");
        Harness.Opened<SystemPreferenceUI>();
    }

    // 19
    [Fact]
    public void BillboardAsksForTheSlotsVideosAndRotatesTheAnswer()
    {
        BigMapUI map = Harness.Login();
        // 伺服器時間為中午：下午的時段 (R_Announcement 2, 種類 1) 向伺服器要該種類的看板影片 (上午是 YouTube 種類，不問)
        System.DateTime noon = System.DateTime.Today.AddHours(12);
        // Message 1 5 sets server date and time as year, month, day, hour 12 and minute 0.
        Harness.Send(string.Format("1 5 u16:{0} u8:{1} u8:{2} u8:12 u8:0", noon.Year, noon.Month, noon.Day));
        // The request carries kind 1, the afternoon slot's kind.
        Assert.Equal("11 5 [01]", Harness.Received(11, 5));

        // The reply gives kind 1, count 2, then two pairs of card id and URL.
        Harness.Send("11 5 u8:1 u8:2 u32:1002 s:https://youtu.be/aaaaaaaaaaa u32:1003 s:https://youtu.be/bbbbbbbbbbb");
        Harness.Until(() => MapManager.Instance.HasVideoData && MapManager.Instance.GetVideoData().kind == 1);
        uint first = MapManager.Instance.GetVideoData().CardID;
        uint second = MapManager.Instance.NextVideo().CardID;
        // 1002 + 1003 = 2005 checks that both ids arrived, in either order.
        Assert.Equal(2005u, first + second);
        // With two entries, Next wraps back to the first and Pre returns to the second.
        Assert.Equal(first, MapManager.Instance.NextVideo().CardID);
        Assert.Equal(second, MapManager.Instance.PreVideo().CardID);

        // 公告輪播 5 秒或廣告影片播完後換成參賽者影片；點看板開啟該參賽者的舞台 (9,1)
        MediaPlayerCtrl player = map.bigmap.Youtube.GetComponent<MediaPlayerCtrl>();
        // The ?? "" guard covers the time before the player has any file name.
        Harness.Until(() => (player.m_strFileName ?? "").EndsWith("aaaaaaaaaaa") || (player.m_strFileName ?? "").EndsWith("bbbbbbbbbbb"));
        Harness.Building(map, "Board");
        // The card id is little-endian: 1002 is EA-03-00-00 and 1003 is EB-03-00-00.
        Assert.Contains(Harness.Received(9, 1), new[] { "9 1 [EA-03-00-00]", "9 1 [EB-03-00-00]" });
    }

    // 20
    [Fact]
    public void MapDollListsArePaddedToThreeFromTheOthers()
    {
        Harness.Login();
        // 已報名 Ann、可報名 Fay、已出局無、其他 Bo Cy Di Ed Gus
        Harness.Send("1 13 u8:1 u32:1002 s:Ann u16:1 u8:1 u8:1 u32:1007 s:Fay u16:2 u8:0 u8:0 "
                   + "u8:5 u32:1003 s:Bo u16:2 u8:0 u32:1004 s:Cy u16:3 u8:0 u32:1005 s:Di u16:1 u8:0 u32:1006 s:Ed u16:2 u8:0 u32:1008 s:Gus u16:3 u8:0");
        Harness.Until(() => MapManager.Instance.DollData.Count == 7);
        List<ImageDollData> dolls = MapManager.Instance.DollData;
        // Each short list is filled to three from the others in order: Ann+Bo+Cy, Fay+Di+Ed, then
        // only Gus is left for the empty eliminated list, seven in all.
        Assert.Equal(new[] { "Ann", "Bo", "Cy", "Fay", "Di", "Ed", "Gus" }, dolls.ConvertAll(d => d.NickName).ToArray());
        // Applied keeps its value 1 for Ann, who came from the applied group.
        Assert.Equal(1, dolls[0].Applied);
    }

    // 21
    [Fact]
    public void GiftsSentToMeFlyOverTheMap()
    {
        BigMapUI map = Harness.Login();
        // 同一封包兩個蛋糕各飛一個，另一人的花也同時飛
        Harness.Send("12 14 s:Bob u8:2 u8:2");
        // Two cakes in one packet give two effects, and Cy's flower flies at the same time.
        Harness.Send("14 13 s:Cy u8:1 u8:1");
        Harness.Until(() => Flying("2") == 2 && Flying("1") == 1);
    }

    static int Flying(string giftId)
    {
        // Counts lines of the UI tree whose trimmed text is exactly the gift id followed by "/0".
        return System.Array.FindAll(Harness.Tree().Split('\n'), l => l.Trim() == giftId + "/0").Length;
    }

    [Fact]
    public void GiftQueueShowsOneGiftKindAtATime()
    {
        GiftManager gifts = GiftManager.Instance;
        List<byte> shown;
        // GiftManager is a singleton, so anything queued by earlier tests is drained first; once
        // empty, the out list is null.
        while (gifts.TryShowGetGiftLight(out shown)) { }
        Assert.False(gifts.TryShowGetGiftLight(out shown));
        Assert.Null(shown);
        foreach (byte id in new byte[] { 3, 5, 3, 7 })
            gifts.SetGiftList(id);
        Assert.True(gifts.TryShowGetGiftLight(out shown));
        // The first show groups every queued 3, so ids 3, 5, 3, 7 give {3, 3}, then {5}, then {7}.
        Assert.Equal(new byte[] { 3, 3 }, shown.ToArray());
        Assert.Equal(new byte[] { 5 }, gifts.ShowGetGift().ToArray());
        Assert.Equal(new byte[] { 7 }, gifts.ShowGetGift().ToArray());
        // HasShow becomes false once all three kinds have been shown.
        Assert.False(gifts.HasShow);
    }

    // 22
    [Fact]
    public void PostOpensTheBulletinsAndMarksThemSeen()
    {
        Harness.Login();
        // True means unseen bulletins exist; opening the post marks them seen.
        Assert.True(CommonObject<NoticeSave>.Object.CheckBulliten());
        Harness.Run("click BigMapUI/[post]/post");
        Harness.Opened<BulletinUI>();
        Assert.Null(GameObject.Find("UI_Bulletin"));    // 畫面元件不另建物件 (否則 Awake 時欄位都是空的)
        Assert.False(CommonObject<NoticeSave>.Object.CheckBulliten());
        Harness.Run("click BulletinUI/[BackBtn]/BackBtn");
        Assert.False(UIStation.Class<BulletinUI>().Visible);
    }

    // 23
    [Fact]
    public void HelpAndAgreementOpenTheirFaqPages()
    {
        Harness.Login();
        Harness.Run("click BigMapUI/[QA]/QA");
        Harness.Opened<DescriptionUI>();
        Assert.Contains("\"App\"", Harness.Tree());
        // The QA button opens the FAQ without the terms section; Contract opens the page that
        // shows it.
        Assert.DoesNotContain("\"Terms of service\"", Harness.Tree());
        Harness.Run("click DescriptionUI/[ic_Close]/ic_Close");
        Harness.Run("click BigMapUI/[Contract]/Contract");
        Harness.Until(() => Harness.Shown<DescriptionUI>() && Harness.Tree().Contains("\"Terms of service\""));
    }

    // 24, 27
    [Fact]
    public void ChatRoomInvitationsShowUnlessTurnedOffInPreferences()
    {
        Harness.Login();
        // 返回鍵關閉系統設定，邀請照常顯示
        Harness.Run("click BigMapUI/[System]/System");
        Harness.Opened<SystemPreferenceUI>();
        Harness.Run("back");
        Harness.Until(() => !UIStation.Class<SystemPreferenceUI>().Visible);
        // The invitation carries room 3, inviter 1002, name and title.
        Harness.Send("12 15 u8:3 u32:1002 s:Bob s:Come_and_sing");
        Harness.ShowsText("ic_NickName \"Bob\"");
        Assert.Contains("ic_Title \"Come_and_sing\"", Harness.Tree());
        Harness.Run("click ic_Join");
        // Joining sends room 03 followed by 1002 as EA-03-00-00.
        Assert.Equal("12 3 [03-EA-03-00-00]", Harness.Received(12, 3));

        Harness.Run("click BigMapUI/[System]/System");
        Harness.Opened<SystemPreferenceUI>();
        Harness.Run("toggle ic_ChatRoomMsgOff");
        // Switching invitations off immediately sends 12 15 with a 01 payload.
        Assert.Equal("12 15 [01]", Harness.Received(12, 15));
        Assert.Contains("ic_ChatRoomMsgOn [Toggle off]", Harness.Tree());
        Harness.Run("toggle ic_Video720");
        // Preferences are saved as JSON in the SystemPreference pref.
        Assert.Contains("\"ChatRoomMsgIsOn\":false", PlayerPrefs.GetString("SystemPreference"));
        Assert.Contains("\"VideoQuality\":720", PlayerPrefs.GetString("SystemPreference"));
        Harness.Run("click SystemPreferenceUI/[ic_Close]/ic_Close");

        Harness.Send("12 15 u8:4 u32:1003 s:Cy s:Duet");
        // Twenty frames give an invitation time to show; with the switch off, Cy's never appears.
        Harness.Frames(20);
        Assert.DoesNotContain("\"Cy\"", Harness.Tree());

        // Preferences persist between tests, so the defaults (invitations on, 360) are written
        // back.
        SystemPreference.Self.ChatRoomMsgIsOn = true;
        SystemPreference.Self.VideoQuality = 360;
        SystemPreference.Self.SavePrefs();
    }

    // 25
    [Fact]
    public void ContactListsTheQuestionsOfItsTarget()
    {
        Harness.Login();
        // The target picks the question list; this one's first option is "Business contact".
        CommonObject<Contact>.Object.OpenUI(ContactTargets.廠商合作);
        Harness.Opened<ContactUI>();
        Dropdown question = UIStation.Class<ContactUI>().widget.ic_Question;
        Assert.Equal("Business contact", question.options[0].text);
        Harness.Run("type ic_Name Tom");
        // 表單以郵件寄給客服
        Assert.Contains("OpenURL: mailto:" + GlobalConst.SERVICE_MAIL + "?subject=Business%20contact&body=Tom%0A", Harness.Printed("click ic_Submit"));
        // Submitting opens a mailto URL where the subject's space is %20 and the name ends with
        // %0A, then closes the form.
        Assert.False(UIStation.Class<ContactUI>().Visible);
    }

    // 26, 25
    [Fact]
    public void NewMailLightsTheMailButtonUntilTheMailboxIsOpened()
    {
        BigMapUI map = Harness.Login();
        Harness.Run("click BigMapUI/[Mail]/Mail");
        Assert.False(map.bigmap.MailLight.activeSelf);
        // Two mails arrive, each with title, text and a date and time.
        Harness.Send("8 1 u8:3 u8:2 s:Hello s:Welcome u16:2024 u8:5 u8:6 u8:7 u8:8 s:Prize s:Well_done u16:2024 u8:5 u8:7 u8:9 u8:0");
        Harness.Until(() => map.bigmap.MailLight.activeSelf);
        Assert.Equal(2, CommonObject<MailBox>.Object.GetNewNum());

        Harness.Run("click BigMapUI/[Mail]/Mail");
        // Opening the mailbox sets the new count to zero and turns the light off.
        Assert.Equal(0, CommonObject<MailBox>.Object.GetNewNum());
        Assert.False(map.bigmap.MailLight.activeSelf);

        // 信箱：選信閱讀，領取有編號的信的附件 (8,3)
        List<MailItem> mails = PlayerControl.CurrentControl.PlayerData.MailList;
        Harness.Run("pick ic_Mail 1");
        Assert.Contains("ic_Content \"Well_done\"", Harness.Tree());
        // This mail carries id 77, so it has an attachment that can be claimed.
        Harness.Send("8 1 u8:2 u8:1 u32:77 u16:4 u16:2024 u8:5 u8:7 u8:9 u8:10");
        Harness.Until(() => mails.Count == 3);
        Harness.Run("pick ic_Mail 2");
        Harness.Run("click ic_GetBonus");
        // 77 is 0x4D, sent as four little-endian bytes.
        Assert.Equal("8 3 [4D-00-00-00]", Harness.Received(8, 3));

        // 領取附件失敗 (已達金幣上限)：信件留著；成功則移除
        Harness.Send("8 3 u8:3");
        // Result 3 fails, so after ten frames all three mails remain; result 0 removes mail 77.
        Harness.Frames(10);
        Assert.Equal(3, mails.Count);
        Harness.Send("8 3 u8:0");
        Harness.Until(() => mails.Count == 2 && mails.TrueForAll(mail => mail.ID != 77));

        // 從信箱開啟客服頁，返回一起關閉，地圖回到前景 (收到的禮物會飛)
        Harness.Run("click ic_Contact");
        Harness.Opened<ContactUI>();
        Harness.Run("click ic_Return");
        // Returning from the contact page closes both it and the mailbox.
        Assert.DoesNotContain("ContactUI", Harness.Tree());
        Assert.DoesNotContain("MailBoxUI", Harness.Tree());
        Harness.Send("12 14 s:Bob u8:2 u8:1");
        Harness.Until(() => Flying("2") == 1);
    }
}
