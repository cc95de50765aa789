// 排行榜種類
public enum eBoardType : byte
{
    Hot = 2,        // 人氣榜 (7) 借用第 2 列的標題與顯示方式
    Popular = 7,
}
