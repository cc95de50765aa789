/*─────┤封包> 投票紀錄 <├─────*/
public class Packet_RecordVotings
{
    /// <summary>
    /// 最常支持
    /// </summary>
    public VotingItem[] OftenList;
    /// <summary>
    /// 最近紀錄
    /// </summary>
    public VotingItem[] RecentList;
}
