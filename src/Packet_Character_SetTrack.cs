/// <summary>
/// Follow request and reply: Character sets card and flag, then reads both back.
/// </summary>
public class Packet_Character_SetTrack
{
    public FansItem Item;
    public uint CardID;
    public bool IsTrack;
    /// <summary> 執行結果 </summary>
    public byte Result;
}
