/*
 * Keeps chat-room state in one shared instance and pushes it into ChatRoomUI while that screen is
 * open. Most setters store the received data first and return early when _UI is null, so data that
 * arrives while the screen is closed is kept for later. The lobby part shows the official room and
 * the custom room list. The room part shows the header, visitors, dolls and talk lines, and
 * further sections cover a person's profile, room management, spreading to fans and the first-time
 * Q&A. Entering a room sets IsDone and leaving clears the room state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 聊天室的控制，畫面為 ChatRoomUI
/// </summary>
public class ChatRoom
{
    /// <summary>
    /// Created lazily by Instance and never reset, so its state outlives closing the screen.
    /// </summary>
    private static ChatRoom _instance;
    /// <summary>
    /// Null whenever the screen is closed; each method that touches the view checks it first.
    /// </summary>
    public ChatRoomUI _UI;

    public ChatRoomData _ChatRoomInfo;          //目前所在的聊天室
    public ShieldedData _AboutPersonInfo;       //關於此人
    // 清單由各 cell 留住參照，所以只清空不換新
    public List<NewcbPartyData> _Items = new List<NewcbPartyData>();
    /// <summary>
    /// Talk lines in arrival order; RefreshTalk scrolls to the last one.
    /// </summary>
    public List<TalkData> _TalkItems = new List<TalkData>();
    public List<FbIcon> _FansList = new List<FbIcon>();
    public List<ImageDollData> _ImageDollItems = new List<ImageDollData>();
    /// <summary>
    /// Set by SetChatRoomList and cleared by ExitChatRoomUI.
    /// </summary>
    public bool IsDone;     //是否已進入聊天室

    //投票對象
    public uint Singer_CardID;
    public string Singer_NickName;

    public static ChatRoom Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ChatRoom();
            }
            return _instance;
        }
    }

    public void OpenUI()
    {
        if (!_UI)
        {
            // Fetches the screen from UIStation only when _UI is null, for example after CloseUI.
            _UI = UIStation.Class<ChatRoomUI>();
        }
        _UI.Show();
    }

    public void CloseUI()
    {
        if (_UI)
        {
            _UI.Hide();
        }
        // Dropping the reference makes later setters store data without touching the view until
        // OpenUI runs again.
        _UI = null;
    }

    /// <summary>檢查留言是否有關鍵字</summary>
    public bool Check_Message(string str)
    {
        // Any blocked keyword shows message 260 and rejects the text by returning false.
        if (R_Lock.IsContains(str))
        {
            MessageDialog.Show(260);
            return false;
        }
        return true;
    }

    #region 大廳
    // 官方聊天室
    public void SetMainChatRoom(NewcbPartyData data)
    {
        if (!_UI)
        {
            return;
        }
        ChatRoomView view = _UI._view;
        _UI._MainID = data.CardID;
        view.MainItem.SetActive(true);
        view.ic_Head.LoadPersonalImage(data.CardID, data.FBID);
        view.main_Title.text = data.Title;
        view.main_Count.text = data.Count.ToString();
        view.main_Name.text = data.NickName;
        // Rooms with 250 or more members are full: a count of 249 shows the join button, while 250
        // hides it and shows the full label.
        bool canJoin = data.Count < 250;
        view.Add_MainChatRoom.gameObject.SetActive(canJoin);
        view.main_TableFull.enabled = !canJoin;
    }

    // 自訂聊天室列表
    public void SetNewcbPartyList(List<NewcbPartyData> list)
    {
        // Copied into the shared list rather than assigned, because cells keep a reference to
        // _Items.
        _Items.Clear();
        _Items.AddRange(list);
        if (!_UI)
        {
            return;
        }
        _UI._view.TextEmpty.enabled = _Items.Count == 0;
        // Setting the count and refilling makes the scroll rect rebuild its cells for the new
        // list.
        _UI._view.ic_ScrollRect.totalCount = _Items.Count;
        _UI._view.ic_ScrollRect.RefillCells();
    }

    // 開房成功，進入自己的聊天室
    public void CloseSignupChatRoomUI(string fbid, byte sn)
    {
        if (_UI)
        {
            _UI._view.SignupChatRoomUI.SetActive(false);
        }
        // Joins the room that was just opened, using the returned serial and the player's own card
        // id.
        PlayerControl.CurrentControl.Send_AddChatRoom(sn, PlayerControl.CurrentControl.PlayerData.CardID);
    }
    #endregion

    #region 聊天室
    public void SetChatRoomList(ChatRoomData data, List<FbIcon> fbIcons, List<TalkData> talks)
    {
        // Stored, and IsDone set, before the _UI check, so a later OpenUI finds the room already
        // entered.
        _ChatRoomInfo = data;
        IsDone = true;
        _TalkItems.Clear();
        _TalkItems.AddRange(talks);
        if (!_UI)
        {
            return;
        }
        ChatRoomView view = _UI._view;
        view.PartyInfo.SetActive(false);
        view.ChatRoomUIInfo.SetActive(true);
        view.Open_ChatRoom.gameObject.SetActive(false);
        // The management button shows only when the player owns this room.
        view.ic_Management.gameObject.SetActive(data.CardID == PlayerControl.CurrentControl.PlayerData.CardID);
        view.UIName.text = R_String.Get(516);
        view.m_Title.text = data.Title;
        view.m_Count.text = data.Count.ToString();
        SetChatRoomFbIcon(fbIcons);
        RefreshTalk();
    }

    public void SetChatRoomInFo_Count(uint count)
    {
        // Count updates are ignored when no room has been entered.
        if (_ChatRoomInfo == null)
        {
            return;
        }
        _ChatRoomInfo.Count = count;
        if (_UI)
        {
            _UI._view.m_Count.text = count.ToString();
        }
    }

    public void SetChatRoomFbIcon(List<FbIcon> fbIcons)
    {
        if (!_UI)
        {
            return;
        }
        RawImage[] pics = _UI._view.FbIconPic;
        for (int i = 0; i < pics.Length; i++)
        {
            // Slots beyond the visitor count are hidden; for example, 5 slots with 3 icons show
            // only slots 0 to 2.
            pics[i].gameObject.SetActive(i < fbIcons.Count);
            if (i < fbIcons.Count)
            {
                pics[i].LoadPersonalImage(fbIcons[i].CardID, fbIcons[i].FBID);
            }
        }
    }

    // 訪客娃娃
    public void SetImageDollItems(List<ImageDollData> list)
    {
        _ImageDollItems = list;
        if (!_UI)
        {
            return;
        }
        ChatRoomView view = _UI._view;
        for (int i = 0; i < view.ic_Doll.Length; i++)
        {
            // Doll slots past list.Count are hidden and skipped.
            view.ic_Doll[i].SetActive(i < list.Count);
            if (i >= list.Count)
            {
                continue;
            }
            view.ic_DollPic[i].LoadDoll(list[i].No);
            // The second picture shows only when Applied equals 1.
            view.ic_DollPic2[i].gameObject.SetActive(list[i].Applied == 1);
            view.ic_DollName[i].text = list[i].NickName;
            R_Doll doll = TableData.GetData<R_Doll>(list[i].No);
            // A doll missing from the table falls back to particle 0.
            view.ic_EffectSolt[i].LoadParticle(doll == null ? 0 : doll.EffectID);
        }
    }

    public void AddOneTalk(TalkData talk)
    {
        _TalkItems.Add(talk);
        RefreshTalk();
    }

    void RefreshTalk()
    {
        // When there is no screen or no talk, it returns and leaves the scroll rect at its
        // previous count.
        if (!_UI || _TalkItems.Count == 0)
        {
            return;
        }
        _UI._view.ic_ChatRoomScrollRect.totalCount = _TalkItems.Count;
        // Refills positioned at the last index so the newest line is in view; with 4 lines it
        // refills at index 3.
        _UI._view.ic_ChatRoomScrollRect.RefillCells(_TalkItems.Count - 1);
    }

    // 離開聊天室回到列表
    public void ExitChatRoomUI()
    {
        // State is cleared before the _UI check, so leaving works even with the screen closed.
        _ChatRoomInfo = null;
        IsDone = false;
        _TalkItems.Clear();
        if (!_UI)
        {
            return;
        }
        // Hides every room-side panel, closes any open message dialog and returns to the party
        // list.
        ChatRoomView view = _UI._view;
        view.ChatRoomUIInfo.SetActive(false);
        view.ManageRoomInfo.SetActive(false);
        view.AboutPersonInfo.SetActive(false);
        view.VoteObj.SetActive(false);
        view.PartyInfo.SetActive(true);
        _UI.CloseMessageDialog();
        _UI.OpenPartyInfoUI();
    }

    public void Receive_VoteSuccess()
    {
        // 只有從聊天室投票時投票框是開著的
        if (_UI && _UI._view.VoteObj.activeSelf)
        {
            _UI._view.VoteObj.SetActive(false);
            MessageDialog.Show(118);
        }
    }

    public void GiftUI_Hide()
    {
        if (!_UI)
        {
            return;
        }
        ChatRoomView view = _UI._view;
        // Moves the room panel back to the position saved in A3InitPos, with z forced to 0.
        view.ChatRoomUIInfo.transform.localPosition = new Vector3(_UI.A3InitPos.x, _UI.A3InitPos.y, 0);
        view.GiftBton.gameObject.SetActive(true);
        view.TalkBtn.gameObject.SetActive(true);
        view.SpreadBtn.gameObject.SetActive(true);
    }
    #endregion

    #region 關於此人
    public void SetAboutData(ShieldedData data)
    {
        _AboutPersonInfo = data;
        if (!_UI)
        {
            return;
        }
        ChatRoomView view = _UI._view;
        view.AboutPersonInfo.SetActive(true);
        view.ab_Head.LoadPersonalImage(data.CardID, data.FBID);
        view.ab_Name.text = data.NickName;
        // CityID indexes CStr.CityName, where 0 is the empty entry for no choice; the age follows
        // after a space.
        view.ab_CityName.text = string.Format("{0} {1}", CStr.CityName[data.CityID], data.Age);
        view.ab_IsApplied.gameObject.SetActive(data.Applied == 1);
        // IsOn picks between two string-table texts for the track label.
        view.ab_TrackText.text = data.IsOn ? R_String.Get(82) : R_String.Get(692);
    }

    public void CloseViewDialog()
    {
        if (_UI)
        {
            _UI._view.AboutPersonInfo.SetActive(false);
        }
    }
    #endregion

    #region 管理
    // 屏蔽名單
    public void SetShieldedLiast(List<ShieldedData> list)
    {
        if (!_UI)
        {
            return;
        }
        ChatRoomView view = _UI._view;
        view.ManageRoomInfo.SetActive(true);
        // The list is not stored; only its count reaches the scroll rect here.
        view.TextEmpty2.enabled = list.Count == 0;
        view.ic_ShieldedScrollRect.totalCount = list.Count;
        view.ic_ShieldedScrollRect.RefillCells();
    }

    // 屏蔽操作成功，管理介面開著就重取名單
    public void SetShieldedLiastInfo(uint cardID)
    {
        // Re-requests the list only when the management panel is open and a room is entered, using
        // that room's serial.
        if (_UI && _UI._view.ManageRoomInfo.activeSelf && _ChatRoomInfo != null)
        {
            PlayerControl.CurrentControl.Send_GetHideData(_ChatRoomInfo.SN);
        }
    }

    // 擴散:我的粉絲
    public void SetMyFansList(List<FbIcon> list)
    {
        _FansList = list;
        if (!_UI)
        {
            return;
        }
        ChatRoomView view = _UI._view;
        List<string> options = new List<string>();
        // Option 0 is an empty entry, so fan i sits at option i + 1, and value 0 means no fan is
        // chosen.
        options.Add(string.Empty);
        for (int i = 0; i < list.Count; i++)
        {
            options.Add(list[i].CardID.ToString());
        }
        view.ic_Fans.ClearOptions();
        view.ic_Fans.AddOptions(options);
        // Resets the selection to the empty option before the panel shows.
        view.ic_Fans.value = 0;
        view.SpreadObj.SetActive(true);
    }
    #endregion

    #region 初次導引
    public void SetQuestions(string txt)
    {
        if (!_UI)
        {
            return;
        }
        _UI._view.QuestionsInfo.SetActive(true);
        _UI._view.Questions.text = txt;
    }

    public void SetAnswer(string txt)
    {
        if (!_UI)
        {
            return;
        }
        // Answering hides the question panel before showing the answer.
        _UI._view.QuestionsInfo.SetActive(false);
        _UI._view.AnswerInfo.SetActive(true);
        _UI._view.Answer.text = txt;
    }

    public void Close_QA()
    {
        if (_UI)
        {
            _UI._view.Close_QA();
        }
    }
    #endregion
}
