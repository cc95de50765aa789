/*
 * One message-board post or reply, carrying its numbering, author, card, text, timestamp and
 * positions.
 */
using System;

/// <summary>
/// 留言板的一筆留言或回覆
/// </summary>
public class MessageData
{
    public int State;   //1:刪除 0:存在
    public ulong MessageNo;
    public ulong ReplyNo;
    public ulong ReplyEndNo;
    public bool IsApplied;
    public string FBID;
    public uint CardID;
    public string Name;
    public string Message;
    public DateTime Time;
    public int Index;
    public int MessageIndex;
}
