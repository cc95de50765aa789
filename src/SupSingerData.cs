/// <summary>
/// 決賽應援歌手
/// </summary>
public class SupSingerData
{
    public uint CardID;
    public string FBID;
    public string NickName;
    public uint Score;
    /// <summary>
    /// Rank is a signed int, unlike the unsigned CardID and Score.
    /// </summary>
    public int Rank;
}
