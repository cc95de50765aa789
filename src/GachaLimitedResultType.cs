// 扭蛋限制結果
public enum GachaLimitedResultType : byte
{
    /// <summary>
    /// The implicit byte values run from 0 for NONE_AMOUNT up to 5 for NO_PARCEL.
    /// </summary>
    NONE_AMOUNT,
    TYPE_NONE,
    NO_GOLD,
    NO_DIAMOND,
    NO_POINT,
    NO_PARCEL,
}
