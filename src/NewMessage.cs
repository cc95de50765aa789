/*
 * Lazily created singleton holding pending chat-room invitations. Invites are queued only while
 * the preference is on. Current removes expired ones and returns the oldest, and NewMessageUI
 * removes each one after it is handled.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 聊天室邀請通知的控制，畫面為 NewMessageUI
/// </summary>
public class NewMessage
{
    private static NewMessage _instance;
    private List<MsgData> _msgList = new List<MsgData>();

    public static NewMessage Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NewMessage();
            }
            return _instance;
        }
    }

    /// <summary>排隊等待顯示的邀請，逾時(MsgData.Time)的先丟掉</summary>
    public MsgData Current
    {
        get
        {
            _msgList.RemoveAll(msg => msg.Time < DateTime.Now);
            return _msgList.Count > 0 ? _msgList[0] : null;
        }
    }

    public void SetMsgDataList(MsgData data)
    {
        if (!SystemPreference.Self.ChatRoomMsgIsOn)
        {
            return;
        }
        _msgList.Add(data);
    }

    public void Remove(MsgData data)
    {
        _msgList.Remove(data);
    }

    // 設定改變時通知伺服器是否要收邀請
    public void UpdatePreference()
    {
        // Turning the setting off also drops queued invites so none of them show up later.
        if (!SystemPreference.Self.ChatRoomMsgIsOn)
        {
            _msgList.Clear();
        }
        // The server is told in both cases, so switching back on re-enables invites.
        PlayerControl.CurrentControl.Send_SetChatRoomMsg(SystemPreference.Self.ChatRoomMsgIsOn);
    }
}
