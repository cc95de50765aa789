/// <summary>
/// 系統通知信(留言、回覆、追蹤、送禮…，DataID 見 MailNoticeID)
/// </summary>
[System.Serializable]
public class MailNoticeItem
{
    public int DataID;
    /// <summary>
    /// Param1 is 32-bit while Param2 to Param4 are 64-bit; what each one holds depends on DataID.
    /// </summary>
    public uint Param1;
    public ulong Param2;
    public ulong Param3;
    public ulong Param4;
    public bool IsApplied;
    public string FacebookUserID;
    public string AliasName;
    /// <summary>
    /// DecimalTime must be serializable for JsonUtility to store it along with the item.
    /// </summary>
    public DecimalTime Time;
    public string Content;
}
