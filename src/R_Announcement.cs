/*
 * One billboard schedule row, storing a daily start and end as hour and minute bytes and returning
 * them as DateTimes so only time of day matters.
 */
using System;

/// <summary>
/// 看板時段表：每天依開始與結束的時、分切換看板內容
/// </summary>
public class R_Announcement
{
    public byte Id;
    public byte Kind;
    public byte Open_hour;
    public byte Open_min;
    public byte End_hour;
    public byte End_min;

    /// <summary>
    /// 只有時、分有意義，日期固定為 0001/01/01
    /// </summary>
    public DateTime StartTime
    {
        // An hour above 23 or a minute above 59 makes the DateTime constructor throw
        // ArgumentOutOfRangeException.
        get { return new DateTime(1, 1, 1, Open_hour, Open_min, 0); }
    }

    public DateTime EndTime
    {
        get { return new DateTime(1, 1, 1, End_hour, End_min, 0); }
    }
}
