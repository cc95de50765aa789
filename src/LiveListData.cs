/// <summary>
/// Plain field holder for one list entry, with no methods.
/// </summary>
public class LiveListData{
	public bool IsTrack;
	public uint CardID;
	public string FBID;
	public byte Applied;
	public string Title;
	public string NickName;
	public byte Age;
	public byte Gender;
	public uint People;
	public uint StartTime;
}
