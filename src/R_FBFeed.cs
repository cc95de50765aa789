/// <summary>
/// 臉書分享內容表
/// </summary>
public class R_FBFeed
{
    public ushort ID;
    public string Caption;
    public string Content;
    public string PictureUrl;
}
