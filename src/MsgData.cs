/*
 * One chat-room invitation; NewMessage drops it as expired once the current time passes Time.
 */
using System;

/// <summary>
/// 聊天室邀請通知
/// </summary>
public class MsgData
{
    public byte SN;
    public uint CardID;
    public string NickName;
    public string Title;
    public DateTime Time;
}
