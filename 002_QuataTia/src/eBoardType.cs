// 排行榜種類
public enum eBoardType : byte
{
    Hot,
    Popular = 7,
}
