/// <summary>
/// 輪盤獎項表
/// </summary>
public class R_RouletteData
{
    public byte Index;
    public byte Kind;
    /// <summary>
    /// Nums is a ushort, so its value caps at 65,535.
    /// </summary>
    public ushort Nums;
    public string PicName;
    public string Name;
    public ushort HitCMark;
    public ushort NumCMark;
}
