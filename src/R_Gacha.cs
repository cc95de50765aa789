/*
 * One gacha machine row; its limited-time window is stored as separate year-to-minute fields that
 * StartTime and EndTime combine on each read.
 */
using System;

/// <summary>
/// 扭蛋機表
/// </summary>
public class R_Gacha
{
    public ushort No;
    public string Name;
    public byte Kind;
    public string PicName;
    public byte ShowIcon;
    public ushort Amount;
    public ushort StarItemID;
    public ushort EndItemID;
    public byte LimitTimeIsOpen;
    public ushort AddYear;
    public byte AddMonth;
    public byte AddDay;
    public byte AddHour;
    public byte AddMinute;
    public ushort EndYear;
    public byte EndMonth;
    public byte EndDay;
    public byte EndHour;
    public byte EndMinute;
    public byte PriceKind;
    public ushort Price;

    public DateTime StartTime
    {
        // Seconds are always zero; a zero year, month or day, as in a row left unset, makes the
        // DateTime constructor throw ArgumentOutOfRangeException, and EndTime behaves the same.
        get { return new DateTime(AddYear, AddMonth, AddDay, AddHour, AddMinute, 0); }
    }

    public DateTime EndTime
    {
        get { return new DateTime(EndYear, EndMonth, EndDay, EndHour, EndMinute, 0); }
    }
}
