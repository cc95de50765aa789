/// <summary>
/// Plain record of one singer: number, identifiers, nickname, and vote and Meili counts.
/// </summary>
public class SingerData {
    public byte No;
    public string FBID;
    public uint CardID;
    public string NickName;
    public uint Votes;
    public uint Meili;
}
