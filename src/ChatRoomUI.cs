/*
 * Runs the chat-room screen. Create wires each ChatRoomView button to a handler, and most handlers
 * check state on ChatRoom.Instance and then send a request through PlayerControl.CurrentControl.
 * OpenPartyInfoUI runs at the end of Create and records the starting positions of the dialog and
 * room panel; later handlers restore those positions or offset from them, so it must run first.
 * Update asks for random visitor dolls on a timer once a room with a nonzero SN is set. While the
 * form is shown, the class listens for the gift-light observer and refreshes the view's gift
 * light; DollStage is a separate plain data holder.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class ChatRoomUI : UIController, IGameListener
{
    public Vector3 LineInitPos;//訊息顯示第一排
    public Vector3 A3InitPos;//給予邀請函A3初始位置
    public Vector3 DropdownInitPos;//給予Dropdown初始位置
    /// <summary>
    /// Send_GetRandomImageDoll passes this to AddMinutes, so doll draws repeat REGET_SECOND (5)
    /// minutes apart.
    /// </summary>
    private const ushort REGET_SECOND = 5;
    /// <summary>
    /// Counts how many sends in a row used the same text as RepeatMessage; SendMessage blocks the
    /// send once this reaches 3.
    /// </summary>
    ushort RepeatNum = 0;//重複訊息計數
    public ChatRoomView _view;//給予ChatRoomUI控制權
    /// <summary>
    /// Starting at MinValue makes the first Update draw dolls at once, as soon as a room is set.
    /// </summary>
    private DateTime _GetTime = DateTime.MinValue; //抽取慣性娃娃 計時器

    public uint _MainID;
    /// <summary>
    /// Holds one live effect per effect slot, index-matched to ic_EffectSolt 0–9, so each slot's
    /// callback can destroy its previous effect before creating a new one.
    /// </summary>
    GameObject[] _doll_effect = new GameObject[10];//購買慣性娃娃特效

    string RepeatMessage = string.Empty;//重複訊息判定註記
    protected override void Create()
    {
        // Every later line depends on _view, so it is taken from the prefab first.
        _view = this.PrefabObject.GetComponent<ChatRoomView>();

        // Closes whichever panel is active, checked in priority order: party list, then room
        // management, then the room itself. The click sound plays in every case, even when no
        // panel is active.
        _view.BackBtn.onClick.AddListener(() =>
        {

            if (_view.PartyInfo.activeSelf)
            {
                ChatRoom.Instance.CloseUI();
            }
            else if (_view.ManageRoomInfo.activeSelf)
            {
                ManageRoomCloseClick();
            }
            else if (_view.ChatRoomUIInfo.activeSelf)
            {
                RoomCloseClick();
            }
            AudioClipManager.Instance.PlaySound((int)eSoundItem.CancelBotton);
        });

        //開啟繪藝開副本
        _view.Open_ChatRoom.onClick.AddListener(() =>
        {
            _view.SignupChatRoomUI.SetActive(true);
            // Removing old listeners first means one click registers RoomOpenClick only once,
            // however often the signup panel is opened.
            _view.SignupBtn.onClick.RemoveAllListeners();
            _view.SignupBtn.onClick.AddListener(RoomOpenClick);
            AudioClipManager.Instance.PlaySound((int)eSoundItem.CancelBotton);
        });

        //取消開繪藝開副本
        _view.SignupCancelBtn.onClick.AddListener(RoomCancelClick);

        //開啟管理房間
        _view.ic_Management.onClick.AddListener(GetShieldedClick);

        //關閉詳細資訊
        _view.HideAboutPerson.onClick.AddListener(() =>
        {
            _view.AboutPersonInfo.SetActive(false);
        });

        //詳細資訊的按按鈕們
        _view.ab_HideBtn.onClick.AddListener(HideBtnClick);
        _view.ab_TrackOffBtn.onClick.AddListener(FollowBtnClick);

        //所有關於對話的按鈕
        _view.TalkBtn.onClick.AddListener(TalkClick);
        _view.SendBtn.onClick.AddListener(SendMessage);
        _view.OpenEmoji.onClick.AddListener(OpenEmoji);

        _view.GiftBton.onClick.AddListener(GiftBtnClick);//送禮物
        //關閉對話框
        _view.CloseDialog.onClick.AddListener(CloseMessageDialog);
        //加入主房間
        _view.Add_MainChatRoom.onClick.AddListener(BtnJoinMainChatRoom);

        // 打開擴散按鈕
        _view.SpreadBtn.onClick.AddListener(GetMyFansList);
        // 確定擴散按鈕
        _view.SendSpreadBtn.onClick.AddListener(SendSpreadMessage);

        // Button index i sends emoji id i+1, so Emoji_Btn[0] sends 1 and Emoji_Btn[9] sends 10.
        _view.Emoji_Btn[0].onClick.AddListener(() => { ClickEmojiItem(1); });
        _view.Emoji_Btn[1].onClick.AddListener(() => { ClickEmojiItem(2); });
        _view.Emoji_Btn[2].onClick.AddListener(() => { ClickEmojiItem(3); });
        _view.Emoji_Btn[3].onClick.AddListener(() => { ClickEmojiItem(4); });
        _view.Emoji_Btn[4].onClick.AddListener(() => { ClickEmojiItem(5); });
        _view.Emoji_Btn[5].onClick.AddListener(() => { ClickEmojiItem(6); });
        _view.Emoji_Btn[6].onClick.AddListener(() => { ClickEmojiItem(7); });
        _view.Emoji_Btn[7].onClick.AddListener(() => { ClickEmojiItem(8); });
        _view.Emoji_Btn[8].onClick.AddListener(() => { ClickEmojiItem(9); });
        _view.Emoji_Btn[9].onClick.AddListener(() => { ClickEmojiItem(10); });

        //抽到的玩家資訊
        _view.ic_DollButton[0].onClick.AddListener(() => { ButtonAboutPerson(0); });
        _view.ic_DollButton[1].onClick.AddListener(() => { ButtonAboutPerson(1); });
        _view.ic_DollButton[2].onClick.AddListener(() => { ButtonAboutPerson(2); });
        _view.ic_DollButton[3].onClick.AddListener(() => { ButtonAboutPerson(3); });
        _view.ic_DollButton[4].onClick.AddListener(() => { ButtonAboutPerson(4); });
        _view.ic_DollButton[5].onClick.AddListener(() => { ButtonAboutPerson(5); });
        _view.ic_DollButton[6].onClick.AddListener(() => { ButtonAboutPerson(6); });
        _view.ic_DollButton[7].onClick.AddListener(() => { ButtonAboutPerson(7); });
        _view.ic_DollButton[8].onClick.AddListener(() => { ButtonAboutPerson(8); });
        _view.ic_DollButton[9].onClick.AddListener(() => { ButtonAboutPerson(9); });

        // When a slot finishes, the previous effect in that slot is destroyed and the slot's
        // Prefab, if it has one, is instantiated under the slot's transform. This leaves at most
        // one effect per slot; when the prefab is null, the slot just ends up empty.
        _view.ic_EffectSolt[0].OnCompleted = (slot =>
                {
                    if (_doll_effect[0])
                        GameObject.DestroyImmediate(_doll_effect[0]);
                    if (slot.Prefab)
                        _doll_effect[0] = GameObject.Instantiate(slot.Prefab, slot.transform, false);
                });
        _view.ic_EffectSolt[1].OnCompleted = (slot =>
        {
            if (_doll_effect[1])
                GameObject.DestroyImmediate(_doll_effect[1]);
            if (slot.Prefab)
                _doll_effect[1] = GameObject.Instantiate(slot.Prefab, slot.transform, false);
        });
        _view.ic_EffectSolt[2].OnCompleted = (slot =>
        {
            if (_doll_effect[2])
                GameObject.DestroyImmediate(_doll_effect[2]);
            if (slot.Prefab)
                _doll_effect[2] = GameObject.Instantiate(slot.Prefab, slot.transform, false);
        });
        _view.ic_EffectSolt[3].OnCompleted = (slot =>
        {
            if (_doll_effect[3])
                GameObject.DestroyImmediate(_doll_effect[3]);
            if (slot.Prefab)
                _doll_effect[3] = GameObject.Instantiate(slot.Prefab, slot.transform, false);
        });
        _view.ic_EffectSolt[4].OnCompleted = (slot =>
        {
            if (_doll_effect[4])
                GameObject.DestroyImmediate(_doll_effect[4]);
            if (slot.Prefab)
                _doll_effect[4] = GameObject.Instantiate(slot.Prefab, slot.transform, false);
        });
        _view.ic_EffectSolt[5].OnCompleted = (slot =>
        {
            if (_doll_effect[5])
                GameObject.DestroyImmediate(_doll_effect[5]);
            if (slot.Prefab)
                _doll_effect[5] = GameObject.Instantiate(slot.Prefab, slot.transform, false);
        });
        _view.ic_EffectSolt[6].OnCompleted = (slot =>
        {
            if (_doll_effect[6])
                GameObject.DestroyImmediate(_doll_effect[6]);
            if (slot.Prefab)
                _doll_effect[6] = GameObject.Instantiate(slot.Prefab, slot.transform, false);
        });
        _view.ic_EffectSolt[7].OnCompleted = (slot =>
        {
            if (_doll_effect[7])
                GameObject.DestroyImmediate(_doll_effect[7]);
            if (slot.Prefab)
                _doll_effect[7] = GameObject.Instantiate(slot.Prefab, slot.transform, false);
        });
        _view.ic_EffectSolt[8].OnCompleted = (slot =>
        {
            if (_doll_effect[8])
                GameObject.DestroyImmediate(_doll_effect[8]);
            if (slot.Prefab)
                _doll_effect[8] = GameObject.Instantiate(slot.Prefab, slot.transform, false);
        });
        _view.ic_EffectSolt[9].OnCompleted = (slot =>
        {
            if (_doll_effect[9])
                GameObject.DestroyImmediate(_doll_effect[9]);
            if (slot.Prefab)
                _doll_effect[9] = GameObject.Instantiate(slot.Prefab, slot.transform, false);
        });

        // Each of the three lists hides its template item and the item's parent, starts with
        // totalCount 0, and keeps the scroll rect and its content enabled so that a later count
        // change can fill it.
        _view.ic_ScrollItem.SetActive(false);
        _view.ic_ScrollItem.transform.parent.gameObject.SetActive(false);
        _view.ic_ScrollRect.totalCount = 0;
        _view.ic_ScrollRect.enabled = true;
        _view.ic_ScrollRect.content.gameObject.SetActive(true);

        _view.ic_ChatRoomScrollItem.SetActive(false);
        _view.ic_ChatRoomScrollItem.transform.parent.gameObject.SetActive(false);
        _view.ic_ChatRoomScrollRect.totalCount = 0;
        _view.ic_ChatRoomScrollRect.enabled=true;
        _view.ic_ChatRoomScrollRect.content.gameObject.SetActive(true);

        _view.ic_ShieldedScrollItem.SetActive(false);
        _view.ic_ShieldedScrollItem.transform.parent.gameObject.SetActive(false);
        _view.ic_ShieldedScrollRect.totalCount = 0;
        _view.ic_ShieldedScrollRect.enabled=true;
        _view.ic_ShieldedScrollRect.content.gameObject.SetActive(true);

        _view.VoteTitle.text = R_String.Get(123);
        _view.CancelVote.onClick.AddListener(()=> 
        {
            _view.VoteObj.SetActive(false);
        });

        OpenPartyInfoUI();

        // Plain assignment replaces any handler already set on EventHandler rather than adding to
        // it.
        EventHandler.OnShowForm = OnShowForm;
        EventHandler.OnHideForm = OnHideForm;
    }

    void OnShowForm()
    {
        // Registration happens on show and removal on hide, so IGameListener.OnMessage gets
        // GetGiftLight only while the form is visible.
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.GetGiftLight);
    }

    void OnHideForm()
    {
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.GetGiftLight);
        _view.OnHide();
    }

    void GoBack()
    {
        // Same priority order as the back button in Create, but without the sound; the system back
        // key uses this path.
        if (_view.PartyInfo.activeSelf)
        {
            ChatRoom.Instance.CloseUI();
        }
        else if (_view.ManageRoomInfo.activeSelf)
        {
            ManageRoomCloseClick();
        }
        else if (_view.ChatRoomUIInfo.activeSelf)
        {
            RoomCloseClick();
        }
    }
    
    protected override void OnBackPressed()
    {
        GoBack();
    }

    // 開啟徵藝組織列表
    public void OpenPartyInfoUI()
    {
        _view.TextEmpty.enabled = true;
        _view.MainItem.SetActive(false);
        _view.Open_ChatRoom.transform.gameObject.SetActive(true);
        _view.ic_Management.transform.gameObject.SetActive(false);
        MessageDialog.UI.ic_MarqueeText.gameObject.SetActive(true);
        // These snapshots are what CloseMessageDialog, RoomCloseClick and GiftBtnClick later reset
        // to or offset from.
        LineInitPos = _view.DialogObj.transform.localPosition;
        A3InitPos = _view.ChatRoomUIInfo.transform.localPosition;
        DropdownInitPos = _view.DropdownTemplate.transform.localPosition;

        //進行大廳主房間畫面
        PlayerControl.CurrentControl.Send_GetNewcbParty();
    }

    // 檢察房間名稱
    public bool Check_RoomName(string str)
    {
        // A name that R_Lock.IsContains matches is refused with message 255 and false; any other
        // string, including an empty one, passes.
        if (R_Lock.IsContains(str))
        {
            MessageDialog.Show(255);
            return false;
        }
        return true;
    }

    // +++++++++++++ 取消繪藝堂組織 +++++++++++++ //
    void RoomCancelClick()
    {
        _view.SignupChatRoomName.text = string.Empty;
        _view.SignupChatRoomUI.SetActive(false);
    }

    //確認開設房間
    void RoomOpenClick()
    {
        // The name check runs before the empty check, and the field is cleared only after the
        // check passes, so a refused name stays in the field for editing.
        string str = _view.SignupChatRoomName.text;

        if (!Check_RoomName(str))
        {
            return;
        }

        _view.SignupChatRoomName.text = string.Empty;
        if (!string.IsNullOrEmpty(str))
        {
            PlayerControl.CurrentControl.Send_CreateChatRoom(str);
        }
        else
        {
            MessageDialog.Show(263);
        }
    }

    //關掉繪藝房間
    void RoomCloseClick()
    {
        // Nothing changes unless the confirm callback runs. The callback clears the room list,
        // then sends exit type 2 when the player's CardID matches the room's CardID and type 1
        // otherwise, and resets IsDone and the panel position.
        MessageDialog.Show(257, null, () =>
        {
            _view.ic_ChatRoomScrollRect.totalCount = 0;
            _view.ic_ChatRoomScrollRect.RefillCells(0);

            if (ChatRoom.Instance._ChatRoomInfo.CardID == PlayerControl.CurrentControl.PlayerData.CardID)
            {
                PlayerControl.CurrentControl.Send_ExitChatRoom(2, ChatRoom.Instance._ChatRoomInfo.SN);
            }
            else
            {
                PlayerControl.CurrentControl.Send_ExitChatRoom(1, ChatRoom.Instance._ChatRoomInfo.SN);
            }

            ChatRoom.Instance.IsDone = false;

            _view.ChatRoomUIInfo.transform.localPosition = new Vector3(A3InitPos.x, A3InitPos.y, 0);

            CloseMessageDialog();

        });
    }

    // +++++++++++++ 取消管理 +++++++++++++ //
    void ManageRoomCloseClick()
    {
        _view.ManageRoomInfo.SetActive(false);
        _view.ic_Management.transform.gameObject.SetActive(true);

        _view.UIName.text = R_String.Get(516);
    }

    // +++++++++++++ 開起管理 +++++++++++++ //
    void GetShieldedClick()
    {
        // Only the player whose CardID matches the room's CardID can open management; for anyone
        // else the click does nothing.
        if (ChatRoom.Instance._ChatRoomInfo.CardID == PlayerControl.CurrentControl.PlayerData.CardID)
        {
            _view.TextEmpty2.enabled = true;
            _view.ic_Management.transform.gameObject.SetActive(false);
            PlayerControl.CurrentControl.Send_GetHideData(ChatRoom.Instance._ChatRoomInfo.SN);
        }
    }

    //+++++++++++++++++++屏蔽+++++++++++++++++++++//
    void HideBtnClick()
    {
        // Blocking needs a room with a nonzero SN. A block on the player's own CardID is refused,
        // and any other block is sent with flag 1 only after confirmation.
        if (ChatRoom.Instance._ChatRoomInfo == null)
            return;
        if (ChatRoom.Instance._ChatRoomInfo.SN == 0)
            return;
        if(ChatRoom.Instance._AboutPersonInfo.CardID == PlayerControl.CurrentControl.PlayerData.CardID)
        {
            MessageDialog.Show("不可屏蔽自己");
            return;
        }
        MessageDialog.Show(261 ,null ,()=> 
        {
            _view.AboutPersonInfo.SetActive(false);
            PlayerControl.CurrentControl.Send_SetHide_Someone(ChatRoom.Instance._ChatRoomInfo.SN, ChatRoom.Instance._AboutPersonInfo.CardID, 1);
        });
    }

    //+++++++++++++++++切換追蹤++++++++++++++++++//
    void FollowBtnClick()
    {
        _view.AboutPersonInfo.SetActive(false);
        // Sends the opposite of the person's current IsOn, so each click flips the state; the
        // panel closes before the request is sent.
        PlayerControl.CurrentControl.Send_SetTrack_Someone(ChatRoom.Instance._AboutPersonInfo.CardID, !ChatRoom.Instance._AboutPersonInfo.IsOn);
    }


    //按鈕加入大廳主組織
    void BtnJoinMainChatRoom()
    {
        PlayerControl.CurrentControl.Send_AddChatRoom(1, _MainID);
    }

    // 擴散按鈕 點擊事件
    void GetMyFansList()
    {
        PlayerControl.CurrentControl.Send_GetMyFansList();
    }

    // +++++++++++++ 對話訊息 +++++++++++++ //
    void TalkClick()
    {
        _view.DialogObj.SetActive(true);
    }
    public void CloseMessageDialog()
    {
        //重置訊息為空
        _view.InputMsg.text = string.Empty;

        //重置對話框位置歸零
        _view.DialogObj.transform.localPosition = new Vector3(_view.DialogObj.transform.localPosition.x, LineInitPos.y, 0);

        //關掉對話框
        _view.DialogObj.SetActive(false);

        //關掉擴散朋友
        _view.SpreadObj.SetActive(false);
        // Clearing the fan dropdown and the spread text here means the spread panel opens empty
        // next time.
        _view.ic_Fans.value = 0;
        _view.ic_Fans.ClearOptions();
        _view.InputSpreadMsg.text = string.Empty;
    }

    //發送訊息
    void SendMessage()
    {
        // Every send needs a room with a nonzero SN; otherwise the click is ignored with no sound.
        if (ChatRoom.Instance._ChatRoomInfo == null)
            return;
        if (ChatRoom.Instance._ChatRoomInfo.SN == 0)
            return;

        AudioClipManager.Instance.PlaySound((int)eSoundItem.CancelBotton);

        string ig_MessageStr = _view.InputMsg.text;

        //判破不合法字
        if (!ChatRoom.Instance.Check_Message(ig_MessageStr))
        {
            return;
        }

        // Check_Message runs before this empty check, so empty text still goes through it; if it
        // passes, empty text just closes the dialog.
        if (ig_MessageStr == string.Empty)
        {
            _view.DialogObj.SetActive(false);
            return;
        }

        //進行訊息重複判破
        if (RepeatMessage == ig_MessageStr)
        {
            RepeatNum++;
        }
        else
        {
            RepeatNum = 0;
        }
        RepeatMessage = _view.InputMsg.text;
        _view.InputMsg.text = string.Empty;

        if (RepeatNum >= 3)
        {
            MessageDialog.Show(259);
        }
        else
        {
            PlayerControl.CurrentControl.Send_ChatRoomTalk(ChatRoom.Instance._ChatRoomInfo.SN, ig_MessageStr);

            _view.DialogObj.SetActive(false);
        }

    }

    //發送擴散訊息
    void SendSpreadMessage()
    {
        if (ChatRoom.Instance._FansList.Count == 0)
            return;

        string ig_MessageStr = _view.InputSpreadMsg.text;

        if (R_Lock.IsContains(ig_MessageStr))
        {
            MessageDialog.Show(267);
            return;
        }

        // Dropdown value 0 is treated as no choice; value n picks _FansList[n-1], so value 2 sends
        // to _FansList[1].
        if (ig_MessageStr == string.Empty || _view.ic_Fans.value == 0)
        {
            MessageDialog.Show(269);
            return;
        }

        // Spreading needs at least 10 Diamond. With fewer, a dialog appears and its confirm opens
        // ShopTicketUI, and nothing is sent.
        if (PlayerControl.CurrentControl.PlayerData.Diamond < 10)
        {
            MessageDialog.Show(268, null, ()=>
            {
                UIStation.Class<ShopTicketUI>().Show();
            });
            return;
        }
        PlayerControl.CurrentControl.Send_SetSpreadMsg(ChatRoom.Instance._ChatRoomInfo.SN, ChatRoom.Instance._FansList[_view.ic_Fans.value-1].CardID, ig_MessageStr);

        _view.SpreadObj.SetActive(false);
    }

    //開表符
    void OpenEmoji()
    {
        // Toggles the dialog between LineInitPos.y and 240 units above it. Any y other than
        // exactly LineInitPos.y counts as raised and snaps back to it.
        if (_view.DialogObj.transform.localPosition.y == LineInitPos.y)
        {
            _view.DialogObj.transform.localPosition = new Vector3(_view.DialogObj.transform.localPosition.x, _view.DialogObj.transform.localPosition.y + 240f, 0);
        }
        else
        {
            _view.DialogObj.transform.localPosition = new Vector3(_view.DialogObj.transform.localPosition.x, LineInitPos.y, 0);
        }
    }

    //點選表符
    void ClickEmojiItem(byte idx)
    {
        PlayerControl.CurrentControl.Send_EmoticonsID(ChatRoom.Instance._ChatRoomInfo.SN, idx);
    }

    //自動更新 抽訪客娃娃
    void Update()
    {
        // Runs every frame. _GetTime moves forward only when a draw is actually sent, so with no
        // room set the check passes again on each frame.
        if (DateTime.Now >= _GetTime)
        {
            Send_GetRandomImageDoll();
        }
    }

    //抽訪客娃娃結果
    void Send_GetRandomImageDoll()
    {
        if (ChatRoom.Instance._ChatRoomInfo == null)
            return;
        if (ChatRoom.Instance._ChatRoomInfo.SN == 0)
            return;

        // The timer is pushed ahead before the request is sent, so the next draw comes
        // REGET_SECOND minutes from now.
        _GetTime = DateTime.Now.AddMinutes(REGET_SECOND);
        PlayerControl.CurrentControl.Send_RandomImageDoll(ChatRoom.Instance._ChatRoomInfo.SN);
    }

    /// <summary>
    /// 送禮物
    /// </summary>
    void GiftBtnClick()
    {
        if (ChatRoom.Instance._ChatRoomInfo == null)
            return;
        if (ChatRoom.Instance._ChatRoomInfo.SN == 0)
            return;
        // Raises the room panel 260 units above A3InitPos.y and hides the gift, talk and spread
        // buttons; RoomCloseClick is what restores A3InitPos.
        _view.ChatRoomUIInfo.transform.localPosition = new Vector3(_view.ChatRoomUIInfo.transform.localPosition.x, A3InitPos.y + 260f, 0);
        _view.GiftBton.transform.gameObject.SetActive(false);
        _view.TalkBtn.transform.gameObject.SetActive(false);
        _view.SpreadBtn.transform.gameObject.SetActive(false);
        // The gift goes to the room's CardID, not to any visitor.
        UIStation.Class<GiftUI>().SetShow(ChatRoom.Instance._ChatRoomInfo.CardID, -360);
    }

    //點訪客娃娃
    void ButtonAboutPerson(int idx)
    {
        // idx comes from the ten doll buttons; a press on a slot with no matching entry in
        // _ImageDollItems is ignored, and so is a press on the player's own doll.
        if (ChatRoom.Instance._ImageDollItems == null)
            return;
        if (ChatRoom.Instance._ImageDollItems.Count == 0)
            return;
        if (idx >= ChatRoom.Instance._ImageDollItems.Count)
            return;

        if (ChatRoom.Instance._ImageDollItems[idx].CardID != PlayerControl.CurrentControl.PlayerData.CardID)
        {
            //訪問角色
            PlayerControl.CurrentControl.Send_GetSomeoneInfo(ChatRoom.Instance._ImageDollItems[idx].CardID);
        }
    }

    void IGameListener.OnMessage(int observer)
    {
        // Observers other than GetGiftLight fall through and are ignored.
        switch (observer)
        {
            // The gift light, which this screen asks for in OnShowForm.
            case (int)ClientObserver.GetGiftLight:
                _view.CheckGiftLight();
                break;
        }
    }

    void OnGUI()
    {
        
    }
}
///<summary>確認振動位置</summary> 
public class DollStage
{
    /// <summary>
    /// Plain data holder with no behaviour: Stage and count start at 0, and toRight starts false.
    /// </summary>
    public Vector3 InitPos;
    public Vector3 InitPos2;
    public Vector3 InitPos3;
    public byte Stage = 0;
    public bool toRight; //是否往右
    public int count = 0;
}
