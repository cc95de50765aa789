/// <summary>
/// 推播訊息表
/// </summary>
public class R_Push
{
    public ushort ID;
    public byte TimeID;
    public byte aheadMinute;
    public string Message;
}
