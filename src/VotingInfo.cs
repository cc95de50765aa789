/*
 * Holds one voting record: VotingInfo stores card, name and ticket count with a timestamp, and
 * BasicVotingInfo derives views of that time.
 */
using System;

/*─────┤資料> 投票資訊 <├─────*/
public class BasicVotingInfo
{
    protected DateTime _Date;
    /// <summary>
    /// Seconds are dropped: a time of 14:37:52 gives FullTime 14:37:00, and DayTime gives midnight
    /// of that day. SendTime prints only the date, with the culture's date separator in place of
    /// '/'.
    /// </summary>
    public string SendTime => new DateTime(_Date.Year, _Date.Month, _Date.Day, _Date.Hour, _Date.Minute, 0).ToString("yyyy/MM/dd");
    public DateTime FullTime => new DateTime(_Date.Year, _Date.Month, _Date.Day, _Date.Hour, _Date.Minute, 0);
    public DateTime DayTime => new DateTime(_Date.Year, _Date.Month, _Date.Day, 0, 0, 0);
}
/*-----------------------------*/
public class VotingInfo : BasicVotingInfo
{
    public uint CardID;
    public string FacebookUserID;
    public string Name;
    public uint TicketNum;

    public VotingInfo(uint CardID, string FacebookUserID, string name, uint Ticket, DateTime time)
    {
        this.CardID = CardID;
        this.FacebookUserID = FacebookUserID;
        Name = name;
        TicketNum = Ticket;
        _Date = time;
    }
}
/*-----------------------------*/
