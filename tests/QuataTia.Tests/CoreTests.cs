/*
 * Tests build their binary tables in memory and hand the bytes straight to TableDataReader.Load,
 * so no data files are read. The UI test resets the engine through Harness and advances it frame
 * by frame with Harness.Until.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// 核心：資料表讀取與推導值、事件通知、介面的顯示/隱藏/自動卸載
public class CoreTests
{
    /// <summary>
    /// A table is a ushort format and a short row count, then whatever rows the callback writes.
    /// The count is written as given, whatever the callback actually writes.
    /// </summary>
    static byte[] Table(ushort format, short count, Action<BinaryWriter> rows)
    {
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        w.Write(format);
        w.Write(count);
        rows(w);
        return ms.ToArray();
    }

    static void Str(BinaryWriter w, string s)
    {
        // The prefix is the character count as a four-byte int, followed by UTF-16 little-endian
        // bytes, so "bad" takes 4 + 6 bytes.
        w.Write(s.Length);
        w.Write(System.Text.Encoding.Unicode.GetBytes(s));
    }

    [Fact]
    public void TablesReadIntoTableDataAndDeriveTheirValues()
    {
        TableData.SetTable(TableDataReader.Load<R_Announcement>(Table(0, 2, w =>
        {
            // Each announcement row is six raw bytes. The asserts below expect the second row's
            // last four bytes, 12 30 and 23 59, to come back as a start of 12:30 and an end of
            // 23:59.
            w.Write(new byte[] { 1, 3, 0, 0, 11, 59 });
            w.Write(new byte[] { 2, 1, 12, 30, 23, 59 });
        })), r => r.Id);
        R_Announcement slot = TableData.GetData<R_Announcement>(2);
        Assert.Equal(new TimeSpan(12, 30, 0), slot.StartTime.TimeOfDay);
        Assert.Equal(new TimeSpan(23, 59, 0), slot.EndTime.TimeOfDay);
        R_Announcement missing;
        // Key 3 has no row, so the out overload reports false and the plain overload gives null.
        Assert.False(TableData.GetData<R_Announcement>(3, out missing));
        Assert.Null(TableData.GetData<R_Announcement>(3));
        Assert.Equal(2, TableData.GetList<R_Announcement>().Count);

        TableData.SetTable(TableDataReader.Load<R_Lock>(Table(0, 1, w => { w.Write((ushort)1); Str(w, "bad"); })), r => r.ID);
        // IsContains finds the table word inside a longer sentence, not only as the whole text.
        Assert.True(R_Lock.IsContains("a bad word"));
        Assert.False(R_Lock.IsContains("a good word"));

        TableData.SetTable(TableDataReader.Load<R_String>(Table(0, 1, w => { w.Write((ushort)7); Str(w, "歡迎 {0}"); })), r => r.ID);
        Assert.Equal("歡迎 {0}", R_String.Get(7));
    }

    class Listener : IGameListener
    {
        public List<int> Got = new List<int>();
        public ClientListener Hub;
        public void OnMessage(int observer)
        {
            Got.Add(observer);
            // The listener leaves from inside its own notification, so the hub must cope with
            // removal during Send, and the second PlayerGold send reaches nobody.
            Hub.RemoveListener(this, observer);
        }
    }

    [Fact]
    public void ObserverHubNotifiesOnlyItsListenersAndLetsThemLeaveWhileNotified()
    {
        var hub = new ClientListener();
        var a = new Listener { Hub = hub };
        var b = new Listener { Hub = hub };
        hub.AddListener(a, ClientObserver.PlayerGold);
        // b registers through the int overload and a through the enum one, so both paths are
        // checked for the same event.
        hub.AddListener(b, (int)ClientObserver.PlayerGold);
        hub.AddListener(b, ClientObserver.PlayerDiamond);

        hub.Send(ClientObserver.PlayerGold);
        hub.Send(ClientObserver.PlayerGold);

        Assert.Equal(new List<int> { (int)ClientObserver.PlayerGold }, a.Got);
        Assert.Equal(new List<int> { (int)ClientObserver.PlayerGold }, b.Got);
        hub.Send(ClientObserver.PlayerDiamond);
        // b removed itself only from PlayerGold, so its PlayerDiamond registration still delivers
        // and b ends with two entries.
        Assert.Equal(2, b.Got.Count);
    }

    [Fact]
    public void HiddenScreenUnloadsAfterAWhileUnlessShownAgain()
    {
        Harness.Reset();
        new GameObject("UIStation").AddComponent<UIStation>();
        ArtistInfoUI ui = UIStation.Class<ArtistInfoUI>();
        Assert.Same(ui, UIStation.Class<ArtistInfoUI>());
        int shows = 0;
        ui.Show(() => shows++);
        Harness.Until(() => ui.IsReady);

        ui.Hide();
        Assert.False(ui.Visible);
        ui.Show();
        Assert.True(ui.Visible);
        DateTime shown = DateTime.Now;
        // Hiding and showing again keeps the screen loaded. After more than 4 s of frames it still
        // exists, and only the first Show's callback has run, exactly once.
        Harness.Until(() => (DateTime.Now - shown).TotalSeconds > 4);
        Assert.True(UIStation.Exist<ArtistInfoUI>());
        Assert.Equal(1, shows);

        ui.Hide();
        // Once hidden and left alone, the screen must be unloaded within 10 s of frames, or Until
        // throws.
        Harness.Until(() => !UIStation.Exist<ArtistInfoUI>(), 10);
    }
}
