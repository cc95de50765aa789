// 玩家搜尋頁面
public enum SEARCH_PAGE
{
    /// <summary>
    /// Search has value 0, the default for an unset field of this enum.
    /// </summary>
    Search,
    Friend,
}
