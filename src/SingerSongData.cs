/// <summary>
/// 決賽當前歌曲資訊
/// </summary>
public class SingerSongData
{
    /// <summary>
    /// CardID is numeric, while FBID is kept as a string.
    /// </summary>
    public uint CardID;
    public string FBID;
    public string NickName;
    public string SongName;
}
