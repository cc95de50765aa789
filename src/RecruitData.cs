/*─────┤資料源> RecruitData <├─────*/
/// <summary>
/// 上榜單原形
/// </summary>
public class RecruitData
{
    public bool IsApplied;
    public string FacebookUserID;
    public uint CardID;
    public string AliasName;
    public byte Gender;
    public byte Age;
    public byte CityID;
    public ushort DollID;
    /// <summary>
    /// Gender 0 counts as boy and 1 as girl; any other value makes both false.
    /// </summary>
    public bool IsBoy => Gender == 0;
    public bool IsGirl => Gender == 1;
    /// <summary>
    /// CityID indexes CStr.CityName directly.
    /// </summary>
    public string CityName => CStr.CityName[CityID];
}
