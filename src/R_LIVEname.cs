/// <summary>
/// 決賽評分稱號表
/// </summary>
public class R_LIVEname
{
    public byte ID;
    /// <summary>
    /// Point is a uint, so it can never be negative.
    /// </summary>
    public uint Point;
    public string StringA;
    public string StringB;
    public string StringC;
}
