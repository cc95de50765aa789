/// <summary>
/// 歌曲欄位開放條件表
/// </summary>
public class R_Condition
{
    public byte No;
    public string Title;
    public string Contend;
    public string Icon;
    public byte LVNeed;
    public uint CharmNeed;
}
