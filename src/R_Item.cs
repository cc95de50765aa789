/// <summary>
/// 道具表
/// </summary>
public class R_Item
{
    public ushort ID;
    public string Name;
    public ItemKind Kind;
    public string SpriteName;
    public string Description;
    public bool CanSend;
    public bool CanSell;
    public ushort SellGetGold;

    /// <summary>
    /// Kind is stored as a byte; other byte values still fit but have no name.
    /// </summary>
    public enum ItemKind : byte
    {
        免費送禮券 = 1
    }
}
