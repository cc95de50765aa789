// 物品轉送結果
public enum ItemReceiveResultType : byte
{
    /// <summary>
    /// SUCCESS is 0, and later members count up to FUN_NO_OPEN at 3.
    /// </summary>
    SUCCESS,
    TARGET_ERROR,
    NO_DELETE_PARCEL,
    FUN_NO_OPEN,
}
