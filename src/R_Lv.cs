/// <summary>
/// 等級表
/// </summary>
public class R_Lv
{
    public ushort Lv;
    public uint Exp;
    public uint Gold;
    public byte Cold;
    public byte ADCold;
    public byte ADKind;

    /// <summary>
    /// Each getter reads one column of the row keyed by level through TableData.GetData.
    /// </summary>
    public static uint GetExp(ushort lv)
    {
        return TableData.GetData<R_Lv>(lv).Exp;
    }

    //! 輪盤冷卻時間（小時）
    public static byte GetCold(ushort lv)
    {
        return TableData.GetData<R_Lv>(lv).Cold;
    }

    //! 看廣告冷卻時間（小時）
    public static double GetADCold(ushort lv)
    {
        // The byte column is widened to double, so a value of 6 comes back as 6.0.
        return TableData.GetData<R_Lv>(lv).ADCold;
    }

    public static byte GetADKind(ushort lv)
    {
        return TableData.GetData<R_Lv>(lv).ADKind;
    }
}
