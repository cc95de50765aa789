// 跑馬燈種類
public enum MarqueeKind : byte
{
    /// <summary>
    /// As the first member it has value 0, the enum's default value.
    /// </summary>
    system,
}
