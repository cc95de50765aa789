// 消費回應結果
public enum RETURN_RESULT : byte
{
    SUCCESS,
    MONEY_ENOUGH,       // 金額不足
}
