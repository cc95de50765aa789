/// <summary>
/// 手機綁定畫面：先送手機號碼與姓名，再送驗證碼
/// </summary>
public class PhoneLoginUI : UIController
{
    private PhoneLoginView _view;

    protected override void Create()
    {
        _view = PrefabObject.GetComponent<PhoneLoginView>();
        // Each handler stores its input on the shared PhoneLogin object before calling the send
        // method, so the fields are set before they go out.
        PhoneLogin phoneLogin = CommonObject<PhoneLogin>.Object;
        _view.BackBtn.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            phoneLogin.CloseUI();
        });
        _view.ic_SendTie.onClick.AddListener(() =>
        {
            phoneLogin.PhoneNumber = _view.ic_PhoneNumber.text;
            phoneLogin.TrueName = _view.ic_TrueName.text;
            PlayerControl.CurrentControl.Send_PhoneNumber_Tie();
        });
        _view.ic_SendVerify.onClick.AddListener(() =>
        {
            uint code;
            // Text that is not a valid uint is ignored and nothing is sent; for example, "12a" or
            // "-5" are both rejected.
            if (!uint.TryParse(_view.ic_VerifyCode.text, out code))
            {
                return;
            }
            phoneLogin.VerifyCode = code;
            PlayerControl.CurrentControl.Send_PhoneNumber_Verify();
        });
        // Assigning the handler replaces any earlier one. It hides the verification section, which
        // ShowVerify(true) reopens after the number check returns 0.
        EventHandler.OnShowForm = () => ShowVerify(false);
    }

    public void ShowVerify(bool show)
    {
        _view.ic_VerifyObj.SetActive(show);
    }

    protected override void OnBackPressed()
    {
        // Closing through PhoneLogin also clears its screen reference.
        CommonObject<PhoneLogin>.Object.CloseUI();
    }
}
