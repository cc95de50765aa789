/// <summary>
/// 跑馬燈表
/// </summary>
public class R_Marquee
{
    public ushort ID;
    public string Content;
}
