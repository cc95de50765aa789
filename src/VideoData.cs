/// <summary>
/// 個人舞台影片
/// </summary>
public class VideoData
{
    public int Index;
    public int IsSubmit;
    public string URL;
    public string Name;
    /// <summary>
    /// Date and time are split into Year through Min fields; no combined value is computed.
    /// </summary>
    public ushort Year;
    public byte Month;
    public byte Day;
    public byte Hour;
    public byte Min;
    public bool IsMaster;
    public string DownLoadUrl;
}
