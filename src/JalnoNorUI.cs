/// <summary>
/// 星點畫面：扭蛋星點不足時開啟，顯示玩家的星點與星鈔
/// </summary>
public class JalnoNorUI : UIController
{
    private JalnoNorView _view;

    /// <summary>
    /// Wires the back button and assigns OnShowForm, replacing any earlier handler because it uses
    /// assignment rather than +=.
    /// </summary>
    protected override void Create()
    {
        _view = PrefabObject.GetComponent<JalnoNorView>();
        _view.BackBtn.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            Hide();
        });
        EventHandler.OnShowForm = OnShowForm;
    }

    /// <summary>
    /// Star values are read only when the form is shown and do not refresh while it stays open.
    /// </summary>
    void OnShowForm()
    {
        PlayerData player = PlayerControl.CurrentControl.PlayerData;
        _view.StarPoint.text = player.StarPoint.ToString();
        _view.StarBankNote.text = player.StarBankNote.ToString();
    }

    protected override void OnBackPressed()
    {
        Hide();
    }
}
