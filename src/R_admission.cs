/// <summary>
/// 任務（下載、問答）表
/// </summary>
public class R_admission
{
    public ushort Idx;
    public byte Platform;
    public byte Kind;
    /// <summary>
    /// Allow and End are single ushort values, not split into date parts as in R_GameInfomation, so
    /// each stays at most 65,535.
    /// </summary>
    public ushort Allow;
    public ushort End;
    public string Icon;
    public string Name;
    public string MNote;
    public string RNote;
    public string Notify;
    public byte RKind;
    public uint RewordNum;
    public string InstID;
    public string StoreLink;
    public string MovieLink;
    public string Pic;
    /// <summary>
    /// QANo is a byte, so it can name only keys 0 to 255.
    /// </summary>
    public byte QANo;
    public byte ShowIdx;
}
