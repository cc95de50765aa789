// 公告種類
public enum Announce_Kind : byte
{
    /// <summary>
    /// Explicit value 3; this enum declares no other kinds.
    /// </summary>
    YoutuBe = 3,
}
