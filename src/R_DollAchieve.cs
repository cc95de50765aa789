/// <summary>
/// 公仔收集成就表
/// </summary>
public class R_DollAchieve
{
    public ushort ID;
    public ushort AccumulateNum;
    public PrizeKind Prize;
    public ushort ItemID;
    public ushort PrizeNum;
    public ushort SignID;

    /// <summary>
    /// The values start at 1, so a default zero Prize matches none of the named kinds.
    /// </summary>
    public enum PrizeKind : byte
    {
        金幣 = 1,
        鑽石 = 2,
        道具 = 3
    }
}
