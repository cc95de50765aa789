/// <summary>
/// 排行榜表
/// </summary>
public class R_LeaderBoard
{
    /// <summary>
    /// As a byte, No can take only 256 distinct values, 0 to 255.
    /// </summary>
    public byte No;
    public string Title;
    public byte Kind;
    public byte ValueKind;
    public string ValueTitle;
    public string BoardIcon;
}
