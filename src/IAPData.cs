/// <summary>
/// 商城商品與是否開放購買
/// </summary>
public class IAPData
{
    public R_ShopItem m_ItemData;
    public bool m_IsOpen;
}
