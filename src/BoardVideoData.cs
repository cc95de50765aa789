/// <summary>
/// 大地圖看板影片/公告
/// </summary>
public class BoardVideoData
{
    /// <summary>
    /// Byte id, so values are limited to the range 0 through 255.
    /// </summary>
    public byte Id;
    public int kind;
    public uint CardID;
    public string YoutubeLink;
    public string PlayLink;
    public string PicName;
    public string weburl;
    public int LinkKind;
}
