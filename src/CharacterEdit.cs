/*
 * Keeps the profile values being edited and checks them before they are sent. CharacterEditUI
 * copies the form into the public fields, and SendEdit validates the alias, birth date and
 * introduction before calling Send_RoleEdit. EditResult copies the values into PlayerData, closes
 * the form and continues to phone login or to the redirect stored by OpenUI. Each failed check
 * shows its own message dialog and stops the send.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class CharacterEdit
{
    /// <summary>
    /// 角色定義完成訊息
    /// </summary>
    public const UInt16 MESSAGE_17 = 17;
    /// <summary>
    /// 暱稱輸入長度有誤，請重新更改。
    /// </summary>
    public const UInt16 MESSAGE_18 = 18;
    /// <summary>
    /// 請輸入正確的日期
    /// </summary>
    public const UInt16 MESSAGE_19 = 19;
    /// <summary>
    /// 自傳含有敏感字元
    /// </summary>
    public const UInt16 MESSAGE_20 = 20;
    /// <summary>
    /// 尚有資料未完成。
    /// </summary>
    public const UInt16 MESSAGE_21 = 21;
    /// <summary>
    /// 性別、城市、生日以及自傳為必填選項！
    /// </summary>
    public const UInt16 MESSAGE_30 = 30;

    //! UI
    CharacterEditUI _UI;
    //! 個人頁面
    public System.Action _GotoRedirect;

    /// <summary>
    /// Pending form values are filled by the UI before SendEdit and copied to PlayerData by
    /// WriteBack.
    /// </summary>
    public string AliasName;
    public byte Gender;
    /// <summary>
    /// Check_Birth overwrites this field and Star through its out parameters on every SendEdit,
    /// even when the check fails.
    /// </summary>
    public R_Date Birth = new R_Date();
    public string textYear;
    public string textMonth;
    public string textDay;
    public byte Area;
    public byte Age;
    public byte Star;
    public string Introduction;

    public void OpenUI()
    {
        if (!_UI)
            _UI = UIStation.Class<CharacterEditUI>();
        _UI.Show();
    }

    /// <summary>
    /// While a redirect is stored, the form's go-back button does nothing. The redirect is cleared
    /// only in EditResult.
    /// </summary>
    public void OpenUI(System.Action redirect)
    {
        _GotoRedirect = redirect;
        if (!_UI)
            _UI = UIStation.Class<CharacterEditUI>();
        _UI.Show();
    }

    public void CloseUI()
    {
        // While a live match is open the form stays shown, and _UI is kept.
        if (MatchManager.Instance.IsOpenLive)
            return;
        if (_UI)
            _UI.Hide();
        _UI = null;
    }

    public void SendEdit()
    {
        if (!Check_AliasName(AliasName))
            return;
        if (!Check_Birth(textYear, textMonth, textDay, out Birth, out Star))
            return;
        if (!Check_Introduction(Introduction))
            return;

        // Area 0 is the dropdown's placeholder entry, so choosing no city fails here with
        // MESSAGE_30.
        if (AliasName == string.Empty || Area == 0 || Birth.Year == 0 || Birth.Month == 0 || Birth.Day == 0 || Star == 0 || Introduction == string.Empty)
        {
            MessageDialog.Show(MESSAGE_30);
            return;
        }

        PlayerControl.CurrentControl.Send_RoleEdit();
    }

    //! 檢查暱稱
    bool Check_AliasName(string aliasName)
    {
        // Names longer than 8 characters are rejected, counted by string length after the UI trims
        // them.
        if (aliasName.Length > 8)
        {
            MessageDialog.Show(MESSAGE_18);
            return false;
        }
        return true;
    }

    //! 檢查生日(因為可能會在資料尚未寫入時檢查日期，所以傳入外部值，並輸出結果)
    public bool Check_Birth(string year, string month, string day, out R_Date date, out byte star,bool dialog = true)
    {
        // The outputs start at zero, so an empty or invalid field leaves zeros behind. Callers can
        // pass text that has not been written yet and read the parsed date back.
        date = new R_Date();
        star = 0;

        bool correct = false;
        try
        {
            // An empty part stays 0. DateTime then throws for a month or day of 0, or a year of 0.
            // Non-numeric or too-large text, such as "300" for a byte, throws in Convert. Every
            // one of these is caught and ends as false.
            if (day != string.Empty)
                date.Day = Convert.ToByte(day);
            if (month != string.Empty)
                date.Month = Convert.ToByte(month);
            if (year != string.Empty)
                date.Year = Convert.ToUInt16(year);
            star = PlayerData.GetStar(date.Month, date.Day);

            DateTime selectdate = new DateTime(date.Year, date.Month, date.Day);
            DateTime nowdate = PlayerControl.CurrentControl.ServerTime;
            // Future dates and ages outside 0 to 250 are rejected by throwing into the same catch.
            if (selectdate > nowdate)
                throw new Exception("生日不合理！");
            int age = CalcAge(date, nowdate);
            if (age < 0 || age > 250)
                throw new Exception("年齡限制！");
            correct = true;
        }
        catch
        {
        }

        if (correct == false && dialog == true)
            MessageDialog.Show(MESSAGE_19);

        return correct;
    }

    //! 檢查自傳
    bool Check_Introduction(string str)
    {
        // Text that R_Lock reports as containing a blocked word is rejected with MESSAGE_20.
        if (R_Lock.IsContains(str))
        {
            MessageDialog.Show(MESSAGE_20);
            return false;
        }
        return true;
    }

    //! 編輯結果
    public void EditResult()
    {
        MessageDialog.Show(MESSAGE_17);

        WriteBack();

        CloseUI();
        CommonObject<Character>.Object.UpdateBack();
        // A player without a tied phone goes to phone login, which is handed the redirect.
        // Otherwise the redirect runs directly. Either way the redirect is cleared.
        if (!PlayerControl.CurrentControl.PlayerData.PhoneIsTied)
            CommonObject<PhoneLogin>.Object.OpenUI(_GotoRedirect);
        else if (_GotoRedirect != null)
            _GotoRedirect();
        _GotoRedirect = null;
    }

    void WriteBack()
    {
        DateTime dateTime = PlayerControl.CurrentControl.ServerTime;

        PlayerData data = PlayerControl.CurrentControl.PlayerData;
        data.AliasName = AliasName;
        data.Gender = Gender;

        data.Birth.Year = Birth.Year;
        data.Birth.Month = Birth.Month;
        data.Birth.Day = Birth.Day;

        data.CityID = Area;
        // The age is recalculated against server time when the values are written, not taken from
        // the form.
        data.Age = (byte)CalcAge(data.Birth, dateTime);
        data.Star = Star;
        data.Introduction = Introduction;
    }

    /// <summary>
    /// Returns 0 if any part of the date is 0. Otherwise it takes the year difference and subtracts
    /// one if this year's birthday, compared as month*100+day, has not come yet. For a birthday of
    /// 815 and a current day of 301, with a year difference of 24, the result is -1 + 24 = 23.
    /// </summary>
    int CalcAge(R_Date birth, DateTime nowDate)
    {
        if (birth.Year == 0 || birth.Month == 0 || birth.Day == 0)
            return 0;
        int result = 0;
        if (nowDate.Month * 100 + nowDate.Day < birth.Month * 100 + birth.Day)
            result = -1;
        result = result + (nowDate.Year - birth.Year);
        return result;
    }
}
