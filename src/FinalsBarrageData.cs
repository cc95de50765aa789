/// <summary>
/// One barrage entry: sender ids, name, area, message text and kind.
/// </summary>
public class FinalsBarrageData
{
    public string FBID;
    public uint CardID;
    public string Name;
    public string Area;
    public string Message;
    public byte Kind;
}
