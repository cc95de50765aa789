/// <summary>
/// 賽事資訊表：報名與入場卷的時間
/// </summary>
public class R_GameInfomation
{
    public byte Index;
    public string ActName;
    /// <summary>
    /// Each time is split into year, month, day and hour fields, in S and E groups.
    /// </summary>
    public ushort signUPTimeSYY;
    public byte signUPTimeSMM;
    public byte signUPTimeSDD;
    public byte signUPTimeSHH;
    public ushort signUPTimeEYY;
    public byte signUPTimeEMM;
    public byte signUPTimeEDD;
    public byte signUPTimeEHH;
    public ushort TicketTimeSYY;
    public byte TicketTimeSMM;
    public byte TicketTimeSDD;
    public byte TicketTimeSHH;
    public ushort TicketTimeEYY;
    public byte TicketTimeEMM;
    public byte TicketTimeEDD;
    public byte TicketTimeEHH;
    public ushort TicketMark;
    public byte TicketNum;
    public ushort TicketMarkC;
    public ushort TicketMarkC2;
    public ushort TicketMarkC3;
    public ushort TicketMarkC4;
    public string TicketTime;
    public string Rule;
    public string PointNote;
    public string WorksNote;
    public string LinkNote;
    public string MovieLink;
    public string PropagandaPic;

    /// <summary>
    /// 日期以 yyyyMMdd 的數字表示，小時另外由 *HH 欄位取得
    /// </summary>
    public uint signUPTimeS
    {
        // Y*10000 + M*100 + D keeps year, month and day in separate decimal digits. So month 12
        // day 31 adds 1231, and each later year adds at least 10000 more, which makes the numbers
        // sort like the dates; this holds only while month and day stay below 100. The int sum
        // peaks at 655,375,755 for a ushort year, so the uint cast never wraps.
        get { return (uint)(signUPTimeSYY * 10000 + signUPTimeSMM * 100 + signUPTimeSDD); }
    }

    /// <summary>
    /// Same encoding from the signUPTimeE fields; the hour stays outside the number.
    /// </summary>
    public uint signUPTimeE
    {
        get { return (uint)(signUPTimeEYY * 10000 + signUPTimeEMM * 100 + signUPTimeEDD); }
    }

    public uint TicketTimeS
    {
        get { return (uint)(TicketTimeSYY * 10000 + TicketTimeSMM * 100 + TicketTimeSDD); }
    }

    public uint TicketTimeE
    {
        get { return (uint)(TicketTimeEYY * 10000 + TicketTimeEMM * 100 + TicketTimeEDD); }
    }
}
