//单个歌手投票结构
public class VotingItem
{
	//Facebook用户的ID
	public string FacebookUserID;
	//歌手ID
	public uint CardID;
	//歌手姓名
	public string AliasName;
	//票数
	public uint TicketNum;
}
