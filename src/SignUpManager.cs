/*
 * A lazily created singleton that loads the R_GameInfomation table when first accessed and builds
 * two lists from it. SignUpList holds a copy of every entry. VoteList holds only the entries whose
 * ticket window contains the player's current server time. ListReflash clears and refills both
 * lists in place, so list references taken earlier from the properties also see the update. The
 * DaytimeAnalysis helpers split an integer date in yyyyMMdd form into year, month and day numbers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public class SignUpManager
{
    /// <summary>
    /// Because the constructor is private and runs Init, the first read of Instance needs both
    /// TableData and PlayerControl.CurrentControl to be ready.
    /// </summary>
    private SignUpManager() { Init(); }

    #region
    private static SignUpManager _instance;

    public static SignUpManager Instance
    {
        get { return _instance ?? (_instance = new SignUpManager()); }
    }

    private List<R_GameInfomation> R_GameInfomationList = new List<R_GameInfomation>();
    private DateTime GTime;
    private byte SignUpIndex;

    private List<R_GameInfomation> SignUpInfoList = new List<R_GameInfomation>();
    private List<R_GameInfomation> VoteInfoList = new List<R_GameInfomation>();

    public int SignUpNum
    {
        get { return SignUpInfoList.Count; }
    }

    public int VoteNum
    {
        get { return VoteInfoList.Count; }
    }

    public List<R_GameInfomation> SignUpList
    {
        get { return SignUpInfoList; }
    }

    public List<R_GameInfomation> VoteList
    {
        get { return VoteInfoList; }
    }

    public List<R_GameInfomation> GameInfomationList
    {
        get { return R_GameInfomationList; }
    }

    public byte SignIndex
    {
        get { return SignUpIndex; }
        set { SignUpIndex = value; }
    }
    #endregion

    private void Init()
    {
        R_GameInfomationList = TableData.GetList<R_GameInfomation>();
        ListReflash();
    }

    public void ListReflash()
    {
        // The server time is read once, so every entry is checked against the same moment.
        GTime = PlayerControl.CurrentControl.ServerTime;

        SignUpInfoList.Clear();
        for (int i = 0; i < R_GameInfomationList.Count; i++)
        {
            SignUpInfoList.Add(R_GameInfomationList[i]);
        }

        DateTime dt = new DateTime();
        VoteInfoList.Clear();
        for (int i = 0; i < R_GameInfomationList.Count; i++)
        {
            // The start date parses as midnight of that day, and TicketTimeSHH is then added as
            // hours. An entry whose start or end does not parse is skipped.
            if (!DateTime.TryParseExact(R_GameInfomationList[i].TicketTimeS.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                continue;
            dt = dt.AddHours(R_GameInfomationList[i].TicketTimeSHH);
            if (dt > GTime)
                continue;

            if (!DateTime.TryParseExact(R_GameInfomationList[i].TicketTimeE.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                continue;
            dt = dt.AddHours(R_GameInfomationList[i].TicketTimeEHH);
            // Both bounds are inclusive: an entry whose window starts or ends exactly at GTime is
            // still added.
            if (dt < GTime)
                continue;

            VoteInfoList.Add(R_GameInfomationList[i]);
        }
    }

    private ushort DaytimeAnalysisYY(Int32 DateTimeNum)
    {
        // Integer division drops the last four digits, so 12345678 gives 1234. Inputs below 10000
        // give 0.
        if (DateTimeNum < 10000)
            return 0;
        else
            return (ushort)((DateTimeNum) / 10000);
    }

    private ushort DaytimeAnalysisMM(Int32 DateTimeNum)
    {
        if (DateTimeNum < 100)
            return 0;

        var tempString = DateTimeNum.ToString();
        // The month is read from the third and fourth digits counted from the end. For 12345678
        // that gives "56", which is above 12, so the result is 0.
        tempString = tempString.Substring(tempString.Length - 4);
        tempString = tempString.Substring(0, 2);
        if (Convert.ToUInt16(tempString) > 12)
            return 0;
        else
            return Convert.ToUInt16(tempString);
    }

    private ushort DaytimeAnalysisDD(Int32 DateTimeNum)
    {
        var tempString = DateTimeNum.ToString();
        // The day is the last two digits. Anything above 31 gives 0.
        tempString = tempString.Substring(tempString.Length - 2);
        if (Convert.ToUInt16(tempString) > 31)
            return 0;
        else
            return Convert.ToUInt16(tempString);
    }
}
