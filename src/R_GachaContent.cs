/// <summary>
/// 扭蛋機內容表
/// </summary>
public class R_GachaContent
{
    /// <summary>
    /// The class holds row fields only and has no lookup helper of its own.
    /// </summary>
    public ushort No;
    public byte FlagshipIdx;
    public byte Kind;
    public ushort ItemNo;
    public string PicName;
    public string ItemName;
    public ushort Amount;
    public ushort TotalNumber;
}
