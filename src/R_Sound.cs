/// <summary>
/// 音效表
/// </summary>
public class R_Sound
{
    public byte ID;
    public string FileName;
}
