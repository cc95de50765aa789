/// <summary>
/// One ranking row; each count field is shown only when the list's ValueKind selects it.
/// </summary>
public class LeaderData  {

	//排名
	public ushort Rank;
	//Facebook ID
	public string FBID;
	//卡ID
	public uint CardID;
	//名稱
	public string Name;	
	//主打歌
	public string SongName;
	//稱號代號
	public ushort TitleNo;
	//地區
	public byte Area;
	//得到票數
	public uint VoteCount;
	//得到魅力值
	public uint CharmCount;
	//充值數量
	public uint DonateCount;
	//人氣值
	public uint ViewCount;
	//得到推薦那用人
	public string Recommend;
	//是否是新的
	public bool NewSong;
}
