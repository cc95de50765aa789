/*
 * A serializable mail entry whose DataID looks up its R_MailMsg row, which supplies the message
 * ID.
 */
using System;

[System.Serializable]
public class MailItem
{
    public UInt32 ID;

    public UInt16 DataID;

    public string Subject;

    public string Content;

    public DecimalTime Time = default(DecimalTime);

    public R_MailMsg GetData()
    {
        return R_MailMsg.GetData(DataID);
    }

    public ushort GetMessageID()
    {
        return GetData().MessageID;
    }
}
