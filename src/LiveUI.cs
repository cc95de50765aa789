/*
 * Drives a live-streaming screen that has three modes: a list of live rooms (hot or tracked tab),
 * a host room that publishes the front camera, and a viewer room that plays the host's video
 * stream. Create wires every button once. OnShowForm binds the Live singleton and opens the list,
 * and InitLiveRoomUI or InitLiveViewerUI switch to a room. Update polls each frame to post camera
 * frames, re-request the doll lists and send the host reward. Camera publishing cycles three
 * render textures keyed by native pointer: the Java publisher hands a used texture id back through
 * onLiveApply, and OnPost renders the camera into the next free texture and passes its id on.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
/// <summary>
/// Implements IGameListener so the client listener can notify it of gift-light events while the
/// form is shown.
/// </summary>
public class LiveUI : UIController, IGameListener
{
    /// <summary>
    /// View component on the prefab that holds every widget; fetched in Create and read by every
    /// handler afterwards.
    /// </summary>
    private LiveView _UI;
    /// <summary>
    /// Assigned from Live.Instance in OnShowForm, not in Create, so the click handlers built in
    /// Create read it at click time and rely on the form having been shown first.
    /// </summary>
    private Live _live;
    /// <summary>
    /// The live-room list; totalCount must be set from the hot or tracked list count before
    /// RefillCells, otherwise it rebuilds with a stale cell count.
    /// </summary>
    LoopVerticalScrollRect ScrollRect;
    /// <summary>
    /// Resting local position of the emoji panel, captured in OnShowForm; the emoji toggle raises
    /// the panel 232 units above it, and RefreshMessage and CloseEmoji put it back.
    /// </summary>
    Vector3 InitPos;
    /// <summary>
    /// Two color codes for the tab labels: index 0 goes on the selected tab and index 1 on the
    /// other, and the two tab handlers swap them.
    /// </summary>
    string[] color = new string[] { "78F0FFFF", "F6C6FFFF" };

    public LiveUI()
    {

    }
    /// <summary>
    /// Runs once and only registers listeners and static texts; the hard-coded indexes expect 2 tab
    /// buttons, 10 emoji buttons, 11 front doll slots (0–10) and 38 back doll slots (0–37),
    /// matching the sizes of _doll_effect_front and _doll_effect_back.
    /// </summary>
    protected override void Create()
    {
        _UI = PrefabObject.GetComponent<LiveView>();
        ScrollRect = _UI.LoopScrollRect_Live;
        _UI.m_BtnText[0].text = R_String.Get(678);
        _UI.m_BtnText[1].text = R_String.Get(679);
        // 按正在直播按鈕
        _UI.m_LiveListBtn[0].onClick.AddListener(() =>
        {
            // Clicking the tab that is already selected returns early, so the list isn't refilled
            // and the label colors aren't rebuilt for nothing.
            if (_live.ClickKind == Live.ToggleClick.Hot_Live)
                return;
            _live.ClickKind = Live.ToggleClick.Hot_Live;
            // ClickKind is switched first, then the count is set, and only then are the cells
            // refilled, so the list rebuilds with the hot list's size.
            ScrollRect.totalCount = _live.LiveList_Hot.Count;
            ScrollRect.RefillCells();
            _UI.EmptyList.text = R_String.Get(681);
            // The empty-list hint is shown only when the hot list has zero entries; its text is
            // swapped to the tab-specific string on every switch.
            _UI.EmptyList.gameObject.SetActive(_live.LiveList_Hot.Count == 0);
            // Selected tab gets color[0] and the other gets color[1], wrapped in rich-text color
            // tags around the localized label.
            _UI.m_BtnText[0].text = string.Format("<color=#{0}>{1}</color>", color[0], R_String.Get(678));
            _UI.m_BtnText[1].text = string.Format("<color=#{0}>{1}</color>", color[1], R_String.Get(679));
        });
        // 按追蹤中按鈕
        _UI.m_LiveListBtn[1].onClick.AddListener(() =>
        {
            // Mirror of the hot-tab handler for the tracked list; the early return skips a refill
            // when this tab is already active.
            if (_live.ClickKind == Live.ToggleClick.Track_Live)
                return;
            _live.ClickKind = Live.ToggleClick.Track_Live;
            ScrollRect.totalCount = _live.LiveList_Track.Count;
            ScrollRect.RefillCells();
            _UI.EmptyList.text = R_String.Get(682);
            _UI.EmptyList.gameObject.SetActive(_live.LiveList_Track.Count == 0);
            // Colors are swapped relative to the hot tab: the tracked label now gets color[0].
            _UI.m_BtnText[0].text = string.Format("<color=#{0}>{1}</color>", color[1], R_String.Get(678));
            _UI.m_BtnText[1].text = string.Format("<color=#{0}>{1}</color>", color[0], R_String.Get(679));
        });
        // 建立直播間
        _UI.CreateBtnText.text = R_String.Get(695);
        _UI.CreateBtn.onClick.AddListener(() =>
        {
            // Creating a room requires the player's IsApplied flag; without it message 401 is
            // shown and the create dialog never opens.
            if (!PlayerControl.CurrentControl.PlayerData.IsApplied)
            {
                MessageDialog.Show(401);
                return;
            }
            // Texts are reset and the title input is cleared before the dialog is shown, so a
            // title typed earlier doesn't carry over.
            InitCreateDialig();
            _UI.CreateDialog.SetActive(true);
        });
        // 取消建立
        _UI.CancelCreate.onClick.AddListener(() => 
        {
            _UI.CreateDialog.SetActive(false);
        });
        // 確定建立直播間
        _UI.ClickCreate.onClick.AddListener(() =>
        {
            // An empty or null title shows message 411 and sends nothing; any other text,
            // including whitespace only, is sent unchanged as the room title.
            if (!string.IsNullOrEmpty(_UI.CreateTitle.text))
            {
                var data = _UI.CreateTitle.text;
                _live.Protocol_CreateLiveRoom(data);
            }
            else
                MessageDialog.Show(411);
        });
        // 開始直播
        _UI.StartLiveBtn.onClick.AddListener(StartLive);
        // 離開直播
        _UI.BackBtn.onClick.AddListener(GoBackClick);
        // 開啟聊天室
        _UI.OpenChatBtn.onClick.AddListener(() =>
        {
            OpenChatDialog();
        });
        // 關閉聊天室
        _UI.CloaeChatBtn.onClick.AddListener(() =>
        {
            // Closing chat hides the panel and reveals the open button; OpenChatDialog does the
            // reverse and also refreshes the messages.
            _UI.ChatObj.SetActive(false);
            _UI.OpenChatBtn.gameObject.SetActive(true);
        });
        // 開啟表情
        _UI.OpenEmojiBtn.onClick.AddListener(() =>
        {
            // Toggles the emoji panel by exact comparison of its y with InitPos.y: at rest it
            // moves up 232 units (for example -400 becomes -168) with x kept and z forced to 0; at
            // any other height it snaps back to InitPos.
            if (_UI.EmojiObj.transform.localPosition.y == InitPos.y)
                _UI.EmojiObj.transform.localPosition = new Vector3(_UI.EmojiObj.transform.localPosition.x, InitPos.y + 232, 0f);
            else
                _UI.EmojiObj.transform.localPosition = InitPos;

        });
        // 送出聊天內容
        _UI.SendMsgBtn.onClick.AddListener(SendMessage);
        // Menu
        _UI.MenuBtn.onClick.AddListener(() => 
        {
            // Flips the menu panel's active state on each click; CloseAllUI forces it closed.
            _UI.MenuObj.SetActive(!_UI.MenuObj.activeSelf);
        });
        // 分享FB
        _UI.FBShare.onClick.AddListener(() =>
        {
            // Sharing is ignored while isCreating is true, that is between StartLive's publisher
            // call and the next OnLiveReply.
            if (isCreating)
                return;
            // Opens the formatted share link with two localized strings and then calls
            // BarManager's CheckAndSend.
            Application.OpenURL(string.Format(CStr.LineShareLink, R_String.Get(925), R_String.Get(926)));
            BarManager.Instance.CheckAndSend();
        });
        // 檢舉
        _UI.ReportBtn.onClick.AddListener(() =>
        {
            // Reports the current host, using the host's CardID and nickname.
            CommonFunction.MailInform(_live.LiveMaster.CardID, _live.LiveMaster.LiveListData.NickName);
        });
        // 系統設定
        _UI.SystemBtn.onClick.AddListener(() =>
        {
            UIStation.Class<SystemPreferenceUI>().Show();
        });
        // 丟出表情
        _UI.Emoji[0].onClick.AddListener(() =>
        {
            // The ten emoji buttons map button index i to emoji id i + 1, so ids 1 through 10 are
            // sent.
            SendEmojiIcon(1);
        });
        _UI.Emoji[1].onClick.AddListener(() =>
        {
            SendEmojiIcon(2);
        });
        _UI.Emoji[2].onClick.AddListener(() =>
        {
            SendEmojiIcon(3);
        });
        _UI.Emoji[3].onClick.AddListener(() =>
        {
            SendEmojiIcon(4);
        });
        _UI.Emoji[4].onClick.AddListener(() =>
        {
            SendEmojiIcon(5);
        });
        _UI.Emoji[5].onClick.AddListener(() =>
        {
            SendEmojiIcon(6);
        });
        _UI.Emoji[6].onClick.AddListener(() =>
        {
            SendEmojiIcon(7);
        });
        _UI.Emoji[7].onClick.AddListener(() =>
        {
            SendEmojiIcon(8);
        });
        _UI.Emoji[8].onClick.AddListener(() =>
        {
            SendEmojiIcon(9);
        });
        _UI.Emoji[9].onClick.AddListener(() =>
        {
            SendEmojiIcon(10);
        });

        // 資料面板
        _UI.ShieldRule.text = R_String.Get(688);
        _UI.FrameTitle.text = R_String.Get(690);    // 玩家資料
        _UI.ShieldNoText.text = R_String.Get(518);  // 無屏蔽人
        // 追蹤
        _UI.FrameTrackBtn.onClick.AddListener(FrameTrackClick);
        // 屏蔽
        _UI.FrameShieldBtn.onClick.AddListener(ShieldSomeone);
        // 關閉資料面板
        _UI.FrameBGBtn.onClick.AddListener(CloseDataFrame);
        // 開啟管理面板
        _UI.ManagerBtn.onClick.AddListener(() =>
        {
            // Only asks the server for the shield list; this handler doesn't open the manager
            // panel, OpenManagerUI does that.
            _live.Protocol_OpenShieldList();
        });

        // Both scroll rects are enabled here once; their contents are filled later by
        // RefreshMessage and RefillShieldGrid.
        _UI.ChatScrollRect.enabled = true;
        _UI.ShieldScrollRect.enabled = true;
        // 女郎點擊
        _UI.ic_Doll_Pic_Front[0].GetComponent<Button>().onClick.AddListener(() =>
        {
            // Each front picture button passes its own index 0–10 to ButtonAboutFrontPerson, which
            // reads Front_List at that index.
            ButtonAboutFrontPerson(0);
        });
        // 女郎點擊
        _UI.ic_Doll_Pic_Front[1].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutFrontPerson(1);
        });
        // 女郎點擊
        _UI.ic_Doll_Pic_Front[2].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutFrontPerson(2);
        });
        _UI.ic_Doll_Pic_Front[3].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutFrontPerson(3);
        });
        _UI.ic_Doll_Pic_Front[4].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutFrontPerson(4);
        });
        _UI.ic_Doll_Pic_Front[5].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutFrontPerson(5);
        });
        _UI.ic_Doll_Pic_Front[6].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutFrontPerson(6);
        });
        _UI.ic_Doll_Pic_Front[7].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutFrontPerson(7);
        });
        _UI.ic_Doll_Pic_Front[8].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutFrontPerson(8);
        });
        _UI.ic_Doll_Pic_Front[9].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutFrontPerson(9);
        });
        _UI.ic_Doll_Pic_Front[10].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutFrontPerson(10);
        });

        // 女郎點擊
        _UI.ic_Doll_Pic_Back[0].GetComponent<Button>().onClick.AddListener(() =>
        {
            // Each back picture button passes its own index 0–37 to ButtonAboutBackPerson, which
            // reads Back_List at that index.
            ButtonAboutBackPerson(0);
        });
        // 女郎點擊
        _UI.ic_Doll_Pic_Back[1].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(1);
        });
        // 女郎點擊
        _UI.ic_Doll_Pic_Back[2].GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(2);
        });
        _UI.ic_Doll_Pic_Back[3].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(3);
        });
        _UI.ic_Doll_Pic_Back[4].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(4);
        });
        _UI.ic_Doll_Pic_Back[5].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(5);
        });
        _UI.ic_Doll_Pic_Back[6].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(6);
        });
        _UI.ic_Doll_Pic_Back[7].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(7);
        });
        _UI.ic_Doll_Pic_Back[8].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(8);
        });
        _UI.ic_Doll_Pic_Back[9].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(9);
        });
        _UI.ic_Doll_Pic_Back[10].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(10);
        });
        _UI.ic_Doll_Pic_Back[11].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(11);
        });
        _UI.ic_Doll_Pic_Back[12].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(12);
        });
        _UI.ic_Doll_Pic_Back[13].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(13);
        });
        _UI.ic_Doll_Pic_Back[14].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(14);
        });
        _UI.ic_Doll_Pic_Back[15].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(15);
        });
        _UI.ic_Doll_Pic_Back[16].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(16);
        });
        _UI.ic_Doll_Pic_Back[17].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(17);
        });
        _UI.ic_Doll_Pic_Back[18].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(18);
        });
        _UI.ic_Doll_Pic_Back[19].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(19);
        });
        _UI.ic_Doll_Pic_Back[20].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(20);
        });
        _UI.ic_Doll_Pic_Back[21].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(21);
        });
        _UI.ic_Doll_Pic_Back[22].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(22);
        });
        _UI.ic_Doll_Pic_Back[23].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(23);
        });
        _UI.ic_Doll_Pic_Back[24].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(24);
        });
        _UI.ic_Doll_Pic_Back[25].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(25);
        });
        _UI.ic_Doll_Pic_Back[26].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(26);
        });
        _UI.ic_Doll_Pic_Back[27].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(27);
        });
        _UI.ic_Doll_Pic_Back[28].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(28);
        });
        _UI.ic_Doll_Pic_Back[29].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(29);
        });
        _UI.ic_Doll_Pic_Back[30].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(30);
        });
        _UI.ic_Doll_Pic_Back[31].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(31);
        });
        _UI.ic_Doll_Pic_Back[32].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(32);
        });
        _UI.ic_Doll_Pic_Back[33].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(33);
        });
        _UI.ic_Doll_Pic_Back[34].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(34);
        });
        _UI.ic_Doll_Pic_Back[35].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(35);
        });
        _UI.ic_Doll_Pic_Back[36].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(36);
        });
        _UI.ic_Doll_Pic_Back[37].GetComponent<Button>().onClick.AddListener(() =>
        {
            ButtonAboutBackPerson(37);
        });

        // Runs when a front effect slot finishes loading: the previous instance in this index is
        // destroyed immediately, then a new one is instantiated under the slot with local
        // placement kept (worldPositionStays false). If slot.Prefab is null the old effect is
        // still removed and nothing replaces it. Each of the 11 front and 38 back handlers writes
        // only its own array index.
        _UI.ic_Doll_Effect_Front[0].OnCompleted = (slot) =>
        {
            if (_doll_effect_front[0])
            {
                DestroyImmediate(_doll_effect_front[0]);
            }
            if (slot.Prefab)
            {
                _doll_effect_front[0] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Front[1].OnCompleted = (slot) =>
        {
            if (_doll_effect_front[1])
            {
                DestroyImmediate(_doll_effect_front[1]);
            }
            if (slot.Prefab)
            {
                _doll_effect_front[1] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Front[2].OnCompleted = (slot) =>
        {
            if (_doll_effect_front[2])
            {
                DestroyImmediate(_doll_effect_front[2]);
            }
            if (slot.Prefab)
            {
                _doll_effect_front[2] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Front[3].OnCompleted = (slot) =>
        {
            if (_doll_effect_front[3])
            {
                DestroyImmediate(_doll_effect_front[3]);
            }
            if (slot.Prefab)
            {
                _doll_effect_front[3] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Front[4].OnCompleted = (slot) =>
        {
            if (_doll_effect_front[4])
            {
                DestroyImmediate(_doll_effect_front[4]);
            }
            if (slot.Prefab)
            {
                _doll_effect_front[4] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Front[5].OnCompleted = (slot) =>
        {
            if (_doll_effect_front[5])
            {
                DestroyImmediate(_doll_effect_front[5]);
            }
            if (slot.Prefab)
            {
                _doll_effect_front[5] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Front[6].OnCompleted = (slot) =>
        {
            if (_doll_effect_front[6])
            {
                DestroyImmediate(_doll_effect_front[6]);
            }
            if (slot.Prefab)
            {
                _doll_effect_front[6] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Front[7].OnCompleted = (slot) =>
        {
            if (_doll_effect_front[7])
            {
                DestroyImmediate(_doll_effect_front[7]);
            }
            if (slot.Prefab)
            {
                _doll_effect_front[7] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Front[8].OnCompleted = (slot) =>
        {
            if (_doll_effect_front[8])
            {
                DestroyImmediate(_doll_effect_front[8]);
            }
            if (slot.Prefab)
            {
                _doll_effect_front[8] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Front[9].OnCompleted = (slot) =>
        {
            if (_doll_effect_front[9])
            {
                DestroyImmediate(_doll_effect_front[9]);
            }
            if (slot.Prefab)
            {
                _doll_effect_front[9] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Front[10].OnCompleted = (slot) =>
        {
            if (_doll_effect_front[10])
            {
                DestroyImmediate(_doll_effect_front[10]);
            }
            if (slot.Prefab)
            {
                _doll_effect_front[10] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };

        // Same replace-on-load logic as the front slots, applied to back slot 0 and stored in
        // _doll_effect_back[0]; the following 37 handlers repeat it for their own index.
        _UI.ic_Doll_Effect_Back[0].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[0])
            {
                DestroyImmediate(_doll_effect_back[0]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[0] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[1].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[1])
            {
                DestroyImmediate(_doll_effect_back[1]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[1] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[2].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[2])
            {
                DestroyImmediate(_doll_effect_back[2]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[2] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[3].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[3])
            {
                DestroyImmediate(_doll_effect_back[3]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[3] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[4].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[4])
            {
                DestroyImmediate(_doll_effect_back[4]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[4] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[5].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[5])
            {
                DestroyImmediate(_doll_effect_back[5]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[5] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[6].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[6])
            {
                DestroyImmediate(_doll_effect_back[6]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[6] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[7].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[7])
            {
                DestroyImmediate(_doll_effect_back[7]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[7] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[8].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[8])
            {
                DestroyImmediate(_doll_effect_back[8]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[8] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[9].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[9])
            {
                DestroyImmediate(_doll_effect_back[9]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[9] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[10].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[10])
            {
                DestroyImmediate(_doll_effect_back[10]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[10] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[11].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[11])
            {
                DestroyImmediate(_doll_effect_back[11]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[11] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[12].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[12])
            {
                DestroyImmediate(_doll_effect_back[12]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[12] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[13].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[13])
            {
                DestroyImmediate(_doll_effect_back[13]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[13] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[14].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[14])
            {
                DestroyImmediate(_doll_effect_back[14]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[14] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[15].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[15])
            {
                DestroyImmediate(_doll_effect_back[15]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[15] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[16].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[16])
            {
                DestroyImmediate(_doll_effect_back[16]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[16] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[17].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[17])
            {
                DestroyImmediate(_doll_effect_back[17]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[17] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[18].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[18])
            {
                DestroyImmediate(_doll_effect_back[18]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[18] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[19].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[19])
            {
                DestroyImmediate(_doll_effect_back[19]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[19] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[20].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[20])
            {
                DestroyImmediate(_doll_effect_back[20]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[20] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[21].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[21])
            {
                DestroyImmediate(_doll_effect_back[21]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[21] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[22].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[22])
            {
                DestroyImmediate(_doll_effect_back[22]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[22] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[23].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[23])
            {
                DestroyImmediate(_doll_effect_back[23]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[23] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[24].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[24])
            {
                DestroyImmediate(_doll_effect_back[24]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[24] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[25].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[25])
            {
                DestroyImmediate(_doll_effect_back[25]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[25] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[26].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[26])
            {
                DestroyImmediate(_doll_effect_back[26]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[26] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[27].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[27])
            {
                DestroyImmediate(_doll_effect_back[27]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[27] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[28].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[28])
            {
                DestroyImmediate(_doll_effect_back[28]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[28] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[29].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[29])
            {
                DestroyImmediate(_doll_effect_back[29]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[29] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[30].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[30])
            {
                DestroyImmediate(_doll_effect_back[30]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[30] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[31].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[31])
            {
                DestroyImmediate(_doll_effect_back[31]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[31] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[32].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[32])
            {
                DestroyImmediate(_doll_effect_back[32]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[32] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[33].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[33])
            {
                DestroyImmediate(_doll_effect_back[33]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[33] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[34].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[34])
            {
                DestroyImmediate(_doll_effect_back[34]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[34] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[35].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[35])
            {
                DestroyImmediate(_doll_effect_back[35]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[35] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[36].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[36])
            {
                DestroyImmediate(_doll_effect_back[36]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[36] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        _UI.ic_Doll_Effect_Back[37].OnCompleted = (slot) =>
        {
            if (_doll_effect_back[37])
            {
                DestroyImmediate(_doll_effect_back[37]);
            }
            if (slot.Prefab)
            {
                _doll_effect_back[37] = Instantiate(slot.Prefab, slot.transform, false);
            }
        };
        // 送禮
        _UI.GiftBtn.onClick.AddListener(ShowGift);
        // 追蹤
        _UI.TrackBtn.onClick.AddListener(TrackMaster);

        // Subscribed here once; OnShowForm removes and re-adds it so only one subscription stays
        // active, and OnHideForm removes it.
        MatchManager.Instance.OpenEvent += MatchUIOpenEvent;

        // 投票按鈕
        _UI.VoteTitle.text = R_String.Get(123);
        _UI.VoteBtn.onClick.AddListener(VoteMaster);
        _UI.CancelVote.onClick.AddListener(() =>
        {
            _UI.VoteObj.SetActive(false);
        });
        _UI.SendVote.onClick.AddListener(() =>
        {
            // Uses game-information row 1 for the vote index, sends the vote for the host, records
            // it locally, and plays the click sound; the vote dialog stays open until VoteSuccess
            // closes it.
            R_GameInfomation gameInf = TableData.GetData<R_GameInfomation>(1);
            PlayerControl.CurrentControl.SendVote(_live.LiveMaster.CardID, gameInf.Index);
            // Add Vote Information
            RecordVoting.Instance.AddVotingInfo(_live.LiveMaster.CardID, _live.LiveMaster.LiveListData.FBID, _live.LiveMaster.LiveListData.NickName);
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        });
        // The show and hide hooks bind and unbind _live-dependent listeners each time the form
        // becomes visible or hidden.
        EventHandler.OnShowForm = OnShowForm;
        EventHandler.OnHideForm = OnHideForm;
    }

    private void OnShowForm()
    {
        // Rebinds to the current Live singleton before OpenLiveList, which reads its lists.
        _live = Live.Instance;
        OpenLiveList();
        // Captured on each show; every later reset of the emoji panel returns it to this position.
        InitPos = _UI.EmojiObj.transform.localPosition;
        // While shown, gift-light notifications arrive through IGameListener.OnMessage; OnHideForm
        // removes this registration.
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.GetGiftLight);
        // Removing before adding keeps exactly one handler even though Create has already
        // subscribed once.
        MatchManager.Instance.OpenEvent -= MatchUIOpenEvent;
        MatchManager.Instance.OpenEvent += MatchUIOpenEvent;
    }

    /// <summary>
    /// The match event is subscribed again on every show, and removed here on every hide.
    /// </summary>
    private void OnHideForm()
    {
        // Matches the AddListener call in OnShowForm so no notifications reach a hidden form.
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.GetGiftLight);
        MatchManager.Instance.OpenEvent -= MatchUIOpenEvent;
    }

    /// <summary>
    /// The device back key takes the same path as the on-screen back button.
    /// </summary>
    protected override void OnBackPressed()
    {
        GoBackClick();
    }
    /// <summary>
    /// Back is handled in priority order: an open shield panel is closed alone and the title
    /// restored, then any GiftUI is sent back, then the step depends on the current mode.
    /// </summary>
    void GoBackClick()
    {
        if (_UI.ShieldUI.activeSelf)
        {
            _UI.ShieldUI.SetActive(false);
            _UI.ManagerBtn.gameObject.SetActive(true);
            _UI.Title.text = R_String.Get(683);
            return;
        }
        if (UIStation.Exist<GiftUI>())
        {
            UIStation.Class<GiftUI>().GoBack();
        }
        // In list mode the whole live UI is closed through Live.
        if (_UIType == UIType.LiveList)
        {
            _live.CloseUI();
        }
        else if (_UIType == UIType.LiveRoom)
        {
            // Leaving the room is blocked with message 451 while the publisher is still creating
            // the stream.
            if (isCreating)
            {
                MessageDialog.Show(451);
                return;
            }
            // When the room isn't done yet, leaving needs no confirmation: data is cleared, the
            // list is requested, the webcam stops, and the camera canvas is hidden with its render
            // target detached.
            if (!_live.LiveRoomDone)
            {
                Live.Instance.ClearData();
                Live.Instance.Protocol_OpenLiveUI();
                // Camera關閉
                if (webTex)
                {
                    webTex.Stop();
                }
                // Hierarchy 2 is the camera layer InitCamera turns on; both its canvas and target
                // texture are reset so it stops rendering into the released texture.
                UGUI.Hierarchies[2].canvas.gameObject.SetActive(false);
                UGUI.Hierarchies[2].camera.targetTexture = null;
                return;
            }
            // A host is asked to confirm before EndLive. A viewer confirms leaving, and the video
            // stops only once the dialog is confirmed.
            if (_live.IsMaster)
                MessageDialog.Show(409, null, new MessageDialog.DialogCommand(EndLive));
            else
            {
                // Viewer path sends room action 1 and stops the video only inside the dialog
                // command, so cancelling leaves playback running.
                MessageDialog.Show(406, null, new MessageDialog.DialogCommand(() =>
                {
                    _live.Protocol_LiveRoomAction(1);
                    _UI.MediaPlayerCtrl.Stop();// YoutubeVideo
                }));
            }
        }
    }

    /// <summary>
    /// Per-frame poller: shows the dropped-frame count, posts a camera frame when one is pending,
    /// re-requests the doll lists on a timer, and sends the host reward once.
    /// </summary>
    void Update()
    {
        // Camera 丟Frame問題
        if (dropnum > 0)
        {
            // Only updates the status text; nothing here resets dropnum, StartLive does.
            sinfo = "drop frames: " + dropnum.ToString();
        }
        // waitDrop is set by StartLive and by each onLiveApply callback, so at most one frame is
        // posted per callback.
        if (waitDrop && _UIType == UIType.LiveRoom)
        {
            OnPost();
        }
        // 重取女郎時間到
        if (_UIType == UIType.LiveRoom && DateTime.Now >= _GetTime && _live.LiveRoomDone)
        {
            // _GetTime starts at MinValue, so the first request fires on the first frame the room
            // is done; RequestDoll then pushes the next one 5 minutes ahead.
            RequestDoll();
        }
        // 取主播協助獎勵
        if (_UIType == UIType.LiveRoom && _live.IsMaster && !IsSendReward && DateTime.Now >= _GetRewardTime && _live.LiveRoomDone)
        {
            // SendReward sets IsSendReward, so this fires at most once per flag reset; if
            // GetRewardTime was never called, _GetRewardTime is MinValue and the reward is sent on
            // the first qualifying frame.
            SendReward();
        }
    }

    #region 直播列表
    /// <summary>
    /// Resets the screen to list mode with the hot tab selected, mirroring the hot-tab click
    /// handler but without its early return.
    /// </summary>
    private void OpenLiveList()
    {
        CloseAllUI();
        _UI.CreateBtn.gameObject.SetActive(true);
        _UI.LiveListSelf.gameObject.SetActive(true);
        _live.ClickKind = Live.ToggleClick.Hot_Live;
        ScrollRect.totalCount = _live.LiveList_Hot.Count;
        ScrollRect.RefillCells();
        _UI.EmptyList.text = R_String.Get(681);
        _UI.EmptyList.gameObject.SetActive(_live.LiveList_Hot.Count == 0);
        _UI.Title.text = R_String.Get(671); //正在直播
        _UIType = UIType.LiveList;
    }
    /// <summary>
    /// Fills the create dialog's static texts and empties the title input each time it opens.
    /// </summary>
    void InitCreateDialig()
    {
        _UI.DialogTitle.text = R_String.Get(672);
        _UI.InputText.text = R_String.Get(673);
        _UI.RuleText.text = R_String.Get(675);
        _UI.CancelText.text = R_String.Get(676);
        _UI.ClickCreateText.text = R_String.Get(677);
        _UI.CreateTitle.text = string.Empty;
    }
    /// <summary>
    /// Current screen mode; none is only held between CloseAllUI and the next mode setup.
    /// </summary>
    private enum UIType
    {
        none,
        LiveList,
        LiveRoom,
    }
    /// <summary>
    /// Defaults to none; Update, GoBackClick and MatchUIOpenEvent all branch on it.
    /// </summary>
    UIType _UIType;

    #endregion

    #region 直播室
    /// <summary>
    /// Hides every panel and returns to mode none before a new mode is set up, so nothing from the
    /// previous mode remains visible. It also stops frame posting by clearing waitDrop, empties the
    /// doll slots and chat list, and stops the video, but it leaves the webcam running.
    /// </summary>
    private void CloseAllUI()
    {
        _UIType = UIType.none;
        _UI.LiveListSelf.SetActive(false);
        _UI.LiveRoomSelf.SetActive(false);
        _UI.CreateBtn.gameObject.SetActive(false);
        _UI.ManagerBtn.gameObject.SetActive(false);
        _UI.MenuBtn.gameObject.SetActive(false);
        _UI.MenuObj.SetActive(false);
        _UI.CreateDialog.SetActive(false);
        // Camera
        waitDrop = false;
        _UI.FrameObj.SetActive(false);
        _UI.ChatObj.SetActive(false);
        _UI.ShieldUI.SetActive(false);
        _UI.VoteBtn.gameObject.SetActive(false);
        InitDoll();
        // Setting the count to zero before refilling empties the chat list instead of keeping old
        // cells.
        _UI.ChatScrollRect.totalCount = 0;
        _UI.ChatScrollRect.RefillCells();
        _UI.MediaPlayerCtrl.Stop();// YoutubeVideo
    }
    /// <summary>
    /// Host room setup; the order matters: CloseAllUI resets mode and panels, InitCamera builds the
    /// textures and webcam, then SetLiveUI switches to LiveRoom mode.
    /// </summary>
    public void InitLiveRoomUI()
    {
        CloseAllUI();
        RenderShare.LogingUIisSet = true;
        InitCamera();
        SetLiveUI();
    }
    /// <summary>
    /// Host layout: vote, track and gift are hidden, the start button and manager button are shown,
    /// and the camera image replaces the video view.
    /// </summary>
    void SetLiveUI()
    {
        _UI.LiveRoomSelf.SetActive(true);
        _UI.FBShare.gameObject.SetActive(true);
        _UI.VoteBtn.gameObject.SetActive(false);
        _UI.TrackBtn.gameObject.SetActive(false);
        _UI.GiftBtn.gameObject.SetActive(false);
        _UI.StartLiveBtn.gameObject.SetActive(true);

        _UI.YoutubeObj.gameObject.SetActive(false);
        _UI.CameraImg.gameObject.SetActive(true);
        _UI.ManagerBtn.gameObject.SetActive(true);
        _UIType = UIType.LiveRoom;
        _UI.Title.text = R_String.Get(683);
        _UI.ChatObj.SetActive(true);
        _UI.OpenChatBtn.gameObject.SetActive(false);
        // Called after ChatObj is activated because RefreshMessage returns early while the chat
        // panel is inactive.
        RefreshMessage();
        _UI.StartLiveText.text = R_String.Get(696);
    }
    /// <summary>
    /// Requests the live list first and then clears the room data.
    /// </summary>
    private void LeaveLiveRoom()
    {
        _live.Protocol_OpenLiveUI();
        _live.ClearData();
    }
    #endregion

    #region 觀眾頁面
    /// <summary>
    /// Viewer room setup; the video coroutine runs on App.Behaviour instead of this component.
    /// </summary>
    public void InitLiveViewerUI()
    {
        CloseAllUI();
        SetLiveViewerUI();
        MessageDialog.Show(404);
        App.Behaviour.StartCoroutine(Process_YoutubeVedio());
    }
    // 取影片網址
    public void RefreshYoutubeVideo()
    {
        // Waits 10 seconds through WaitSec, then runs the whole video-loading coroutine again.
        App.Behaviour.StartCoroutine(WaitSec());
    }
    IEnumerator WaitSec()
    {
        yield return new WaitForSeconds(10f);
        App.Behaviour.StartCoroutine(Process_YoutubeVedio());
    }
    /// <summary>
    /// Viewer layout: the track button appears only when the host isn't tracked yet, the title is
    /// formatted with the host's nickname, and the doll slots are filled from the current lists.
    /// </summary>
    void SetLiveViewerUI()
    {
        _UI.LiveRoomSelf.SetActive(true);
        _UI.FBShare.gameObject.SetActive(true);
        _UI.VoteBtn.gameObject.SetActive(true);
        _UI.TrackBtn.gameObject.SetActive(!_live.LiveMaster.IsTrack);
        _UI.GiftBtn.gameObject.SetActive(true);
        _UI.StartLiveBtn.gameObject.SetActive(false);
        // YoutubeVideo
        _UI.YoutubeObj.gameObject.SetActive(true);
        _UI.CameraImg.gameObject.SetActive(false);
        _UI.MenuBtn.gameObject.SetActive(true);
        _UIType = UIType.LiveRoom;
        _UI.Title.text = string.Format(R_String.Get(684), _live.LiveMaster.LiveListData.NickName);
        _UI.ChatObj.SetActive(true);
        _UI.OpenChatBtn.gameObject.SetActive(false);
        RefreshMessage();
        RefreshDoll();
    }
    //-YoutubeVideo
    bool VideoIsReady;
    /// <summary>
    /// Does nothing when the host has no UrlID. RequestVideo runs on a delegate through BeginInvoke
    /// while the coroutine yields once per frame until it completes, so resolving the stream
    /// address doesn't stall the main thread. After that it either loads the video with its
    /// callbacks or clears the image and shows a message.
    /// </summary>
    IEnumerator Process_YoutubeVedio()
    {
        if (!string.IsNullOrEmpty(_live.LiveMaster.UrlID))
        {
            _UI.MediaPlayerCtrl.enabled = true;
            Action mvoid = new Action(RequestVideo);
            IAsyncResult result = mvoid.BeginInvoke(null, null);
            if (result != null)
            {
                while (!result.IsCompleted)
                {
                    yield return null;
                }
                // EndInvoke rethrows any exception raised inside RequestVideo, which ends the
                // coroutine before DownloadUrl is read.
                mvoid.EndInvoke(result);
                if (!string.IsNullOrEmpty(_live.LiveMaster.DownloadUrl))
                {
                    // On the first frame the target image is made visible and resized to the
                    // video; if the match UI is already ready, playback stops right away.
                    _UI.MediaPlayerCtrl.OnVideoFirstFrameReady = () =>
                    {
                        VideoIsReady = true;
                        _UI.MediaPlayerCtrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.white;
                        CheckVideoSize();
                        var matchUI = UIStation.Class<MatchUI>();
                        if (matchUI.IsReady)
                        {
                            _UI.MediaPlayerCtrl.Stop();
                        }
                    };
                    _UI.MediaPlayerCtrl.OnEnd = () =>
                    {
                    };
                    // On a playback error the image is cleared and both error codes are logged as
                    // integers.
                    _UI.MediaPlayerCtrl.OnVideoError = (errorCode, errorCodeExtra) =>
                    {
                        _UI.MediaPlayerCtrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.clear;
                        CommonFunction.DebugError(string.Format("影片錯誤：{0}, {1}", (int)errorCode, (int)errorCodeExtra));
                    };
                    _UI.YoutubeObj.SetActive(true);
                    _UI.MediaPlayerCtrl.Load(_live.LiveMaster.DownloadUrl);
                    _UI.MediaPlayerCtrl.enabled = true;
                }
                else
                {
                    _UI.MediaPlayerCtrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.clear;
                    if(string.IsNullOrEmpty(_live.LiveMaster.DownloadUrl))
                        MessageDialog.Show("影片網址為空");
                }
            }
            else {
                _UI.MediaPlayerCtrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.clear;
                MessageDialog.Show("影片處理過程中有問題");
            }
        }
    }
    /// <summary>
    /// Resolves the stream address only when none is cached, so a repeated load reuses the earlier
    /// DownloadUrl.
    /// </summary>
    void RequestVideo()
    {
        if (string.IsNullOrEmpty(_live.LiveMaster.DownloadUrl))
        {
            _live.LiveMaster.DownloadUrl = _UI.YoutubeVideo.RequestStreamVideo(_live.LiveMaster.UrlID);
        }
    }
    /// <summary>
    /// Fits the video into a 460×620 box using scale = height / width. Portrait (scale &gt; 1)
    /// scales x down: 720×1280 gives 1.778, so x = 1 / 1.778 = 0.5625. Landscape scales y down and
    /// stretches the box height: 1280×720 gives y = 0.5625 and height 620 / 0.5625 ≈ 1102.
    /// </summary>
    void CheckVideoSize()
    {
        // Scale is reset to 1 first because the lines below read localScale.x and .y, and old
        // values would otherwise compound on each call.
        _UI.Video.transform.localScale = new Vector3(1f, 1f, 1f);
        int _iVideoWidth = _UI.MediaPlayerCtrl.GetVideoWidth();
        int _iVideoHeight = _UI.MediaPlayerCtrl.GetVideoHeight();
        float _iVideoScale = (_iVideoHeight / (float)_iVideoWidth);
        _UI.Video.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(460, 620);
        if (_iVideoScale > 1)
        {
            _UI.MediaPlayerCtrl.m_ScaleValue = MediaPlayerCtrl.MEDIA_SCALE.SCALE_Y_TO_X;
            _UI.Video.transform.localScale = new Vector3(_UI.Video.transform.localScale.y / _iVideoScale, _UI.Video.transform.localScale.y, _UI.Video.transform.localScale.z);
        }
        else
        {
            _UI.MediaPlayerCtrl.m_ScaleValue = MediaPlayerCtrl.MEDIA_SCALE.SCALE_X_TO_Y;
            _UI.Video.transform.localScale = new Vector3(_UI.Video.transform.localScale.x, _UI.Video.transform.localScale.x * _iVideoScale, _UI.Video.transform.localScale.z);
            _UI.Video.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(460, 620 / _UI.Video.transform.localScale.y);
        }
        _UI.MediaPlayerCtrl.Resize();
    }
    //-end



    void ShowGift()
    {
        _UI.ChatObj.SetActive(false);
        CloseEmoji();
        UIStation.Class<GiftUI>().SetShow(_live.LiveMaster.CardID, 0);
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }
    /// <summary>
    /// Sends the negation of the host's current track state; untracking needs confirmation through
    /// message 11, and tracking is sent at once.
    /// </summary>
    void TrackMaster()
    {
        if (_live.LiveMaster.IsTrack)
        {
            MessageDialog.Show(11, () =>
            {
                CommonObject<Character>.Object.Send_SetTrack(_live.LiveMaster.CardID, !_live.LiveMaster.IsTrack);
            });
        }
        else
        {
            CommonObject<Character>.Object.Send_SetTrack(_live.LiveMaster.CardID, !_live.LiveMaster.IsTrack);
        }
    }
    /// <summary>
    /// Checks the vote conditions in order, and the first failure shows its message and returns:
    /// phone account tied, start time, end time, already voted, ticket obtained, ticket count zero.
    /// Only when all pass does the vote dialog open with the current ticket count.
    /// </summary>
    void VoteMaster()
    {
        R_GameInfomation gameInf = TableData.GetData<R_GameInfomation>(1);
        // Both bounds are built from table fields at whole hours; the DateTime constructor throws
        // if any field is out of range.
        System.DateTime voteStart = new System.DateTime(gameInf.TicketTimeSYY, gameInf.TicketTimeSMM, gameInf.TicketTimeSDD, gameInf.TicketTimeSHH, 0, 0);
        System.DateTime voteEnd = new System.DateTime(gameInf.TicketTimeEYY, gameInf.TicketTimeEMM, gameInf.TicketTimeEDD, gameInf.TicketTimeEHH, 0, 0);

        string[] str = new string[1];
        if (!CommonObject<PhoneLogin>.Object.AccountIsTied)
        {
            MessageDialog.Show(101, null, () => 
            {
                CommonObject<PhoneLogin>.Object.OpenUI(null);
            });
            return;
        }
        if (PlayerControl.CurrentControl.ServerTime < voteStart)
        {
            MessageDialog.Show(119); return;
        }
        else if (PlayerControl.CurrentControl.ServerTime > voteEnd)
        {
            MessageDialog.Show(153); return;
        }
        if (PersonalStage.Instance.CheckIsVoted(1, _live.LiveMaster.CardID))
        {
            MessageDialog.Show(114); return;
        }
        if (!ShopTicketManager.Instance.HasGetTicket(0))
        {
            MessageDialog.Show(115, null, () => { UIStation.Class<ShopTicketUI>().Show(); });
            return;
        }
        // Reached only when the ticket was obtained, so this reports a zero count of the ticket
        // mark.
        if (PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount(gameInf.TicketMark) == 0 && ShopTicketManager.Instance.HasGetTicket(0))
        {
            MessageDialog.Show(116); return;
        }
        str[0] = PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount(gameInf.TicketMark).ToString();
        // A ServerTime exactly equal to voteEnd passes the earlier greater-than test but fails
        // this one, so it falls to message 119.
        if (PlayerControl.CurrentControl.ServerTime >= voteStart && PlayerControl.CurrentControl.ServerTime < voteEnd)
        {
            _UI.VoteObj.SetActive(true);
            // The one-element array supplies the ticket count as {0} in the localized format.
            _UI.VoteContend.text = string.Format(R_String.Get(124), str);
        }
        else
            MessageDialog.Show(119);
    }
    /// <summary>
    /// Closes the vote dialog, shows the success message, and posts a localized line to chat.
    /// </summary>
    public void VoteSuccess()
    {
        _UI.VoteObj.SetActive(false);
        MessageDialog.Show(118);
        _live.Protocol_AddMessage(R_String.Get(698));
    }
    /// <summary>
    /// InitDoll hides every slot, then the first N front and back slots are filled from Front_List
    /// and Back_List. Front_List must hold at most 11 entries and Back_List at most 38, the slot
    /// counts. LoadParticle then drives the OnCompleted handlers set in Create.
    /// </summary>
    public void RefreshDoll()
    {
        InitDoll();
        R_Doll _dollData;
        for (int i = 0; i < _live.Front_List.Count; i++)
        {
            _UI.ic_Doll_Front[i].SetActive(true);
            _UI.ic_Doll_Pic_Front[i].LoadDoll(_live.Front_List[i].No);
            // The second picture is shown only when Applied equals 1.
            _UI.ic_Doll_Pic2_Front[i].gameObject.SetActive(_live.Front_List[i].Applied == 1);
            _UI.ic_Doll_Name_Front[i].text = _live.Front_List[i].NickName;
            _dollData = TableData.GetData<R_Doll>(_live.Front_List[i].No);
            int code;
            // A doll number with no table row loads effect code 0.
            if (_dollData == null) code = 0; else code = _dollData.EffectID;
            _UI.ic_Doll_Effect_Front[i].LoadParticle(code);
        }
        for (int i = 0; i < _live.Back_List.Count; i++)
        {
            _UI.ic_Doll_Back[i].SetActive(true);
            _UI.ic_Doll_Pic_Back[i].LoadDoll(_live.Back_List[i].No);
            _UI.ic_Doll_Pic2_Back[i].gameObject.SetActive(_live.Back_List[i].Applied == 1);
            _UI.ic_Doll_Name_Back[i].text = _live.Back_List[i].NickName;
            _dollData = TableData.GetData<R_Doll>(_live.Back_List[i].No);
            int code;
            if (_dollData == null) code = 0; else code = _dollData.EffectID;
            _UI.ic_Doll_Effect_Back[i].LoadParticle(code);
        }
    }
    /// <summary>
    /// Hides every slot and clears its name; pictures and spawned effect instances are left as they
    /// are until the next load replaces them.
    /// </summary>
    void InitDoll()
    {
        for (int i = 0; i < _UI.ic_Doll_Front.Length; i++)
        {
            _UI.ic_Doll_Front[i].SetActive(false);
            _UI.ic_Doll_Name_Front[i].text = string.Empty;
        }
        for (int i = 0; i < _UI.ic_Doll_Back.Length; i++)
        {
            _UI.ic_Doll_Back[i].SetActive(false);
            _UI.ic_Doll_Name_Back[i].text = string.Empty;
        }
    }
    /// <summary>
    /// Moves the next request 5 minutes past now before sending, so Update's time check turns false
    /// again: a request at time t fires the next at t + 5 minutes.
    /// </summary>
    void RequestDoll()
    {
        _GetTime = DateTime.Now.AddMinutes(5);
        _live.Protocol_UpdateDoll();
    }
    #endregion

    #region 訊息
    /// <summary>
    /// Always returns the emoji panel to rest, then does nothing if chat is empty or hidden;
    /// otherwise the list is refilled from the last index so the newest line is shown, for example
    /// 25 messages gives RefillCells(24).
    /// </summary>
    public void RefreshMessage()
    {
        _UI.EmojiObj.transform.localPosition = InitPos; // 初始化表情觸發鈕位害
        if (_live.TalkList.Count == 0 || !_UI.ChatObj.activeSelf)
            return;
        _UI.ChatScrollRect.totalCount = _live.TalkList.Count;
        _UI.ChatScrollRect.RefillCells(_live.TalkList.Count - 1);
    }
    /// <summary>
    /// Shows the shield panel in place of the manager button and retitles the screen; GoBackClick
    /// restores both. Any open GiftUI is sent back first.
    /// </summary>
    public void OpenManagerUI()
    {
        _UI.ShieldUI.SetActive(true);
        _UI.ManagerBtn.gameObject.SetActive(false);
        _UI.Title.text = R_String.Get(687);
        if (UIStation.Exist<GiftUI>())
        {
            UIStation.Class<GiftUI>().GoBack();
        }
        RefillShieldGrid();
    }
    /// <summary>
    /// Rebuilds the shield list from ShieldList and shows the no-shield hint only when it has zero
    /// entries.
    /// </summary>
    public void RefillShieldGrid()
    {
        _UI.ShieldScrollRect.totalCount = _live.ShieldList.Count;
        _UI.ShieldScrollRect.RefillCells();
        _UI.ShieldNoText.gameObject.SetActive(_live.ShieldList.Count == 0);
    }
    #endregion

    #region 主播協助獎勵
    /// <summary>
    /// True once the reward is sent or already signed; it keeps Update from sending again.
    /// </summary>
    bool IsSendReward;
    /// <summary>
    /// If the player already holds sign 2007 the reward counts as sent and no timer is set;
    /// otherwise the reward is due 10 minutes from now.
    /// </summary>
    public void GetRewardTime()
    {
        IsSendReward = PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(2007);
        if (IsSendReward)
            return;
        _GetRewardTime = DateTime.Now.AddMinutes(10);
    }
    /// <summary>
    /// The flag is set before sending so the next Update frame can't send a second request.
    /// </summary>
    void SendReward()
    {
        IsSendReward = true;
        PlayerControl.CurrentControl.Send_LiveReward();
    }
    #endregion

    #region 比賽關閉
    /// <summary>
    /// Same exits as GoBackClick but with no confirmation dialogs: a room not yet done is torn
    /// down, a host calls EndLive directly, and a viewer sends action 1 and stops the video.
    /// Nothing happens outside room mode.
    /// </summary>
    void MatchUIOpenEvent()
    {
        if (_UIType == UIType.LiveRoom)
        {
            if (!_live.LiveRoomDone)
            {
                Live.Instance.ClearData();
                Live.Instance.Protocol_OpenLiveUI();
                // Camera關閉
                if (webTex)
                {
                    webTex.Stop();
                }
                UGUI.Hierarchies[2].canvas.gameObject.SetActive(false);
                UGUI.Hierarchies[2].camera.targetTexture = null;
            }
            else
            {
                if (_live.IsMaster)
                    EndLive();
                else
                {
                    _live.Protocol_LiveRoomAction(1);
                    _UI.MediaPlayerCtrl.Stop();// YoutubeVideo
                }
            }
        }
    }
    #endregion

    #region 訊息和表情

    /// <summary>
    /// Re-enables sending 2 seconds after a message or emoji used the cooldown.
    /// </summary>
    IEnumerator CheckCanSend()
    {
        yield return new WaitForSeconds(2f);
        CanSend = true;
    }
    /// <summary>
    /// One cooldown flag shared by text and emoji, so either kind blocks both for 2 seconds.
    /// </summary>
    bool CanSend = true;
    /// <summary>
    /// Order of checks: Check_Message validation first (a rejected text doesn't use the cooldown),
    /// then the cooldown, then the repeat count. The fourth identical message in a row is blocked,
    /// since the counts run 0, 1, 2, 3. A sent text resets the emoji repeat state.
    /// </summary>
    void SendMessage()
    {
        string msg = _UI.ChatInput.text;
        if (!_live.Check_Message(msg))
            return;
        //送出訊息時 CanSend true 時 將 CanSend 變 false，顯示可送出2秒後 改為可送出 true
        if (CanSend)
        {
            CanSend = false;
            App.Behaviour.StartCoroutine(CheckCanSend());
        }
        else
        {
            MessageDialog.Show(258);
            return;
        }
        // Compares with the last text that passed the cooldown, whether or not that text was sent.
        if (repeatMsg == msg)
            repeatNum += 1;
        else
            repeatNum = 0;
        repeatMsg = msg;
        // The input is cleared before the repeat check, so a blocked repeat is erased too.
        _UI.ChatInput.text = string.Empty;
        if (repeatNum >= 3)
        {
            MessageDialog.Show(259);
            return;
        }
        repeatEmojiNum = 0;
        repeatEmojiNo = -1;
        _live.Protocol_AddMessage(msg);
    }
    string repeatMsg = string.Empty;
    int repeatNum;
    int repeatEmojiNum;
    int repeatEmojiNo = -1;
    /// <summary>
    /// The cooldown is taken before the repeat check, so a blocked repeat emoji still starts the
    /// 2-second wait. As with text, the fourth identical emoji in a row is blocked, and a sent
    /// emoji resets the text repeat state.
    /// </summary>
    void SendEmojiIcon(int idx)
    {
        //送出訊息時 CanSend 為 true 則 變 false，2(CheckCanSend)後 改為 true
        if (CanSend)
        {
            CanSend = false;
            App.Behaviour.StartCoroutine(CheckCanSend());
        }
        else
        {
            MessageDialog.Show(258);
            return;
        }
        if (repeatEmojiNo == idx)
            repeatEmojiNum += 1;
        else
            repeatEmojiNum = 0;
        repeatEmojiNo = idx;
        if (repeatEmojiNum >= 3)
        {
            MessageDialog.Show(259);
            return;
        }

        repeatMsg = string.Empty;
        repeatNum = 0;
        // The emoji id 1–10 is sent as an unsigned 16-bit value.
        _live.Protocol_SendEmoji((ushort)idx);
    }

    #endregion

    #region 開關聊天室
    /// <summary>
    /// Shows chat, hides its open button, and refreshes the list; the refresh depends on ChatObj
    /// being active first.
    /// </summary>
    public void OpenChatDialog()
    {
        _UI.ChatObj.SetActive(true);
        _UI.OpenChatBtn.gameObject.SetActive(false);
        RefreshMessage();
    }
    #endregion

    #region 資料面板
    /// <summary>
    /// Stores the card for the frame's buttons, then fills the frame. The shield button appears
    /// only for the host, labelled by whether the CardID is in ShieldList; the track label and
    /// sprite follow data.IsOn; the track button is hidden on the player's own card.
    /// </summary>
    public void SetDataFrame(ShieldedData data)
    {
        frameData = data;
        _UI.FrameObj.SetActive(true);
        _UI.FramePic.LoadPersonalImage(data.CardID, data.FBID);
        _UI.FrameApplied.SetActive(data.Applied == 1);
        _UI.FrameName.text = data.NickName;
        // CityName is indexed directly by CityID and followed by the age.
        _UI.FrameCity.text = string.Format("{0} {1}", CStr.CityName[data.CityID], data.Age);
        _UI.FrameShieldBtn.gameObject.SetActive(_live.IsMaster); // 直播主才能屏蔽
        if (_live.IsMaster)
        {
            var _isShield = false;
            // Linear scan; any matching CardID marks the card as shielded.
            for (int i = 0; i < _live.ShieldList.Count; i++)
            {
                if (frameData.CardID == _live.ShieldList[i].CardID)
                {
                    _isShield = true;
                }
            }
            if (_isShield)
            {
                _UI.FrameShieldText.text = R_String.Get(693); // 取消屏蔽
            }
            else
            {
                _UI.FrameShieldText.text = R_String.Get(691); // 屏蔽用戶
            }
        }
        if (data.IsOn)
        {
            _UI.FrameTrackText.text = R_String.Get(82); // 取消追蹤
            _UI.FrameTrackBtn.transform.GetComponent<Image>().LoadSprite("com_btn_003");
        }
        else
        {
            _UI.FrameTrackText.text = R_String.Get(692); // 追蹤用戶
            _UI.FrameTrackBtn.transform.GetComponent<Image>().LoadSprite("com_btn_001");
        }
		// 自己的資料卡做調整[追蹤]鈕隱藏
		if (frameData.CardID == PlayerControl.CurrentControl.PlayerData.CardID) 
		{
			_UI.FrameTrackBtn.gameObject.SetActive (false);
		} 
		else 
		{
			_UI.FrameTrackBtn.gameObject.SetActive (true);
		}
    }
    /// <summary>
    /// Set by SetDataFrame and cleared by CloseDataFrame; ShieldSomeone shows a message when it is
    /// null.
    /// </summary>
    ShieldedData frameData;
    /// <summary>
    /// Recomputes the shield state from ShieldList: adding a shield needs confirmation 407 and
    /// sends 1, removing one sends 0 at once.
    /// </summary>
    void ShieldSomeone()
    {
        if (frameData != null)
        {
            var _isShield = false;
            for (int i = 0; i < _live.ShieldList.Count; i++)
            {
                if (frameData.CardID == _live.ShieldList[i].CardID)
                {
                    _isShield = true;
                }
            }
            if (!_isShield)
            {
                MessageDialog.Show(407, null, new MessageDialog.DialogCommand(() =>
                {
                    _live.Protocol_ShieldOne(frameData.CardID, 1); // 新增屏蔽
                }));
            }
            else
            {
                _live.Protocol_ShieldOne(frameData.CardID, 0); // 取消屏蔽
            }
        }
        else
        {
            MessageDialog.Show("找不到屏蔽資料");
        }
    }
    /// <summary>
    /// Front slot 0 does nothing when the player is the host; any other index requests the data
    /// frame of that list entry's card.
    /// </summary>
    void ButtonAboutFrontPerson(int index)
    {
        if (index == 0 && _live.IsMaster)
            return;
        _live.Protocol_RequestDataFrame(_live.Front_List[index].CardID);
    }
    /// <summary>
    /// Requests the data frame for the back-list entry at this index; the index must be below
    /// Back_List.Count.
    /// </summary>
    void ButtonAboutBackPerson(int index)
    {
        _live.Protocol_RequestDataFrame(_live.Back_List[index].CardID);
    }
    /// <summary>
    /// Same confirm-to-untrack rule as TrackMaster, applied to the card in the data frame and
    /// sending the negation of frameData.IsOn.
    /// </summary>
    void FrameTrackClick()
    {
        if (frameData.IsOn)
        {
            //取消追蹤
            MessageDialog.Show(11, () =>
            {
                CommonObject<Character>.Object.Send_SetTrack(frameData.CardID, !frameData.IsOn);
            });
        }
        else
        {
            //追蹤用戶
            CommonObject<Character>.Object.Send_SetTrack(frameData.CardID, !frameData.IsOn);
        }
    }
    /// <summary>
    /// Clears the stored card and hides the frame, then shows the main track button only when the
    /// host isn't tracked.
    /// </summary>
    public void CloseDataFrame()
    {
        frameData = null;
        _UI.FrameObj.SetActive(false);
        _UI.TrackBtn.gameObject.SetActive(!_live.LiveMaster.IsTrack); // 若沒有追蹤過該主播才開啟
    }
    #endregion
    /// <summary>
    /// MinValue makes both timers already due, so the first doll request waits only for
    /// LiveRoomDone.
    /// </summary>
    System.DateTime _GetTime = System.DateTime.MinValue;
    System.DateTime _GetRewardTime = System.DateTime.MinValue;
    const ushort REGET_SECOND = 5;    //Request時間   
    const ushort REWARD_MINUTE = 10;
    /// <summary>
    /// Spawned effect instances, one per slot; sizes match the 11 front and 38 back effect slots
    /// wired in Create.
    /// </summary>
    GameObject[] _doll_effect_front = new GameObject[11];
    GameObject[] _doll_effect_back = new GameObject[38];
    IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(2f);
        _live.Protocol_AddMessage(R_String.Get(694)); //退出直播
    }
    /// <summary>
    /// Returns the emoji panel to the position captured on show.
    /// </summary>
    public void CloseEmoji()
    {
        _UI.EmojiObj.transform.localPosition = InitPos;
    }

    #region Camera相關(JavaOBJ)
    //宣告擷取Camera使用class
    Texinfo used;
    /// <summary>
    /// Render target of the hierarchy 2 camera, 640×1136 with a 24-bit depth buffer; released and
    /// rebuilt by each InitCamera.
    /// </summary>
    RenderTexture rts;
    /// <summary>
    /// Only its Length is read, and it sets how many camera2D textures InitCamera builds.
    /// </summary>
    Texture2D[] cam2D = new Texture2D[3];
    /// <summary>
    /// Frame textures that the camera renders into before their ids are handed to the publisher.
    /// </summary>
    RenderTexture[] camera2D = new RenderTexture[3];
    /// <summary>
    /// Maps the native texture pointer, truncated to int, to its texture; onLiveApply looks up the
    /// ids the publisher returns here.
    /// </summary>
    Dictionary<int, Texinfo> dict = new Dictionary<int, Texinfo>();
    /// <summary>
    /// Textures ready for the next frame, taken from index 0 in first-in order; onLiveApply appends
    /// returned ones.
    /// </summary>
    List<Texinfo> frees = new List<Texinfo>();

    //endpoint
    string sid = string.Empty;
    /// <summary>
    /// Latest status text: the publisher's reply, an exception message, or the dropped-frame count.
    /// </summary>
    string sinfo = string.Empty;
    /// <summary>
    /// Prefixes matched with StartsWith in OnLiveReply; there only RETRY, START, CREATE_ERR and
    /// ACTIVE_TIMEOUT are checked.
    /// </summary>
    static string LIVE_ERR = "Err: ";                 // +
    static string LIVE_CREATE = "Create: ";           // +
    static string LIVE_CREATE_ERR = "Create Err: ";   // +
    static string LIVE_START = "Start: ";             // +
    static string LIVE_START_ERR = "Start Err: ";     // +
    static string LIVE_ACTIVE = "Active: ";           // -
    static string LIVE_ACTIVE_TIMEOUT = "Active TimeOut: "; // +
    static string LIVE_RETRY = "Please retry";          // +
    const int PUBLISH_KIND_LIVE = 3;
    const string END_CHAT = "Chat Live End";
    const string END_LIVE = "Live End";
    const string END_RECORD = "Video Record End";
    /// <summary>
    /// Pairs a publisher-facing id with its texture; tex and rtex are the same RenderTexture.
    /// </summary>
    internal class Texinfo
    {
        internal int id;
        internal Texture tex;
        internal RenderTexture rtex;
    }

    AndroidJavaObject _liveObj = null;
    /// <summary>
    /// Created on first access: the Java publisher is built from Unity's current activity, set to a
    /// 1080×1080 video and clip, and told to call onLiveApply on this GameObject. Setting it to
    /// null, as EndLive and OnApplicationPause do, makes the next access build a fresh one.
    /// </summary>
    AndroidJavaObject liveObj
    {
        get {
            if (_liveObj == null)
            {
                AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity");
                _liveObj = new AndroidJavaObject("com.wanbantest.glviewlibrary.extend.LivePublisher", obj);
                _liveObj.Call("SetVideoSize", 1080, 1080);
                // The callback is addressed by GameObject name and method name, so renaming either
                // stops frame-return messages.
                _liveObj.Call("SetFrameCallback", this.gameObject.name, "onLiveApply");
                _liveObj.Call("SetTextureClip", 0, 0, 1080, 1080, 1080, 1080);
            }
            return _liveObj;
        }
        set { _liveObj = value; }
    }
    /// <summary>
    /// Rebuilds the camera pipeline from scratch. It releases the old target and frame textures,
    /// empties dict and frees, and stops and destroys the old webcam. It then creates the camera
    /// target, registers three frame textures, starts the first front-facing camera, and shares its
    /// texture with CameraImg.
    /// </summary>
    void InitCamera()
    {
        if (rts != null)
        {
            rts.Release();
            Destroy(rts);
        }
        for (int i = 0; i < camera2D.Length; ++i)
        {
            if (camera2D[i] != null)
            {
                camera2D[i].Release();
                Destroy(camera2D[i]);
                camera2D[i] = null;
            }
        }
        dict.Clear();
        frees.Clear();
        if (webTex)
        {
            webTex.Stop();
            Destroy(webTex);
        }
        webTex = null;
        rts = new RenderTexture(640, 1136, 24);
        rts.name = "Cameratexture";
        UGUI.Hierarchies[2].canvas.gameObject.SetActive(true);
        UGUI.Hierarchies[2].camera.targetTexture = rts;
        UGUI.Hierarchies[2].camera.targetTexture.Create();
        // A fully transparent clear color lets only the drawn camera layer show in the captured
        // frames.
        UGUI.Hierarchies[2].camera.backgroundColor = new Color(0, 0, 0, 0);

        for (int i = 0; i < cam2D.Length; ++i)
        {
            camera2D[i] = new RenderTexture(640, 1136, 24);
            // Point filtering keeps the texture from smoothing pixels when it is sampled.
            camera2D[i].filterMode = FilterMode.Point;
            camera2D[i].Create();

            Texinfo buff = new Texinfo();
            // The native pointer is read after Create so the texture exists on the GPU;
            // IntPtr.ToInt32 throws OverflowException on a 64-bit process when the value exceeds
            // the int range.
            IntPtr unityptr = camera2D[i].GetNativeTexturePtr();
            buff.id = unityptr.ToInt32();
            buff.tex = camera2D[i];
            buff.rtex = camera2D[i];
            // Dictionary.Add throws if two textures ever return the same truncated id.
            dict.Add(unityptr.ToInt32(), buff);
        }
        // The first front-facing camera is used. With none, webTex is not assigned here.
        for (int dev = 0; dev < WebCamTexture.devices.Length; ++dev)
        {
            if(WebCamTexture.devices[dev].isFrontFacing == true)
            {
                webTex = new WebCamTexture(WebCamTexture.devices[dev].name, 640, 1136, 60);
                webTex.Play();

                baseRotation = _UI.CameraImg.transform.rotation;
                break;
            }
        }

        // If the RawImage child is missing, the webcam is still playing but neither image receives
        // its texture.
        if (UGUI.Hierarchies[2].layers[0].transform.Find("RawImage"))
        {
            UGUI.Hierarchies[2].layers[0].transform.Find("RawImage").transform.localRotation = _UI.CameraImg.transform.localRotation;
            UGUI.Hierarchies[2].layers[0].transform.Find("RawImage").transform.localScale = _UI.CameraImg.transform.localScale;
            UGUI.Hierarchies[2].layers[0].transform.Find("RawImage").GetComponent<RawImage>().texture = webTex;
            _UI.CameraImg.texture = UGUI.Hierarchies[2].layers[0].transform.Find("RawImage").GetComponent<RawImage>().texture;
        }
        // A fresh pipeline is never live; StartLive sets this once publishing begins.
        isLive = false;

    }

    /// <summary>
    /// Called by the publisher with a texture id as text when it has finished with a frame.
    /// END_LIVE is ignored. Otherwise the id goes back into frees and waitDrop asks Update to post
    /// the next frame. int.Parse throws on non-numeric text, and the lookup throws on an id that
    /// isn't in dict.
    /// </summary>
    void onLiveApply(string sid)
    {
        if (sid == END_LIVE)
        {
            return;
        }
        int uuid = int.Parse(sid);
        frees.Add(dict[uuid]);
        waitDrop = true;
    }
    /// <summary>
    /// Renders into a free texture and passes its id to the publisher; waitDrop is cleared whether
    /// or not a texture was free, so posting resumes only after the next callback.
    /// </summary>
    void OnPost()
    {
        if (ChangeUsedTexture())
        {
            liveObj.Call("AddCameraFrame", used.id);
        }
        waitDrop = false;
    }
    /// <summary>
    /// Pending-frame flag shared by Update, OnPost, onLiveApply and the start and stop paths.
    /// </summary>
    bool waitDrop = false;
    /// <summary>
    /// True from StartLive's publisher call until the next OnLiveReply; it blocks sharing and
    /// leaving the room.
    /// </summary>
    bool isCreating = false;
    /// <summary>
    /// Frames skipped because no texture was free; reset by StartLive.
    /// </summary>
    int dropnum = 0;

    /// <summary>
    /// Ignored while already live. Starts the publisher with a localized title and fixed options,
    /// with OnLiveReply as its reply target. If the call throws, only sinfo records the message and
    /// the rest still runs: all textures become free, a frame is queued, and the state is marked
    /// live.
    /// </summary>
    void StartLive()
    {
        if (isLive)
        {
            return;
        }
        try
        {
            string title = R_String.Get(674);
            liveObj.Call("StartLiveFromUnity", title, "StarOfHope", "unlisted", "720p", this.gameObject.name, "OnLiveReply");
            sinfo = "start live";
            dropnum = 0;
            isCreating = true;
        }
        catch (System.Exception e)
        {
            sinfo = e.Message;
        }
        // All three textures are made free so the first posts need no callback.
        frees.Clear();
        foreach (Texinfo texinfo in dict.Values)
        {
            frees.Add(texinfo);
        }

        waitDrop = true;
        isLive = true;
        _UI.VoteBtn.gameObject.SetActive(true);
        _UI.StartLiveText.text = R_String.Get(697);
    }

    /// <summary>
    /// Any reply clears isCreating. The prefix checks are separate ifs, each handled on its own.
    /// RETRY, CREATE_ERR and ACTIVE_TIMEOUT reset to not live; the last two also log out. START
    /// takes the stream id after the prefix and reports it.
    /// </summary>
    void OnLiveReply(string res)
    {
        sinfo = res;
        isCreating = false;
        if (sinfo.StartsWith(LIVE_RETRY))
        {
            waitDrop = false;
            isLive = false;
            _UI.StartLiveText.text = R_String.Get(696);
            MessageDialog.Show(412);
        }
        if (sinfo.StartsWith(LIVE_START))
        {
            // The stream id is the text after the prefix, so a reply of "Start: " followed by the
            // id yields the id alone.
            sid = sinfo.Substring(LIVE_START.Length);
            _UI.StartLiveBtn.gameObject.SetActive(false);
            // for resend data to DB
            if (isResend)
            {
                PlayerControl.CurrentControl.Send_RefreshLiveID(sid);
                MessageDialog.Show(453);
                isResend = false;
            }
            else
                _live.Protocol_SendLiveUrl(sid);
        }
        if (sinfo.StartsWith(LIVE_CREATE_ERR))
        {
            MessageDialog.Show(402);
            waitDrop = false;
            isLive = false;
            _UI.StartLiveText.text = R_String.Get(696);
            liveObj.Call("Logout");
        }
        if (sinfo.StartsWith(LIVE_ACTIVE_TIMEOUT))
        {
            MessageDialog.Show(413);
            waitDrop = false;
            isLive = false;
            _UI.StartLiveText.text = R_String.Get(696); // 開始直播
            liveObj.Call("Logout");
        }
    }


    /// <summary>
    /// Calls the publisher only while live, then drops the object so the next access builds a new
    /// one. It always stops the webcam, detaches the camera target and sends room action 2.
    /// </summary>
    void EndLive()
    {
        if (isLive)
        {
            liveObj.Call("endLive");
            liveObj.Call("Logout");
            liveObj = null;
            sinfo = string.Empty;
        }
        isLive = false;
        // Camera關閉
        if (webTex)
        {
            webTex.Stop();
        }
        UGUI.Hierarchies[2].canvas.gameObject.SetActive(false);
        UGUI.Hierarchies[2].camera.targetTexture = null;
        _live.Protocol_LiveRoomAction(2);
    }

    /// <summary>
    /// Nothing happens on pause. On resume, a live host's stream is ended (without Logout) and the
    /// publisher dropped; confirming dialog 452 sets isResend and restarts through StartLive.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
        }
        else
        {
            // 確認是否在直播狀態
            if (_live.IsMaster && isLive)
            {
                liveObj.Call("endLive");
                liveObj = null;
                sinfo = string.Empty;
                isLive = false;
                
                MessageDialog.Show(452, new MessageDialog.DialogCommand(() =>
                {
                    isResend = true;
                    StartLive();
                }));
            }
        }
    }

    bool isLive = false;
    bool isRetry = false;
    bool isResend = false;

    /// <summary>
    /// Takes the head of frees; with none free it counts a dropped frame and returns false.
    /// Example: with three free textures and no callbacks, the fourth call finds none and dropnum
    /// becomes 1. The camera's target is swapped to the free texture for one Render and then
    /// restored, so its normal target is unaffected.
    /// </summary>
    bool ChangeUsedTexture()
    {
        if (frees.Count == 0)
        {
            dropnum++;
            return false;
        }

        used = frees[0];
        frees.RemoveAt(0);
        RenderTexture freeTextrue = used.rtex;
        //将相机画面绘制到贴图上
        if (UGUI.Hierarchies[2].camera != null)
        {
            RenderTexture targetTexture = UGUI.Hierarchies[2].camera.targetTexture;
            UGUI.Hierarchies[2].camera.targetTexture = freeTextrue;
            UGUI.Hierarchies[2].camera.Render();
            UGUI.Hierarchies[2].camera.targetTexture = targetTexture;
        }
        return true;
    }

    #endregion

    /// <summary>
    /// Stays null when the device has no front-facing camera; every use checks it first.
    /// </summary>
    WebCamTexture webTex;

    Quaternion baseRotation;

    #region GiftListener 接收禮物互動通知
    /// <summary>
    /// Only the gift-light observer id is handled; any other notification is ignored.
    /// </summary>
    void IGameListener.OnMessage(int observer)
    {
        if ((int)ClientObserver.GetGiftLight == observer)
        {
            _UI.CheckGiftLight();
        }
    }
    #endregion
}
