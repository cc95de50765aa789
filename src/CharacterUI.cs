/*
 * Drives the character profile screen: it binds the prefab's buttons once in Create, then UpdateUI
 * redraws everything from the shared Character data, gated on whether that data has finished
 * loading. Charm level and star changes are compared against a saved value, and a coroutine plays
 * the upgrade effect from the old state to the new. Incoming gift animations arrive through the
 * ClientListener registration and Update's polling of GiftManager. Tiers of three or fewer spawn
 * drifting copies at once; higher tiers wait in WaitLight until Light is empty. GoBack removes the
 * listener and clears live animations before closing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using uTools;

public class CharacterUI : UIController, IGameListener
{
    #region 語句IDs巨集
    private const ushort Str_21 = 21; // : 角色 
    private const ushort Str_26 = 26; // : "{0}的个人卡片" 
    private const ushort Str_83 = 83; // : 我的个人卡片 
    private const ushort Str_42 = 42; // : {FN}！一起來和我玩切磋吧！ 
    private const ushort Str_43 = 43; // : 滑鼠我撥不到你！跟你切磋隨緣吧！（隨緣） 
    private const ushort Str_50 = 50; // : 本月共上線{0}次 
    private const ushort Str_69 = 69; // : 有{0}個人留下魅力痕跡 
    private const ushort MESSAGE_11 = 11; // : 确定取消关注吗？ 
    #endregion

    public CharacterUIPrefab view;

    /// <summary>
    /// Shared data object read by every redraw; its IsGetDone flag decides whether profile content
    /// is shown or blanked.
    /// </summary>
    private Character _character;
    private FansList _fansList;
    private GameObject[] ic_MenuGroup = new GameObject[2];
    public Button[] ic_MenuItem = new Button[6];
    private GameObject _doll_effect;
    /// <summary>
    /// Objects the auto-hide check treats as part of the menu: the menu button, both menu groups
    /// and all six items.
    /// </summary>
    private GameObject[] _detectObjs = new GameObject[9];

    /// <summary>
    /// Keyed by the time each animation expires; Update destroys and removes at most one expired
    /// entry per frame. Gifts added in the same tick are given keys one tick apart.
    /// </summary>
    private Dictionary<System.DateTime, GameObject> Light = new Dictionary<System.DateTime, GameObject>();    //禮物動畫       
    /// <summary>
    /// Filled by ShowGetGiftLight when a gift above three lights arrives while Light is not empty;
    /// Update flushes it back to GiftManager once Light has emptied.
    /// </summary>
    private List<byte> WaitLight = new List<byte>();    //等等要演出的動畫ID集合

    protected override void Create()
    {
        _character = CommonObject<Character>.Object;
        _fansList = CommonObject<FansList>.Object;
        
        // Later setup and every UpdateUI call go through this view, so Create has to run before
        // them.
        view = this.PrefabObject.GetComponent<CharacterUIPrefab>();

        //標題列
        view.ic_Title.text = R_String.Get(Str_21); // : 角色 
        view.ic_GoBack.onClick.AddListener(this.GoBack);

        // Starts with the menu closed; the force-close branch of SwitchMenu touches nothing but
        // the menu root.
        SwitchMenu(false);
        _detectObjs[0] = view.ic_Menu.gameObject;
        _detectObjs[1] = view.ic_MenuGroup[0];
        _detectObjs[2] = view.ic_MenuGroup[1];
        _detectObjs[3] = view.ic_MenuItem[0].gameObject;
        _detectObjs[4] = view.ic_MenuItem[1].gameObject;
        _detectObjs[5] = view.ic_MenuItem[2].gameObject;
        _detectObjs[6] = view.ic_MenuItem[3].gameObject;
        _detectObjs[7] = view.ic_MenuItem[4].gameObject;
        _detectObjs[8] = view.ic_MenuItem[5].gameObject;
        view.ic_Menu.onClick.AddListener(delegate { SwitchMenu(true); });

        // Items 0–3 map to commands 1–4, while items 4 and 5 reuse commands 2 and 3.
        view.ic_MenuItem[0].onClick.AddListener(delegate { this.ClickMenuItem(1); });
        view.ic_MenuItem[1].onClick.AddListener(delegate { this.ClickMenuItem(2); });
        view.ic_MenuItem[2].onClick.AddListener(delegate { this.ClickMenuItem(3); });
        view.ic_MenuItem[3].onClick.AddListener(delegate { this.ClickMenuItem(4); });
        
        view.ic_MenuItem[4].onClick.AddListener(delegate { this.ClickMenuItem(2); });
        view.ic_MenuItem[5].onClick.AddListener(delegate { this.ClickMenuItem(3); });

        view.ic_Album.gameObject.SetActive(false);
        view.ic_Album.onClick.AddListener(delegate { });
        
        //舞台操作
        view.ic_Stage.onClick.AddListener(delegate { PersonalStage.Instance.OpenPersonalStage(_character.CardID, 0); });

        //fans, tracks
        view.ic_Fans_Button.onClick.AddListener(delegate { _fansList.OpenUI(FansList.ContentPage.Fans, _character.CardID); });
        view.ic_Tracks_Button.onClick.AddListener(delegate { _fansList.OpenUI(FansList.ContentPage.Track, _character.CardID); });

        //分享
        view.ShareTxt.text = R_String.Get(33);
        // Visibility is set once here from the login state at creation and is not refreshed in
        // UpdateUI.
        view.ic_Share.gameObject.SetActive(FacebookClient.IsLoggedIn);
        view.ic_Share.onClick.AddListener(delegate {
            Application.OpenURL(string.Format(CStr.LineShareLink, R_String.Get(924), R_String.Get(926)));
            BarManager.Instance.CheckAndSend();
        });

        //trace
        view.ic_Trace.onClick.AddListener(delegate {
            // Unfollowing asks for confirmation first; following is sent right away. Either way
            // the request carries the negated current state.
            if (_character.IsTrack) {
                MessageDialog.Show(MESSAGE_11, delegate {
                    _character.Send_SetTrack(_character.CardID, !_character.IsTrack);
                });
            }
            else {
                _character.Send_SetTrack(_character.CardID, !_character.IsTrack);
            }

        });

        //娃娃UI
        view.ic_DollUI.onClick.AddListener(delegate { CommonObject<CharacterDoll>.Object.OpenUI(); });

        //基本資料-1.未編輯
        view.ic_UnEdited_Button.onClick.AddListener(delegate { CommonObject<CharacterEdit>.Object.OpenUI(); });
        //基本資料-2.已編輯
        view.ic_Edited_Button.onClick.AddListener(delegate { CommonObject<CharacterEdit>.Object.OpenUI(); });

        //禮物盒
        view.ic_Gifts_Button.onClick.AddListener(delegate { CommonObject<GiftBox>.Object.OpenUI(_character.CardID); });

        //魅力
        view.ic_MeiliStar = view.ic_MeiliStar1.sprite;
        // Caches star 1's default sprite as the empty-star image and the level marker's starting
        // position before any redraw moves it or swaps sprites.
        view.ic_MeiliLv.gameObject.SetActive(false);
        view.ic_MeiliLvInitPosition = view.ic_MeiliLv.anchoredPosition;


        //Client 監聽
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.GetGiftLight);
    }

    void GoBack()
    {
        // Must mirror the registration in Create so closed screens stop receiving gift messages.
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.GetGiftLight);
        OnHide();
        _character.CloseUI();
    }

    #region 功能選單

    /// <summary>
    /// Commands come from the menu item bindings; any value outside 1–4 just closes the menu.
    /// </summary>
    void ClickMenuItem(byte command)
    {
        switch (command)
        {
            case 1:
                CommonObject<CharacterEdit>.Object.OpenUI();
                break;
            case 2:
                MessageDialog.Show(34, null, delegate {
                    Application.OpenURL("https://fanpage.example/page");
                }, null);
                break;
            case 3: // "遊戲說明"
                CommonObject<FAQ>.Object.OpenUI(FAQ_Categories.APP相關);
                break;
            case 4:
                CommonFunction.MailInform(_character.CardID, _character.AliasName);
                break;
        }
        SwitchMenu(false);
    }

    /// <summary>
    /// A false argument always closes the menu. A true argument toggles it, so pressing the menu
    /// button while it is open closes it.
    /// </summary>
    void SwitchMenu(bool active)
    {
        GameObject menu_root = view.ic_MenuGroup[0].transform.parent.gameObject;
        // force close
        if (!active)
        {
            menu_root.SetActive(false);
            return;
        }
        // Check active change
        active = !menu_root.activeSelf;
        // Toggle menu
        view.ic_MenuGroup[0].SetActive(_character.IsSelf && active);
        // Each open shows only the group that matches whether the profile is the player's own.
        view.ic_MenuGroup[1].SetActive(!_character.IsSelf && active);
        menu_root.SetActive(active);
        // Start Auto Hide
        if (active)
        {
            // The coroutine runs on the menu root's Selectable, so Unity stops it when that object
            // is deactivated.
            Selectable selectable = menu_root.GetComponent<Selectable>();
            if (selectable)
                selectable.StartCoroutine(AutoHideMenu());
        }   
    }

    /// <summary>
    /// Polls once per frame while the menu is open and closes it as soon as the EventSystem selects
    /// an object outside _detectObjs.
    /// </summary>
    IEnumerator AutoHideMenu()
    {
        GameObject activeObject = view.ic_MenuGroup[0].transform.parent.gameObject;
        while (activeObject.activeSelf)
        {
            GameObject selectedGameObject = EventSystem.current.currentSelectedGameObject;
            // The double negation uses Unity's object-to-bool conversion, so a null or destroyed
            // selection does not close the menu.
            if (!!selectedGameObject && System.Array.IndexOf(_detectObjs, selectedGameObject) < 0)
            {
                SwitchMenu(false);
                yield break;
            }
            yield return null;
        }
    }
    #endregion

    #region UI控制 : 主要
    /// <summary>
    /// Until IsGetDone is true, interactive parts stay hidden or disabled and the stat texts are
    /// blanked. After that, the layout branch follows IsEdited and the stats come from Character.
    /// </summary>
    public void UpdateUI()
    {
        bool isGetDone = _character.IsGetDone;
        bool isSelf = _character.IsSelf;
        bool isEdited = _character.IsEdited;

        //頭像先更新
        if (isGetDone)
        {
            view.ic_Head.LoadPersonalImage(_character.CardID, _character.FacebookUserID);
        }
        else
        {
            // A card ID of 0 with no user ID is what gets requested for the head image before the
            // data arrives.
            view.ic_Head.LoadPersonalImage(0, null);
        }

        //標題
        view.ic_Title.text = isSelf ? R_String.Get(Str_83) : string.Format(R_String.Get(Str_26), _character.AliasName);

        //互動的公開按鈕
        view.ic_Trace.gameObject.SetActive(!isSelf && isGetDone);

        view.ic_DollUI.gameObject.SetActive(isGetDone);
        view.ic_DollUI.interactable = isSelf && isGetDone;

        //菜單
        view.ic_MenuGroup[0].SetActive(isSelf && isGetDone);
        view.ic_MenuGroup[1].SetActive(!isSelf && isGetDone);

        //基本資料-1.未編輯
        view.ic_UnEdited.SetActive(!isEdited && isGetDone);
        view.ic_UnEdited_Button.enabled = _character.IsSelf && isGetDone;
        view.ic_UnEdited_IsApplied.gameObject.SetActive(_character.IsApplied);

        //基本資料-2.已編輯
        view.ic_Edited.SetActive(isEdited && isGetDone);
        view.ic_Edited_Button.enabled = _character.IsSelf && isGetDone;
        view.ic_Edited_IsApplied.gameObject.SetActive(_character.IsApplied && isGetDone);

        //成就
        view.ic_Fans_Button.gameObject.SetActive(isGetDone);
        view.ic_Tracks_Button.gameObject.SetActive(isGetDone);

        //禮物盒
        view.ic_Gifts_Button.gameObject.SetActive(isGetDone);

        //舞台
        view.ic_Stage.interactable = isGetDone;

        #region 娃娃特效
        // Replaces the callback on every redraw; each completed load destroys the previous effect
        // instance before spawning the new prefab under the slot.
        view.ic_DollEffectSlot.OnCompleted = (slot) => {
            if (_doll_effect)
                DestroyImmediate(_doll_effect);
            if (slot.Prefab)
                _doll_effect = Instantiate(slot.Prefab, slot.transform, false);
        };
        #endregion

        //UpdateUI 所有其他功能
        this.UpdateUI_Doll();
        this.UpdateUI_Track();

        if (!isEdited)
        {
            // isNoEdit
            view.ic_UnEdited_AliasName.text = _character.AliasName;
            view.ic_UnEdited_Message.text = _character.IsSelf ? R_String.Get(Str_42) : R_String.Get(Str_43);
        }
        else
        {
            // isEdited
            view.ic_AliasName.text = _character.AliasName;

            view.ic_Gender_Girl.gameObject.SetActive(!(_character.Gender == 0));
            view.ic_Gender_Boy.gameObject.SetActive(_character.Gender == 0);

            view.ic_Area.text = _character.CityID > 0 ? _character.CityName : "秘密"; // "苗栗縣通霄鎮"
            view.ic_Age.text = _character.Age > 0 ? _character.Age.ToString() : "秘密"; // 15
            view.ic_Star.text = _character.Star > 0 ? _character.StarName : "秘密"; // "射手座"
            view.ic_ID.text = _character.CardID.ToString();
        }

        //fans, tracks, gifts
        if (!isGetDone)
        {
            view.ic_Charms.text = string.Empty;
            view.ic_LoginNum.text = string.Empty;
            view.ic_Fans.text = string.Empty;
            view.ic_Tracks.text = string.Empty;
            view.ic_Gifts.text = string.Empty;
            view.ic_MeiliNeed.text = string.Empty;
            view.ic_MeiliStar1.sprite = view.ic_MeiliStar;
            view.ic_MeiliStar2.sprite = view.ic_MeiliStar;
            view.ic_MeiliStar3.sprite = view.ic_MeiliStar;
            view.EU_006_MeiliStar1_Upgrade.SetActive(false);
            view.EU_006_MeiliStar2_Upgrade.SetActive(false);
            view.EU_006_MeiliStar3_Upgrade.SetActive(false);
            view.ic_MeiliLv.gameObject.SetActive(false);
            view.EU_004_MeiliLv_Upgrade.SetActive(false);
            view.EU_005_MeiliLv_Normal.SetActive(false);
        }
        else
        {
            view.ic_Charms.text = _character.Meili.ToString();
            view.ic_LoginNum.text = string.Format(R_String.Get(Str_50), _character.LoginNum); // "本月共上線{0}次" 
            view.ic_Fans.text = _character.Fans.ToString();
            view.ic_Tracks.text = _character.Tracks.ToString();
            view.ic_Gifts.text = _character.Gifts.ToString();
            //魅力
            uint Meili = _character.Meili;                   //當前魅力
            uint Meili_last = _character.GetPrefs_Meili();   //儲存魅力
            byte meiliStar;             //當前魅力星數
            byte meiliStar_last;        //儲存魅力星數
            int meiliLv;                //當前魅力等級
            int meiliLv_last;           //儲存魅力等級
            string spriteName;          //當前魅力等級的schduler圖檔名
            string spriteName_last;     //儲存魅力等級的schduler圖檔名
            uint needMeili;             //取得當前魅力等級還需的魅力
            //把當前的魅力對應印出魅光
            R_Title.Meili_GetDetail(Meili, out meiliStar, out meiliLv, out spriteName, out needMeili);
            if (needMeili == 0)
            {
                view.ic_MeiliNeed.text = string.Empty;
            }
            else
            {
                // Values up to 10000 print as they are; larger ones are shown in tens of thousands
                // with integer division, e.g. 25000 becomes "2W".
                string needMeiliStr = needMeili <= 10000 ? needMeili.ToString() : string.Format("{0}W", needMeili / 10000);
                view.ic_MeiliNeed.text = string.Format(R_String.Get(Str_69), needMeiliStr); // "有{0}個人留下魅力痕跡"
            }

            // The saved value is compared only on the player's own profile; other profiles draw
            // the current state directly.
            if (isSelf)
            {
                //取得儲存魅力
                R_Title.Meili_GetDetail(Meili_last, out meiliStar_last, out meiliLv_last, out spriteName_last, out needMeili);
                //比較魅力、魅力等級
                if (Meili != Meili_last) // 取得最新魅力
                    _character.SetPrefs_Meili();
                if (meiliLv != meiliLv_last || meiliStar != meiliStar_last)//魅力等級有差異
                {
                    StartCoroutine(ShowMeiliUpgradeEffect(meiliStar_last, meiliLv_last, meiliStar, meiliLv, spriteName));
                    // Draws the old state now so the delayed coroutine can animate from it to the
                    // new one.
                    meiliLv = meiliLv_last;//預防重複演出
                    meiliStar = meiliStar_last;
                    spriteName = spriteName_last;
                }
            }


            view.ic_MeiliStar1.sprite = view.ic_MeiliStar;
            view.ic_MeiliStar2.sprite = view.ic_MeiliStar;
            view.ic_MeiliStar3.sprite = view.ic_MeiliStar;
            if (meiliStar >= 1)
            {
                view.ic_MeiliStar1.LoadSprite(spriteName);
            }
            if (meiliStar >= 2)
            {
                view.ic_MeiliStar2.LoadSprite(spriteName);
            }
            if (meiliStar >= 3)
            {
                view.ic_MeiliStar3.LoadSprite(spriteName);
            }

            //魅光顯示
            view.EU_006_MeiliStar1_Upgrade.SetActive(false);
            view.EU_006_MeiliStar2_Upgrade.SetActive(false);
            view.EU_006_MeiliStar3_Upgrade.SetActive(false);
            view.ic_MeiliLv.gameObject.SetActive(meiliLv > 0);
            Vector2 lvPos = view.ic_MeiliLvInitPosition;
            // The marker moves 70 units right per level above 1; level 3 sits 140 units right of
            // its initial position. Level 0 hides it.
            lvPos.x += (meiliLv - 1) * 70;
            view.ic_MeiliLv.anchoredPosition = lvPos;
            view.EU_004_MeiliLv_Upgrade.SetActive(false);
            view.EU_005_MeiliLv_Normal.SetActive(true);

        }

    }

    /// <summary>
    /// A level change resets the baseline star count to 0, so every star up to the new count can
    /// flash. A star-only change flashes just the added stars. No difference means no effect.
    /// </summary>
    IEnumerator ShowMeiliUpgradeEffect(byte meiliStar_last, int meiliLv_last, byte meiliStar, int meiliLv, string spriteName)
    {
        yield return new WaitForSeconds(1f);
        bool isUpgradeStar = false;
        bool isUpgradeLv = false;
        if (meiliLv != meiliLv_last)
        {
            isUpgradeStar = true;
            isUpgradeLv = true;
            meiliStar_last = 0;
        }
        else
        {
            if (meiliStar != meiliStar_last)
            {
                isUpgradeStar = true;
            }
            else
            {
                yield break;//結束
            }
        }
        //等級演出
        if (isUpgradeLv)
        {
            view.EU_004_MeiliLv_Upgrade.SetActive(false);
            view.EU_005_MeiliLv_Normal.SetActive(false);
            view.ic_MeiliStar1.sprite = view.ic_MeiliStar;
            view.ic_MeiliStar2.sprite = view.ic_MeiliStar;
            view.ic_MeiliStar3.sprite = view.ic_MeiliStar;
            yield return new WaitForSeconds(0.5f);
            view.ic_MeiliLv.gameObject.SetActive(meiliLv > 0);
            Vector2 lvPos = view.ic_MeiliLvInitPosition;
            lvPos.x += (meiliLv - 1) * 70;
            view.ic_MeiliLv.anchoredPosition = lvPos;
            view.EU_004_MeiliLv_Upgrade.SetActive(true);
            view.EU_005_MeiliLv_Normal.SetActive(true);
        }
        //星級演出
        if (isUpgradeStar)
        {
            // Stars already showing a sprite named spriteName are skipped. For example, going from
            // 1 to 3 stars at the same level leaves star 1 alone and flashes stars 2 and 3.
            if (meiliStar >= 1 && meiliStar > meiliStar_last && !view.ic_MeiliStar1.sprite.name.Equals(spriteName))
            {
                view.ic_MeiliStar1.LoadSprite(spriteName);
                view.EU_006_MeiliStar1_Upgrade.SetActive(true);
            }
            if (meiliStar >= 2 && meiliStar > meiliStar_last && !view.ic_MeiliStar2.sprite.name.Equals(spriteName))
            {
                view.ic_MeiliStar2.LoadSprite(spriteName);
                view.EU_006_MeiliStar2_Upgrade.SetActive(true);
            }
            if (meiliStar >= 3 && meiliStar > meiliStar_last && !view.ic_MeiliStar3.sprite.name.Equals(spriteName))
            {
                view.ic_MeiliStar3.LoadSprite(spriteName);
                view.EU_006_MeiliStar3_Upgrade.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 依關注狀態，更新關注按鈕表現。
    /// </summary>
    public void UpdateUI_Track()
    {
        // Shows as not followed while data is still loading.
        bool isTrack = _character.IsTrack && _character.IsGetDone;

        // Text
        view.ic_Trace_Text.text = isTrack ? R_String.Get(82) : R_String.Get(81);

        // Image
        Image image = view.ic_Trace.targetGraphic as Image;
        image.sprite = isTrack ? view.ic_Trace_Image_On : view.ic_Trace_Image_Off;
    }

    public void UpdateUI_Doll()
    {
        if (!_character.IsGetDone) return;

        view.ic_DollImage.LoadDoll(_character.DollID);
        R_Doll r = TableData.GetData<R_Doll>(_character.DollID);
        // If no R_Doll row is found, effect ID 0 is passed to the slot.
        int effectID = r == null ? 0 : r.EffectID;
        view.ic_DollEffectSlot.LoadParticle(effectID);
    }
    #endregion

    #region Keyboard Controll System
    protected override void OnBackPressed()
    {
        // Routes the back key through the go-back button so its listener removal and cleanup run
        // too.
        if (view && view.ic_GoBack)
            view.ic_GoBack.onClick.Invoke();
        else base.OnBackPressed();
    }
    #endregion



    #region 收禮
    void Update()
    {
        // New gifts are checked only while an animation is playing and GiftManager reports
        // HasShow.
        if (Light.Count != 0)
        {
            //當前顯示動畫裡的禮物ID，在伺服器要求取下一個
            if (GiftManager.Instance.HasShow)
                CheckGiftLight();

            foreach (var key in Light.Keys)
            {
                //垃圾回收
                if (System.DateTime.Now >= key)
                {
                    Destroy(Light[key]);
                    Light.Remove(key);
                    // Leaving the loop right after Remove keeps the dictionary from being
                    // enumerated after it has changed, so at most one expired entry goes per
                    // frame.
                    break;
                }
            }
        }//播放結束需要Reset檢查等待清單
        else if (WaitLight.Count != 0)
        {
            ReCheckWaitList();
        }


    }
    /// <summary>
    /// Destroys every live gift animation; WaitLight is left as it is.
    /// </summary>
    void OnHide()
    {
        foreach (var obj in Light.Values)
        {
            Destroy(obj);
        }
        Light.Clear();
    }

    /// <summary>
    /// 重新檢查等待收禮清單
    /// </summary>
    void ReCheckWaitList()
    {

        if (WaitLight.Count == 0)
            return;

        for (int i = 0; i < WaitLight.Count; i++)
            GiftManager.Instance.SetGiftList(WaitLight[i]);
        WaitLight.Clear();

        CheckGiftLight();
    }

    /// <summary>
    /// 檢查收禮動畫
    /// </summary>
    void CheckGiftLight()
    {
        // Gift animations play only when the shown card is the current player's own.
        if (!(_character.CardID == PlayerControl.CurrentControl.PlayerData.CardID))
            return;

        //設定表演的禮物ID
        List<byte> GetGiftIDList;


        if (!GiftManager.Instance.TryShowGetGiftLight(out GetGiftIDList))
            return;


        for (int i = 0; i < GetGiftIDList.Count; i++)
        {
            ShowGetGiftLight(GetGiftIDList[i]);
        }

        // The list is emptied after use because GiftManager hands it over through the out
        // parameter.
        GetGiftIDList.Clear();
        GetGiftIDList = null;

    }

    /// <summary>
    /// 顯示收禮動畫
    /// </summary>
    /// <param name="GiftID"></param>
    void ShowGetGiftLight(byte GiftID)
    {

        R_Gift gift = TableData.GetData<R_Gift>(GiftID);

        // Gifts of up to three lights spawn immediately; the active child is SendLight − 1, so
        // SendLight must be at least 1.
        if (gift.SendLight <= 3)
        {
            // 一星光以上、三星以下之禮物。
            view.GiftPic.enabled = false;
            view.GiftPic.LoadSprite(gift.IconName);

            GameObject Obj = Instantiate(view.GiftObj);

            Obj.name = GiftID.ToString();//紀錄顯示

            //設定坐標
            Obj.transform.SetParent(view.GiftObj.transform.parent);
            // Integer Random.Range excludes its maximum, so x falls in −250…289 and y in 350…449.
            Obj.transform.localPosition = (Vector3.right * (Random.Range(0, 540) - 250)) + (Vector3.up * (Random.Range(400, 500) - 50));//第二種


            Obj.transform.localScale = view.GiftObj.transform.localScale;
            Obj.transform.GetChild(gift.SendLight - 1).gameObject.SetActive(true);
            //星圖
            Image img = Obj.transform.GetChild(gift.SendLight - 1).GetComponent<Image>();
            if (img != null)
                img.LoadSprite(gift.IconName);
            Obj.SetActive(true);
            //移動動畫
            uTweenPosition UTP = Obj.AddComponent<uTweenPosition>();
            UTP.duration = 3f;
            UTP.from = Obj.transform.localPosition;
            // Over 3 seconds the copy drifts down 500–799 units and sideways −25…24 units.
            UTP.to = Obj.transform.localPosition
                + (Vector3.down * Random.Range(500, 800))//礻第一種
                + (Vector3.right * (Random.Range(0, 50) - 25));//第三種




            GiftManager.AddLight(Light, Obj);
        }
        else
        {
            //如果禮物更高等級，需等待目前禮物演出結束
            if (Light.Count != 0)
            {
                //確認在等待清單中是否已有動畫物件
                if (!WaitLight.Contains(GiftID))
                {
                    // Object names hold the gift ID, which prevents queuing a gift that is already
                    // animating.
                    bool iscontain = false;
                    foreach (GameObject obj in Light.Values)
                    {
                        if (obj.name == GiftID.ToString())
                            iscontain = true;
                    }

                    if (!iscontain)
                        WaitLight.Add(GiftID);
                }

                return;
            }


            view.GiftPic.enabled = false;

            GameObject Obj = Instantiate(view.GiftObj);

            Obj.name = GiftID.ToString();//紀錄顯示
            //設定坐標
            Obj.transform.SetParent(view.GiftObj.transform.parent);
            Obj.transform.localPosition = (Vector3.right * 320) + (Vector3.down * 600);
            Obj.transform.localScale = Vector3.one;
            Obj.transform.GetChild(gift.SendLight - 1).gameObject.SetActive(true);
            Obj.SetActive(true);

            // A fixed 3.5-second lifetime; Update removes the entry once that time has passed.
            Light.Add(System.DateTime.Now.AddSeconds(3.5), Obj);

            AudioClipManager.Instance.PlaySound(GlobalConst.GiftSendSound[gift.SendLight]);
        }
    }


    #endregion

    void IGameListener.OnMessage(int observer)
    {

            // Reacts only while this screen is the last sibling under its parent.
            if (observer == (int)ClientObserver.GetGiftLight)
            {
                int LayerCount = this.gameObject.transform.parent.childCount;
                // Reacts to the gift light only while this screen is the last sibling, that is, on
                // top of its layer.
                if (this.gameObject.transform.parent.GetChild(LayerCount - 1) == this.gameObject.transform)
                {
                    CheckGiftLight();
                }
            }
        
    }
}
