/*
 * One main message-board post with its replies and whether the extra replies are expanded.
 */
using System.Collections.Generic;

/// <summary>
/// 主留言與其回覆
/// </summary>
public class MessageBoardData
{
    public MessageData MainMessage;
    public List<MessageData> ReplyMessage;
    public bool moreReplyOpen;
}
