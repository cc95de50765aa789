// 彈幕種類
public static class DefineKind
{
    /// <summary>
    /// Kinds are numbered from 1; no constant for 0 exists.
    /// </summary>
    public const byte BARRAGE_KIND1 = 1;
    public const byte BARRAGE_KIND2 = 2;
    public const byte BARRAGE_KIND3 = 3;
}
