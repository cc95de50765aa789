/// <summary>
/// 活動投票資訊
/// </summary>
public class VoteInfo
{
    public byte ActID;
    public uint CardID;
}
