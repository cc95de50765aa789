/// <summary>
/// 問答的一個選項
/// </summary>
public class SelectionItem
{
    public int idx;     //第幾個選項(1起算)
    public int Cate;
    public string Sel;
}
