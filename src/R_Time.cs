/// <summary>
/// 推播時間表
/// </summary>
public class R_Time
{
    public ushort ID;
    /// <summary>
    /// Start and end are each split into year, month, day, hour and minute fields, and no combined
    /// value is computed here.
    /// </summary>
    public ushort sYear;
    public byte sMonth;
    public byte sDay;
    public byte sHour;
    public byte sMinute;
    public ushort eYear;
    public byte eMonth;
    public byte eDay;
    public byte eHour;
    public byte eMinute;
    public byte Week;
}
