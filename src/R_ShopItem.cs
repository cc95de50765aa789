/// <summary>
/// 商城商品表
/// </summary>
public class R_ShopItem
{
    public byte ID;
    /// <summary>
    /// ItemID and NTD are kept as strings, while ID is a byte number.
    /// </summary>
    public string ItemID;
    public string ItemName;
    public string NTD;
    public uint Num;
    public byte TipType;
    public string ItemPicName;
    public byte DBMark;
    public byte ShowIndex;
}
