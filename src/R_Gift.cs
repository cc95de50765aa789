/// <summary>
/// 禮物表
/// </summary>
public class R_Gift
{
    public byte Index;
    public byte CanSend;
    public string GiftName;
    public byte Kind;
    public ushort Amount;
    public ushort Charm;
    public string IconName;
    public byte SendLight;
    public byte GetLight;
    public ushort ItemNo;

    /// <summary>
    /// Looks up the row stored under this key in TableData, which gives null when no row has that
    /// key.
    /// </summary>
    public static R_Gift GetData(byte index)
    {
        return TableData.GetData<R_Gift>(index);
    }
}
