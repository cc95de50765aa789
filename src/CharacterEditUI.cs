using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterEditUI : UIController
{
    const UInt16 STRING_53 = 53;
    /// <summary>
    /// 身分證
    /// </summary>
    const UInt16 STRING_61 = 61;
    const UInt16 STRING_64 = 64;

    const UInt16 MESSAGE_16 = 16;
    const UInt16 MESSAGE_21 = 21;
    const UInt16 MESSAGE_33 = 33;
    /// <summary>
    /// 目前功能尚在開放中，無法變更！將為您重新載入資料，
    /// </summary>
    const UInt16 MESSAGE_478 = 478;

    /// <summary>
    /// Shared edit model that this form copies its values into before sending.
    /// </summary>
    CharacterEdit _characterEdit;
    public CharacterEditView view;


    #region 初始化

    /// <summary>
    /// Wires the form's buttons and fills the area and birth dropdowns, then loads the player's
    /// current values with UpdateUI. The options must exist before UpdateUI looks up captions in
    /// them. Save copies the trimmed form into CharacterEdit and sends it. Go-back asks for
    /// confirmation when HasChanged finds edits. Phone verification refreshes only the verification
    /// rows when it finishes.
    /// </summary>
    protected override void Create()
    {
        _characterEdit = CommonObject<CharacterEdit>.Object;
        PlayerData playerData = PlayerControl.CurrentControl.PlayerData;

        view = PrefabObject.GetComponent<CharacterEditView>();

        // Going back is blocked while a redirect is pending. Unsaved edits close only after the
        // MESSAGE_21 dialog. During a live match, CloseUI leaves the form open and MESSAGE_478 is
        // shown.
        view.ic_GoBack.onClick.AddListener(() =>
        {
            if (_characterEdit._GotoRedirect != null)
                return;
            if (HasChanged())
                MessageDialog.Show(MESSAGE_21, () => CommonObject<CharacterEdit>.Object.CloseUI());
            else
            {
                CommonObject<CharacterEdit>.Object.CloseUI();
                if (MatchManager.Instance.IsOpenLive)
                    MessageDialog.Show(MESSAGE_478);
            }
        });

        view.ic_SelectPicture.onClick.AddListener(() =>
        {
            CommonObject<PicturePick>.Object.OpenUI();
        });

		// 性別Toggle事件
		view.ic_Gender_Boy.onValueChanged.AddListener(delegate( bool isOn )
		{
			// The gender that is on becomes non-clickable and the other becomes clickable, so a
			// choice can only be changed by picking the other gender.
			view.ic_Gender_Boy.interactable = !isOn;
			view.ic_Gender_Girl.interactable = isOn;
		});
		view.ic_Gender_Girl.onValueChanged.AddListener(delegate( bool isOn )
		{
			view.ic_Gender_Girl.interactable = !isOn;
			view.ic_Gender_Boy.interactable = isOn;
		});

		view.ic_Save.onClick.AddListener(() =>
        {
            // 修饰Text输入资料
            view.ic_AliasName.text = view.ic_AliasName.text.Trim();
            // Trimmed text is written back into the fields, so later HasChanged checks compare the
            // trimmed text.
            view.ic_Introduction.text = view.ic_Introduction.text.Trim();

            // 單一值
            _characterEdit.AliasName = view.ic_AliasName.text;
            // Gender is stored as 0 for boy and 1 for girl. For dropdown index 0, the placeholder,
            // the birth text is left empty so Check_Birth keeps that part at zero.
            _characterEdit.Gender = view.ic_Gender_Boy.isOn ? (byte)0 : (byte)1;
            _characterEdit.Area = (byte)view.ic_Area.value;
            _characterEdit.textYear = view.ic_BirthYear.value <= 0 ? string.Empty : view.ic_BirthYear.captionText.text;
            _characterEdit.textMonth = view.ic_BirthMonth.value <= 0 ? string.Empty : view.ic_BirthMonth.captionText.text;
            _characterEdit.textDay = view.ic_BirthDay.value <= 0 ? string.Empty : view.ic_BirthDay.captionText.text;
            _characterEdit.Introduction = view.ic_Introduction.text;

            // 送出編輯資料
            _characterEdit.SendEdit();
        });

        //! 認證
        view.ic_VerifyPhone.onClick.AddListener(delegate ()
        {
            // Verification is offered only when static sign 3 is set. If it is not, MESSAGE_33 is
            // shown. If it is, a MESSAGE_16 dialog opens phone login, and its result callback
            // refreshes the verified rows.
            if (PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(3) == false)
            {
                MessageDialog.Show(MESSAGE_33);
                return;
            }
            MessageDialog.Show(MESSAGE_16, null, delegate
            {
                System.Action onResult = new System.Action(() => UpdateVerifiedData());
                CommonObject<PhoneLogin>.Object.OpenUI(onResult);
            });
        });

        #region 下拉式選單值設定
        //Area資料格式整理
        view.ic_Area_Text.gameObject.SetActive(false);
        List<string> addOption = new List<string>(CStr.CityName);
        // Index 0 of the city list is replaced by the placeholder text, so each option's index
        // stays equal to the CityID that UpdateUI assigns.
        addOption[0] = view.ic_Area_Text.text;         // 取得模板修改表示文字
        view.ic_Area.ClearOptions();
        view.ic_Area.AddOptions(addOption);
        //出生年月日資料格式整理
        int nowYear = PlayerControl.CurrentControl.ServerTime.Year;
        view.ic_BirthYear_Text.gameObject.SetActive(false);
        addOption.Clear();
        addOption.Add(view.ic_BirthYear_Text.text);       // 取得模板修改表示文字
        // Years run from one year before server time back 100 years, so option i is nowYear - i
        // and the current year is not offered.
        for (int i = 1; i <= 100; i++)
        {
            addOption.Add((nowYear - i).ToString());
        }
        view.ic_BirthYear.ClearOptions();
        view.ic_BirthYear.AddOptions(addOption);

        view.ic_BirthMonth_Text.gameObject.SetActive(false);
        addOption.Clear();
        addOption.Add(view.ic_BirthMonth_Text.text);      // 取得模板修改表示文字
        // Month and day options are placed at the index equal to their number, with the
        // placeholder at 0.
        for (int i = 1; i <= 12; i++)
        {
            addOption.Add(i.ToString());
        }
        view.ic_BirthMonth.ClearOptions();
        view.ic_BirthMonth.AddOptions(addOption);

        view.ic_BirthDay_Text.gameObject.SetActive(false);
        addOption.Clear();
        addOption.Add(view.ic_BirthDay_Text.text);      // 取得模板修改表示文字
        for (int i = 1; i <= 31; i++)
        {
            addOption.Add(i.ToString());
        }
        view.ic_BirthDay.ClearOptions();
        view.ic_BirthDay.AddOptions(addOption);
        #endregion

        UpdateUI();
    }

    void UpdateUI()
    {
        PlayerData players = PlayerControl.CurrentControl.PlayerData;

        // The player's head image is loaded from the card ID and the Facebook user ID.
        view.ic_Head.LoadPersonalImage(players.CardID, players.FacebookUserID);

        // 標題 (依電話認證狀態)
        view.ic_VerifyPhone.gameObject.SetActive(players.PhoneIsTied == false && PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(3));
        // The real-name and phone rows appear only once the phone is tied.
        view.ic_TrueName.transform.parent.gameObject.SetActive(players.PhoneIsTied == true);
        view.ic_TrueName.text = players.Name;
        // Untied phone without sign 3 shows string 86, and untied phone with sign 3 shows string
        // 87. A tied phone shows no message.
        if (players.PhoneIsTied == false && PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(3) == false)
            view.ic_Message.text = R_String.Get(86);
        else if (players.PhoneIsTied == false)
            view.ic_Message.text = R_String.Get(87);
        else
            view.ic_Message.text = string.Empty;

        view.ic_PhoneNumber.transform.parent.gameObject.SetActive(players.PhoneIsTied == true);
        view.ic_PhoneNumber.text = players.PhoneNumber;

        view.ic_AliasName.text = players.AliasName;
        view.ic_Gender_Girl.isOn = players.Gender == 1;
        view.ic_Gender_Boy.isOn = players.Gender == 0;

        //Area資料格式整理
        view.ic_Area.value = players.CityID;

        // For each birth part, the dropdown index is found by matching its text to the stored
        // number, or to the placeholder when that number is 0. The caption is then set to the same
        // text.
        string captionText = players.Birth.Year > 0 ? players.Birth.Year.ToString() : view.ic_BirthYear_Text.text;
        view.ic_BirthYear.value = view.ic_BirthYear.options.FindIndex((UnityEngine.UI.Dropdown.OptionData si) => { return si.text == captionText; });
        view.ic_BirthYear.captionText.text = captionText;

        captionText = players.Birth.Month > 0 ? players.Birth.Month.ToString() : view.ic_BirthMonth_Text.text;
        view.ic_BirthMonth.value = view.ic_BirthMonth.options.FindIndex((UnityEngine.UI.Dropdown.OptionData si) => { return si.text == captionText; });
        view.ic_BirthMonth.captionText.text = captionText;
        captionText = players.Birth.Day > 0 ? players.Birth.Day.ToString() : view.ic_BirthDay_Text.text;

        view.ic_BirthDay.value = view.ic_BirthDay.options.FindIndex((UnityEngine.UI.Dropdown.OptionData si) => { return si.text == captionText; });
        view.ic_BirthDay.captionText.text = captionText;

        view.ic_Introduction.text = players.Introduction;
    }

    /// <summary>
    /// 更新认证资料
    /// </summary>
    void UpdateVerifiedData()
    {
        // Repeats only the verification part of UpdateUI, so fields the user is editing are not
        // reset after phone login.
        PlayerData player = PlayerControl.CurrentControl.PlayerData;

        // 標題 (依電話認證狀態)
        view.ic_VerifyPhone.gameObject.SetActive(player.PhoneIsTied == false && PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(3));
        view.ic_TrueName.transform.parent.gameObject.SetActive(player.PhoneIsTied == true);
        view.ic_TrueName.text = player.Name;
        if (player.PhoneIsTied == false && PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(3) == false)
            view.ic_Message.text = R_String.Get(86);
        else if (player.PhoneIsTied == false)
            view.ic_Message.text = R_String.Get(87);
        else
            view.ic_Message.text = string.Empty;

        view.ic_PhoneNumber.transform.parent.gameObject.SetActive(player.PhoneIsTied == true);
        view.ic_PhoneNumber.text = player.PhoneNumber;
    }
    #endregion

    #region Text
    bool HasChanged()
    {
        PlayerData pd = PlayerControl.CurrentControl.PlayerData;
        // Each field is compared with PlayerData, and the first difference returns true.
        if (pd.AliasName != view.ic_AliasName.text) return true;
        if (pd.Gender != (view.ic_Gender_Boy.isOn ? 0 : 1)) return true;
        if (pd.CityID != view.ic_Area.value) return true;

        // A stored 0 means no year is set, so any caption that parses as a number counts as a
        // change. The same rule applies to the month and the day below.
        if (pd.Birth.Year == 0)
        {
            int n;
            if (int.TryParse(view.ic_BirthYear.captionText.text, out n)) return true;
        }
        else if (pd.Birth.Year.ToString() != view.ic_BirthYear.captionText.text) return true;

        if (pd.Birth.Month == 0)
        {
            int n;
            if (int.TryParse(view.ic_BirthMonth.captionText.text, out n)) return true;
        }
        else if (pd.Birth.Month.ToString() != view.ic_BirthMonth.captionText.text) return true;

        if (pd.Birth.Day == 0)
        {
            int n;
            if (int.TryParse(view.ic_BirthDay.captionText.text, out n)) return true;
        }
        else if (pd.Birth.Day.ToString() != view.ic_BirthDay.captionText.text) return true;

        if (pd.Introduction != view.ic_Introduction.text) return true;

        return false;
    }
    #endregion

    protected override void OnBackPressed()
    {
        // The Android back key runs the same code as the go-back button when the view exists.
        if (view && view.ic_GoBack)
            view.ic_GoBack.onClick.Invoke();
        else
            base.OnBackPressed();
    }
}
