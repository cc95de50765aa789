/// <summary>
/// CardID is expected to lie between 1000 and 6000000. Items holds the search results.
/// </summary>
public class Packet_Character_GetSearch
{
    /// <summary>
    /// 搜尋範圍
    /// </summary>
    public CharacterSearchType SearchType;

    /// <summary>
    /// 卡號 1000 ~ 6000000
    /// </summary>
    public uint CardID;

    /// <summary>
    /// 名稱
    /// </summary>
    public string AliasName;

    /// <summary>
    /// 歌名
    /// </summary>
    public string SongName;

    /// <summary>
    /// 搜尋結果的列表
    /// </summary>
    public CharacterSearchItem[] Items;
}
