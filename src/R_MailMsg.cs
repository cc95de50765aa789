/// <summary>
/// 信件內容表
/// </summary>
public class R_MailMsg
{
    public ushort ID;
    /// <summary>
    /// Starts with five slots per mail; the field is public, so code can replace it with an array
    /// of another length.
    /// </summary>
    public MailBonus[] MailBonus = new MailBonus[5];
    public string Title;
    public string Content;
    public string SpriteName;
    public string SpriteName2;
    public byte MessageID;

    public static R_MailMsg GetData(ushort id)
    {
        return TableData.GetData<R_MailMsg>(id);
    }
}
