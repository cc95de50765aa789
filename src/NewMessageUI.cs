/// <summary>
/// 聊天室邀請通知，大地圖開啟時常駐，一次顯示一則
/// </summary>
public class NewMessageUI : UIController
{
    private NewMessageView _view;
    private MsgData _msg;

    protected override void Create()
    {
        _view = PrefabObject.GetComponent<NewMessageView>();
        _view.ic_Join.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            // The invite is saved first because Close removes it and Refresh then replaces _msg
            // with the next invite or null.
            MsgData msg = _msg;
            Close();
            ChatRoom.Instance.OpenUI();
            PlayerControl.CurrentControl.Send_AddChatRoom(msg.SN, msg.CardID);
        });
        _view.ic_Close.onClick.AddListener(Close);
        Refresh();
    }

    void Refresh()
    {
        // Reading Current also prunes expired invites, so a stale invite is never shown here.
        _msg = NewMessage.Instance.Current;
        _view.ic_Message.SetActive(_msg != null);
        if (_msg == null)
        {
            return;
        }
        _view.ic_NickName.text = _msg.NickName;
        _view.ic_Title.text = _msg.Title;
    }

    void Close()
    {
        // Both the close button and joining go through here: the shown invite leaves the queue and
        // the next one, if any, is displayed.
        NewMessage.Instance.Remove(_msg);
        Refresh();
    }

    void Update()
    {
        // 有新邀請或目前這則逾時就換下一則
        if (_msg == null ? NewMessage.Instance.Current != null : _msg.Time < System.DateTime.Now)
        {
            Refresh();
        }
    }
}
