/*
 * Mail screen. Create wires the back and contact buttons and the dropdown. The bonus button copies
 * the selected mail's ID into MailBox.MailID before asking PlayerControl to request the bonus.
 * OnShowForm rebuilds the dropdown from PlayerData.MailList and subscribes to Notice; hiding
 * unsubscribes. Any Notice message rebuilds the list, because new mail and bonus results both
 * change it.
 */
using System.Collections.Generic;

/// <summary>
/// 信箱畫面：閱讀 PlayerData.MailList 的信、領取附件 (8,3)，或開啟客服頁
/// </summary>
public class MailBoxUI : UIController, IGameListener
{
    private MailBoxView _view;

    List<MailItem> MailList
    {
        get { return PlayerControl.CurrentControl.PlayerData.MailList; }
    }

    protected override void Create()
    {
        _view = PrefabObject.GetComponent<MailBoxView>();
        MailBox mailBox = CommonObject<MailBox>.Object;
        _view.BackBtn.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            mailBox.CloseUI();
        });
        _view.ic_Mail.onValueChanged.AddListener(ShowMail);
        _view.ic_GetBonus.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            // MailID must be set before the request so that ResponseGetBonus knows which mail to
            // remove.
            mailBox.MailID = MailList[_view.ic_Mail.value].ID;
            PlayerControl.CurrentControl.Mail_GetBonus();
        });
        _view.ic_Contact.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            CommonObject<Contact>.Object.OpenUI(ContactTargets.需要幫忙);
        });
        EventHandler.OnShowForm = OnShowForm;
        // Unsubscribing on hide keeps a hidden screen from rebuilding the dropdown on every
        // Notice.
        EventHandler.OnHideForm = () => CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.Notice);
    }

    // 新信與領取結果都會送出 Notice
    void OnShowForm()
    {
        Refresh();
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.Notice);
    }

    protected override void OnBackPressed()
    {
        CommonObject<MailBox>.Object.CloseUI();
    }

    void Refresh()
    {
        _view.ic_Mail.ClearOptions();
        // Option i comes from MailList[i], so the dropdown value doubles as the mail index.
        _view.ic_Mail.AddOptions(MailList.ConvertAll(Subject));
        // After each rebuild the first mail's content is shown.
        ShowMail(0);
    }

    // 有編號的信依 R_MailMsg 顯示，其他的信帶著自己的標題與內容
    string Subject(MailItem mail)
    {
        R_MailMsg data = mail.GetData();
        return data != null ? data.Title : mail.Subject;
    }

    void ShowMail(int idx)
    {
        bool has = idx < MailList.Count;
        // With no mails, a new MailItem fills the view and the time is left blank.
        MailItem mail = has ? MailList[idx] : new MailItem();
        R_MailMsg data = mail.GetData();
        _view.ic_Subject.text = Subject(mail);
        _view.ic_Content.text = data != null ? data.Content : mail.Content;
        // The fields are zero-padded, so month 3 and minute 7 print as 03 and 07.
        _view.ic_Time.text = has ? string.Format("{0:0000}-{1:00}-{2:00} {3:00}:{4:00}",
            mail.Time.Year, mail.Time.Month, mail.Time.Day, mail.Time.Hour, mail.Time.Minute) : string.Empty;
        // The bonus button appears only for a mail with a non-zero ID.
        _view.ic_GetBonus.gameObject.SetActive(mail.ID != 0);
    }

    void IGameListener.OnMessage(int observer)
    {
        Refresh();
    }
}
