// 報名狀態
public static class SIGNUP_FLAG
{
    /// <summary>
    /// Both constants are 0, so either matches a byte left at default.
    /// </summary>
    public const byte APPLY = 0;
    public const byte APPLY_STATE_UNAPPLIED = 0;
}
