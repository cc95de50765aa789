/// <summary>
/// 公告表
/// </summary>
public class R_Bulletin
{
    public ushort ID;
    public byte Platform;
    public string PicName;
    public string Desc;
    public byte LinkKind;
    public string URL;
}
