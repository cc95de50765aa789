/*
 * Object references for the chat-room invite popup, read by NewMessageUI to fill the text and hook
 * up the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 聊天室邀請通知的畫面物件
/// </summary>
public class NewMessageView : MonoBehaviour
{
    public GameObject ic_Message;
    public Text ic_NickName;
    public Text ic_Title;
    public Button ic_Join;
    public Button ic_Close;
}
