// 直播間封鎖操作
public static class ShieldType
{
    /// <summary>
    /// Cancel is 0, the default value of an unassigned byte.
    /// </summary>
    public const byte Cancel = 0;
}
