/// <summary>
/// 看板影片表
/// </summary>
public class R_VideoAD
{
    public byte Id;
    /// <summary>
    /// Platform and LinkKind are plain byte codes, not enum-typed.
    /// </summary>
    public byte Platform;
    public string youtube;
    public byte LinkKind;
    public string weburl;
}
