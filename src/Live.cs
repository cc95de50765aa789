/*
 * Holds the client-side state of the live-streaming feature as a lazily created singleton and
 * relays between the live panel and the server connection. Each Protocol_ method sends a request
 * through PlayerControl.CurrentControl, and the matching Receive_ method takes the reply, updates
 * the cached lists or room data, then refreshes LiveUI if it is open. A host enters a room in two
 * steps: create the room, then send the stream URL, whose reply builds the room data from the
 * player's own profile and the name cached at creation. A viewer's room data is created when the
 * join is sent and filled in when the reply arrives. ClearData resets the per-room state when a
 * stream ends.
 */
using Facebook.Unity;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Live
{
    /// <summary>
    /// _UI is null whenever the panel is closed; the checks on it let replies that arrive while the
    /// panel is closed update data without touching the UI.
    /// </summary>
    private static Live _instance;    LiveUI _UI;

    /// <summary>
    ///======================
    /// 		 Var 
    ///======================
    /// </summary>
    #region Var

    List<LiveListData> liveList_Hot = new List<LiveListData>();
    List<LiveListData> liveList_Track = new List<LiveListData>();

    /// <summary>
    /// Set true by a successful URL confirmation (host) or join (viewer), and false again by
    /// ClearData.
    /// </summary>
    public bool LiveRoomDone;//是否已進入直播間
    public ToggleClick ClickKind; //選擇的機器人主題

    //Data
    LiveListData liveListData;       //進入直播房所儲存的直播房資料
    /// <summary>
    /// Shared by the host and viewer paths and null until one of them creates it; FBFeed and
    /// Receive_RefreshLiveID read its members, so they expect a room to be set.
    /// </summary>
    LiveMasterData liveMasterData;   //主播端儲存的直播房資料，

    List<ImageDollData> front_List = new List<ImageDollData>();       //前景娃娃資料
    List<ImageDollData> back_List = new List<ImageDollData>();        //背景娃娃資料
    List<TalkData> talkList = new List<TalkData>();                   //留言表
    List<ShieldedData> shieldList = new List<ShieldedData>(); //被屏蔽名單

    /// <summary>
    /// Written when a create request is sent and read only when the URL confirmation arrives, which
    /// copies it into the room title.
    /// </summary>
    string tmpRoomName;  //幫忙暫存主播房間名稱
    /// <summary>
    /// True after creation result 0, false after join result 0; Protocol_OpenShieldList sends
    /// nothing unless it is true.
    /// </summary>
    public bool IsMaster;
    #endregion
    public enum ToggleClick
    {
        Hot_Live,
        Track_Live
    }

    /// <summary>
    ///==========================
    /// 	    構造 & UI 操作
    ///==========================
    /// </summary>
    /// 

    #region UI
    public static Live Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Live();
            }
            return _instance;
        }
    }
    void OpenUI()
    {
        // The panel is looked up only when the field is empty, so after CloseUI nulls it the next
        // OpenUI looks it up again; SetAsLastSibling draws it above its siblings.
        if (!_UI)
        {
            _UI = UIStation.Class<LiveUI>();
        }
        _UI.Show();
        _UI.transform.SetAsLastSibling();
    }

    //關閉UI
    public void CloseUI()
    {
        if (_UI)
        {
            _UI.Hide();
        }
        _UI = null;
    }

    //清除資料,直播結束時用的
    public void ClearData()
    {
        // shieldList, tmpRoomName and IsMaster are left as they are, so they carry into the next
        // room until overwritten.
        talkList.Clear();   //清空留言
        liveMasterData = null;  //清空資料
        front_List.Clear();     //清空前景娃娃
        back_List.Clear();      //清空背景娃娃
        LiveRoomDone = false;

        // GiftUI is only touched when it already exists.
        if (UIStation.Exist<GiftUI>())
        {
            UIStation.Class<GiftUI>().GoBack(); //前往禮物頁
        }
    }

    #endregion
    /// <summary>
    ///########################## 傳值區 ########################## 
    /// </summary>

    #region Public
    /// <value>直播熱門清單</value>
    public List<LiveListData> LiveList_Hot
    {
        get
        { return liveList_Hot; }
    }

    /// <value>直播追蹤清單</value>
    public List<LiveListData> LiveList_Track
    {
        get { return liveList_Track; }
    }


    /// <value>取得主播或房間資料</value>
    public LiveMasterData LiveMaster
    {
        get { return liveMasterData; }
    }

    /// <value>已上傳的自訂娃娃資料</value>
    public List<ImageDollData> Front_List
    {
        get { return front_List; }
    }
    public List<ImageDollData> Back_List
    {
        get { return back_List; }
    }

    /// <value>留言資料表</value>
    public List<TalkData> TalkList
    {
        get { return talkList; }
    }
    /// <summary>檢查留言是否關鍵字，若有則代check</summary>
    public bool Check_Message(string str)
    {
        // Returns false and shows a dialog when R_Lock matches the text, so callers should send
        // the message only on true.
        if (R_Lock.IsContains(str))
        {
            MessageDialog.Show(260);
            return false;
        }
        return true;
    }

    /// <value>主播已屏蔽的名單</value>
    public List<ShieldedData> ShieldList
    {
        get { return shieldList; }
    }
    public void FBFeed(int index)
    {
        // index selects the feed row; its Content is a format string where {0} takes the host's
        // nickname and {1} the room title, e.g. "{0} live: {1}" with nickname "Host" and title
        // "Chat" gives "Host live: Chat".
        R_FBFeed feed = TableData.GetData<R_FBFeed>(index);

        if (FacebookClient.IsLoggedIn && feed != null)
        {
            string caption = feed.Caption;
            string description = string.Format(feed.Content, liveMasterData.LiveListData.NickName, liveMasterData.LiveListData.Title);
            string picturUrl = ImageManager.GetSharedPictureUrl(liveMasterData.CardID, liveMasterData.LiveListData.FBID);    //使用者FB照片
            FacebookClient.ShareLink(AppSettings.FacebookShareUrl, caption, description, picturUrl, null, null);
        }
        else
        {
            // 不管成功或失敗都會回應不利用FB訊息的流程
            CallbackFBFeed(null);
        }
    }

    /// <summary>
    /// A null result returns at once, so the not-logged-in branch of FBFeed ends with no dialog.
    /// </summary>
    private void CallbackFBFeed(IShareResult result)
    {
        if (result == null)
            return;

        if (result.Error != null)
        {
            Debug.LogError("FB發文回傳錯誤：" + result.Error);
            MessageDialog.Show(105);
        }
        else
        {
            bool success = false;

            // Success needs RawResult to parse to JSON whose "posted" value is the boolean true;
            // any exception while parsing or reading the key is swallowed and leaves success
            // false, which shows nothing.
            try
            {
                JsonData json = JsonMapper.ToObject(result.RawResult);
                JsonData posted = json["posted"];
                if (posted != null && posted.IsBoolean && (bool)posted)
                {
                    success = true;
                }
            }
            catch
            { }

            if (success)
            {
                BarManager.Instance.CheckAndSend();
                MessageDialog.Show(104);
            }

        }
    }

    public void OpenChat()
    {
        if (_UI)
        {
            _UI.OpenChatDialog();

        }
    }
    #endregion

    /// <summary>
    ///############ 主介面主要流程  ############
    /// </summary>
    #region LiveMainFlow   -直播頁
	
	//讀取直播房列表，寫在按下按鈕時
    public void Protocol_OpenLiveUI()
    {
        // Only requests the list; the panel opens when Receive_OpenLiveUI gets the reply.
        PlayerControl.CurrentControl.Send_OpenLiveList();
    }
    public void Receive_OpenLiveUI(List<LiveListData> liveList_all, List<LiveListData> liveList_track)
    {
        // Clearing empties the old list objects, so code still holding a list from LiveList_Hot or
        // LiveList_Track sees it empty; the fields then refer to the received lists themselves.
        liveList_Hot.Clear();
        liveList_Track.Clear();

        liveList_Hot = liveList_all;
        liveList_Track = liveList_track;

        OpenUI();
    }
    #endregion

    /// <summary>
    ///############ 直播Master流程  ############
    /// </summary>
    #region LiveMasterFlow    -主播端直播頁
    //Master 建立房間
    public void Protocol_CreateLiveRoom(string RoomName)
    {
         // An empty name is dropped without feedback.
         if (!string.IsNullOrEmpty(RoomName))
        {
            //建立房間，就把RoomName傳過去
            PlayerControl.CurrentControl.Send_CreateLiveEvent(RoomName);
            tmpRoomName = RoomName;//記錄相關資訊
        }
    }

    public void Receive_CreateLiveRoom(byte result)
    {
        // Codes other than those listed fall through with no action.
        switch (result)
        {
            case 0:
                //判斷是主播端
                IsMaster = true;
                if (_UI)
                {
                    _UI.InitLiveRoomUI();   //跳轉至直播房
                }
                break;
            case 1:
                //已進入直播
                break;
            case 2:
                //不符合等級
                MessageDialog.Show(401);
                break;
            case 3:
                //不符合戀愛條件
                MessageDialog.Show(403);
                break;
        }
    }

    //Master 發送URL
    public void Protocol_SendLiveUrl(string url)
    {
        if (!string.IsNullOrEmpty(url))
        {
            PlayerControl.CurrentControl.Send_CreateLiveSuccess(url);
        }
    }

    /// <summary>
    /// Only result 0 is handled; it calls _UI.GetRewardTime directly, so the panel must be open.
    /// </summary>
    public void Receive_SendLiveUrl(byte result, string url)
    {
        switch (result)
        {
            case 0:
                //成功開啟直播room
                liveMasterData = new LiveMasterData();
                liveMasterData.CardID = PlayerControl.CurrentControl.PlayerData.CardID;   //房間主播的CardID存在CardID裡面
                liveMasterData.UrlID = url;         //儲存直播URL ID;
                liveMasterData.LiveListData = new LiveListData();//先放自己的資訊
                liveMasterData.LiveListData.Title = tmpRoomName;   //放直播房名稱
                liveMasterData.LiveListData.NickName = PlayerControl.CurrentControl.PlayerData.Name;//放自己的名字，才有暱稱
                liveMasterData.LiveListData.FBID = PlayerControl.CurrentControl.PlayerData.FacebookUserID;//放FB相片資訊
                LiveRoomDone = true;
                MessageDialog.Show(408);  //顯示直播開啟的訊息
                _UI.GetRewardTime();
                break;
        }
    }

    //Master 執行直播房的功能(舉報/追蹤/離開房間)
    public void Protocol_LiveRoomAction(byte act)
    {
        // act is passed through unchanged; its meaning is set by the caller.
        PlayerControl.CurrentControl.Send_LiveRoomAct(act);
    }
    #endregion

    /// <summary>
    ///#### 直播 Viewer 流程 ######
    /// </summary>
   
    #region LiveViewerFlow       -觀眾端直播頁
    public void Protocol_JoinLiveRoom(LiveListData data)
    {
        // The room data is created before sending, with the chosen list entry as its LiveListData,
        // so Received_JoinLiveRoom fills the other fields into this same object; on a failure code
        // the object stays set.
        liveMasterData = new LiveMasterData();
        liveMasterData.LiveListData = data;
        PlayerControl.CurrentControl.Send_JoinLive(data.CardID);//帶要進入的房間的CardID
    }

    public void Received_JoinLiveRoom(LiveMasterData data, byte result)
    {
        switch (result)
        {
            case 0:   //進入房間成功
                liveMasterData.CardID = data.CardID;
                liveMasterData.UrlID = data.UrlID;
                liveMasterData.People = data.People;
                liveMasterData.IsTrack = data.IsTrack;
                // DownloadUrl is reset here as in Receive_RefreshLiveID, so no value from an
                // earlier stream remains.
                liveMasterData.DownloadUrl = null;
                IsMaster = false;   //判斷是觀眾端
                LiveRoomDone = true;
                if (_UI)
                {
                    _UI.InitLiveViewerUI();
                }
                break;
            case 1:
                //ErrorCode
                MessageDialog.Show(410);
                break;
            case 2:

                //人數已滿的訊息
                MessageDialog.Show(411);
                break;
            default:
                break;
        }
    }
    #endregion
    #region LiveLogic
    //送出相關事件
    
    /// <summary>
    ///############ 娃娃動作  ############
    /// </summary>
    #region LiveDollUpdate
	
	//Both 更新娃娃(初始進入直播和重整娃娃一起)
    public void Protocol_UpdateDoll()
    {
        PlayerControl.CurrentControl.Send_RefreshDoll();
    }

    /// <summary>
    /// Same clear-then-replace as Receive_OpenLiveUI: the old lists are emptied and the fields take
    /// the received lists.
    /// </summary>
    public void Receive_UpdateDoll(List<ImageDollData> _frontList, List<ImageDollData> _backList)
    {
        front_List.Clear();
        front_List = _frontList;

        back_List.Clear();
        back_List = _backList;

        if (_UI)
        {
            _UI.RefreshDoll();   //更新娃娃
        }
    }
    #endregion
    //Both 留言區
    public void Protocol_AddMessage(string msg) //傳送訊息
    {
        if (!string.IsNullOrEmpty(msg))
        {
            PlayerControl.CurrentControl.Send_LiveAddMessage(msg);//把留言內容送去
		}
    }

    public void Receive_AddMessage(TalkData data)//傳送訊息後接收的event
    {
        if (data==null)
        {
            return;
        }
        // Messages are appended in arrival order, and the list grows until ClearData.
        talkList.Add(data);   //塞入留言表
       
        if (_UI)
        {
            _UI.RefreshMessage();   //更新留言版
        }
    }

    /// <summary>
    ///############ 貼圖相關  ############
    /// </summary>
	//Both 傳送表情
    public void Protocol_SendEmoji(ushort idx)
    {
        PlayerControl.CurrentControl.Send_SendEmoji(idx);   //把表情ID送出去
    }

    // ---------------- 黑名單功能 -----------------
    //Both  請求其他人的資料(申請屏蔽)
    public void Protocol_RequestDataFrame(uint cardID)
    {
        PlayerControl.CurrentControl.Send_RequestDataFrame(cardID);
    }

    public void Receive_RequestDataFrame(ShieldedData data)
    {
        if (data == null)
        {
            return;
        }

        if (_UI)
        {
            _UI.SetDataFrame(data);
        }
    }

    //1.主播把人屏蔽  2.一般玩家解除
    public void Protocol_ShieldOne(uint cardID, byte act)
    {
        // act is passed through; per the comment above, hosts use it to block and players to
        // unblock.
        PlayerControl.CurrentControl.Send_ShieldSomeone(cardID, act);
    }

    /* Master 對人進行屏蔽
    Viewer 解除屏蔽
        result:  0=處理成功  1=屏蔽人數上限 2=你的權限不足 3=被解除管理
    */
    public void Receive_ShieldOne(byte result, uint cardID)
    {
        switch (result) 
        {
            case 0:
                // Result 0 toggles the entry: if the card is listed it is removed and the grid
                // refilled, otherwise a new entry with IsOn true is added, e.g. with card 42
                // listed, (0, 42) removes it and (0, 7) adds card 7.
                int index = shieldList.FindIndex(it => it.CardID == cardID);
                if (index>=0)
                {
                    shieldList.RemoveAt(index);
                    _UI.RefillShieldGrid();
                }
                else
                {
                    ShieldedData data = new ShieldedData();
                    data.CardID = cardID;
                    data.IsOn = true;
                    shieldList.Add(data);
                    MessageDialog.Show(262);
                }
                _UI.CloseDataFrame();
                break;
            case 1:
                MessageDialog.Show("已達屏蔽數量上限");
                break;
            case 2:
                MessageDialog.Show("沒有權限");
                break;
            case 3:
                // The entry is removed only if present, so a code 3 for an unlisted card just
                // shows the message.
                int _index = shieldList.FindIndex(it => it.CardID == cardID);
                if (_index >= 0)
                {
                    shieldList.RemoveAt(_index);
                }
                MessageDialog.Show("此人已經解除");
                _UI.CloseDataFrame();
                break;
        }
    }

    /// Master 開啟黑名單
    public void Protocol_OpenShieldList()
    {
        if (IsMaster)
        {
            PlayerControl.CurrentControl.Send_OpenShieldList();
        }
    }

    public void Receive_OpenShieldList(List<ShieldedData> list)
    {
        shieldList.Clear();
        shieldList = list;

        if (_UI)
        {
            _UI.OpenManagerUI();//讀取管理介面
        }
    }

    /// <summary>
    ///############ 追蹤與其他相關  ############
    /// </summary>
    public void Response_SetTrack()
    {
        if (liveMasterData == null)
        {
            return;
        }

        // The packet is read from the shared CommonObject<Packet_Character> rather than passed in;
        // it applies only when its CardID matches the current room's host.
        Packet_Character_SetTrack _data = CommonObject<Packet_Character>.Object.SetTrack;//抓資料

        if (_data.CardID == liveMasterData.CardID)
        {
            liveMasterData.IsTrack = _data.IsTrack;
            if (_data.IsTrack)
            {
                App.Behaviour.StartCoroutine(WaitTime());
            }
        }
        // The data frame is closed even when the packet was for another card.
        _UI.CloseDataFrame();//關閉追蹤時開啟的視窗
    }

    IEnumerator WaitTime()
    {
        // Live is not a MonoBehaviour, so the coroutine runs on App.Behaviour; the wait uses
        // scaled game time.
        yield return new WaitForSeconds(2);
        // The text from R_String entry 694 is sent as an ordinary chat message, so
        // Protocol_AddMessage drops it if it is empty.
        Protocol_AddMessage(R_String.Get(694));
    }

    public void Receive_Live_Reward(byte result)
    {
        // Result 0 needs no message.
        switch (result)
        {
            case 0:
                break;
            case 1:
                MessageDialog.Show("已領過");
                break;
            case 2:
                MessageDialog.Show("尚未10分鐘");
                break;
        }
    }

    public void Receive_RefreshLiveID(string id)
    {
        // The new stream id replaces UrlID and DownloadUrl is cleared, so nothing tied to the
        // previous id remains before the video is refreshed.
        liveMasterData.UrlID = id;
        liveMasterData.DownloadUrl = null;
         if (_UI)
        {
            _UI.RefreshYoutubeVideo();
        }
    }

    public void Receive_VoteSuccess()
    {
        if (_UI)
        {
            _UI.VoteSuccess();
        }
    }
    #endregion

}
