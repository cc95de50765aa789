/*
 * Runs phone binding. OpenUI shows PhoneLoginUI, and the UI stores PhoneNumber, TrueName and
 * VerifyCode before it sends. Each server reply sets Result, which the two Response methods turn
 * into a floating message. Result 0 moves the flow on: first to the verification step, then to
 * marking the phone bound and running the stored callback.
 */
using System;

/// <summary>
/// 手機綁定的控制，畫面為 PhoneLoginUI
/// </summary>
public class PhoneLogin
{
    private PhoneLoginUI _UI;
    private Action _onResult;   //綁定成功後要做的事

    public string PhoneNumber;
    public string TrueName;
    public uint VerifyCode;
    public byte Result;

    public bool AccountIsTied
    {
        get { return PlayerControl.CurrentControl.PlayerData.PhoneIsTied; }
    }

    public void OpenUI()
    {
        OpenUI(null);
    }

    public void OpenUI(Action onResult)
    {
        _onResult = onResult;
        if (!_UI)
        {
            _UI = UIStation.Class<PhoneLoginUI>();
        }
        _UI.Show();
    }

    public void CloseUI()
    {
        if (_UI)
        {
            _UI.Hide();
        }
        _UI = null;
    }

    public void Response_GetTie()
    {
        // Result indexes this table directly, so a code past its end, such as 4, shows no text.
        string[] msg = { "手機號碼尚未使用,請輸入驗證碼", "此手機號碼已被登錄過", "手機號碼資料錯誤", "今日綁訂手機號碼錯誤超過3次,明日再進行" };
        if (Result < msg.Length)
        {
            MessageDialog.ShowFloatText(msg[Result]);
        }
        if (Result == 0 && _UI)
        {
            _UI.ShowVerify(true);
        }
    }

    public void Response_Verify()
    {
        string[] msg = { "成功", "驗證碼錯誤", "已過時 ,請重新綁定驗證" };
        if (Result < msg.Length)
        {
            MessageDialog.ShowFloatText(msg[Result]);
        }
        if (Result != 0)
        {
            return;
        }
        PlayerControl.CurrentControl.PlayerData.PhoneIsTied = true;
        CloseUI();
        if (_onResult != null)
        {
            _onResult();
        }
    }
}
