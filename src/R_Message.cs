/// <summary>
/// 訊息對話方塊表
/// </summary>
public class R_Message
{
    public ushort ID;
    /// <summary>
    /// UIKind and SoundID are bytes, each limited to 0 through 255.
    /// </summary>
    public byte UIKind;
    public string Title;
    public string Msg1;
    public string Msg2;
    public byte SoundID;
}
