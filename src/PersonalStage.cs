/*
 * Keeps the state of the personal stage page being viewed (profile fields, video list and message
 * board) in a lazily created singleton and drives its PersonalStageUI. OpenPersonalStage sends a
 * view request and sets ReceiveOpenUI. The server's answers arrive through UpdateData or
 * UpdateDataAndOpenUI and then SetMessageList, which opens the UI once messages are in and the
 * Donation object reports IsReceive. Later replies for adding, replying, deleting, voting and
 * tracking change MessageList and the counters and then refresh the UI, and CloseUI resets
 * everything through ClearData. The code treats message numbers that are multiples of 10000 as
 * main messages and any other number as a reply under the main number below it.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using LitJson;
using Facebook.Unity;

public class PersonalStage
{
    #region 單例模式
        // singleton pattern (application context)
        private static PersonalStage _instance;
        /// <summary>
        /// Created on first access and reused by every later caller, so profile and message state
        /// persists between openings until ClearData resets it.
        /// </summary>
        public static PersonalStage Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PersonalStage();
                }
                return _instance;
            }
        }
    #endregion

    private PersonalStageUI _UI;

    /// <summary>
    /// Creates the UI through UIStation only when no instance is held, shows it and moves it to the
    /// last sibling position so it draws above its siblings. Clearing ReceiveOpenUI stops a later
    /// SetMessageList from opening the UI a second time.
    /// </summary>
    public void OpenUI()
    {
        if (!_UI)
        {
            _UI = UIStation.Class<PersonalStageUI>();
        }
        _UI.Show();
        _UI.transform.SetAsLastSibling();

        ReceiveOpenUI = false;
    }
    /// <summary>
    /// The Donation values are reset before the UI hides. _UI is dropped before ClearData runs, so
    /// the ClearVideo step inside ClearData is skipped on this path.
    /// </summary>
    public void CloseUI()
    {
        if (_UI)
        {
			CommonObject<Donation>.Object.InitValue();
            _UI.Hide();
        }
        _UI = null;

        ClearData();
        CommonObject<Character>.Object.UpdateBack();
    }
    /// <summary>
    /// Like OpenStage, this creates the UI on demand so the donate panel can open even when OpenUI
    /// has not run.
    /// </summary>
    public void OpenDonate()
    {
        if (!_UI)
        {
            _UI = UIStation.Class<PersonalStageUI>();
        }
        _UI.OpenDonateUI();
    }
    public void OpenStage()
    {
        if (!_UI)
        {
            _UI = UIStation.Class<PersonalStageUI>();
        }
        _UI.OpenStageUI();
    }

    #region 玩家資料

        private string name;
        public string Name
        {
            get
            {
                return name;
            }
        }

        public uint CardID;
        public uint BabyID;
		public string FBID;

        private ushort titleID;
        public string GetTitleIcon
        {
            get
            {
                return R_Title.GetImage(titleID);
            }
        }
        public ushort TitleID
        {
            get
            {
                return titleID;
            }
        }

        public byte GenderID;

        private uint focus;
        public uint FocusCount
        {
            get
            {
                return focus;
            }
            set
            {
                focus = value;
            }
        }

        private string introduce;
        public string Introduce
        {
            // An empty introduction returns string 115 on the player's own page and string 116 on
            // anyone else's, chosen by isSelf as last set by UpdateData or ClearData.
            get
            {
                if (introduce.Length == 0)
                {
                    if(isSelf)
                    {
                        return R_String.Get(115);
                    }
                    else
                    {
                        return R_String.Get(116);
                    }
                }
                return introduce;
            }
        }

        private List<VideoData> video = new List<VideoData>();
        public List<VideoData> Video
        {
            get
            {
                return video;
            }
            set
            {
                video = value;
            }
        }
        // 有在編輯前修改，存檔編輯過後的video列表
        public List<VideoData> EditVideo = new List<VideoData>();

        private bool isSelf = true;
        public bool IsSelf
        {
            get
            {
                return isSelf;
            }
        }

        private bool isFollow = true;
        public bool IsFollow
        {
            get
            {
                return isFollow;
            }
            set
            {
                isFollow = value;
            }
        }

        private uint msgCount;
        /// <summary>
        /// Counts only main messages whose State is 0. Receive_DeleteMessage sets State to 1, so
        /// deleted messages drop out, and replies are never counted.
        /// </summary>
        public uint MsgCount
        {
            get
            {
                uint count = 0;
                for (int i = 0; i < MessageList.Count; i++)
                {
                    if (MessageList[i].MainMessage.State == 0)
                    {
                        count += 1;
                    }
                }
                return count;
            }
        }
        
		private uint totalMsgCount;
		/// <summary>
		/// Set from data.MessageCount in UpdateData and raised by one in AddMessage.
		/// Receive_DeleteMessage leaves it unchanged.
		/// </summary>
		public uint TotalMsgCount
		{
			get
			{
				return totalMsgCount;
			}
		}

        /// <summary>
        /// 讀抓字典此訊息是否為禁語, 並且發送對話框
        /// </summary>
        private const int Message_107 = 107;

		/// <summary>
		/// Returns false and shows dialog 107 when R_Lock matches the text, so a caller should send
		/// the message only when this returns true.
		/// </summary>
		public bool Check_Message(string str){
			if(R_Lock.IsContains(str)){
				MessageDialog.Show(Message_107);
				return false;
			}
			return true;
		}

        private uint giftCount;
        public uint GiftCount
        {
            get
            {
                return giftCount;
            }
            set
            {
                giftCount = value;
            }
        }

        public uint MeiliTemp;
        /// <summary>
        /// The value is stored before BuyGiftResult is broadcast, so listeners that handle that
        /// event can read MeiliTemp.
        /// </summary>
        public void RefreshMeili(uint meili)
        {
            MeiliTemp = meili;

            CommonObject<ClientListener>.Object.Send(ClientObserver.BuyGiftResult);
        }

        private uint voteCount;
        public uint VoteCount
        {
            get
            {
                return voteCount;
            }
            set
            {
                voteCount = value;
            }
        }

        private uint viewCount;
        public uint ViewCount
        {
            get
            {
                return viewCount;
            }
            set
            {
                viewCount = value;
            }
        }

        private ulong messageEndNo;//最後一組訊息編號
        public ulong MessageEndNo
        {
            get
            {
                return messageEndNo;
            }
        }

        /// <summary>
        /// Pages for a card other than the one on display are ignored. The page is appended, then
        /// every entry is renumbered in display order, with replies right after their main message.
        /// For example, mains A with two replies and B get A=0, replies 1 and 2, and B=3.
        /// </summary>
        public void SetMessageList(uint cardID, ulong endNo, List<MessageBoardData> list)
        {
            if (CardID != cardID)
            { return; }

            messageEndNo = endNo;

            for (int i = 0; i < list.Count; i++)
            {
                MessageList.Add(list[i]);
            }

            int messageIndex = 0;
            for (int i = 0; i < MessageList.Count; i++)
            {
                MessageList[i].MainMessage.Index = messageIndex;
                messageIndex += 1;
                for (int j = 0; j < MessageList[i].ReplyMessage.Count; j++)
                {
                    MessageList[i].ReplyMessage[j].Index = messageIndex;
                    messageIndex += 1;
                }
            }

            isMessageReceived = true;

            // Opens the UI only when OpenPersonalStage asked for it and the donation data has also
            // arrived. If the donation data is not ready, the UI stays closed.
            if (ReceiveOpenUI && isMessageReceived && (CommonObject<Donation>.Object.IsReceive))
            {
                if (!_UI)
                {
                    _UI = UIStation.Class<PersonalStageUI>();
                }
                OpenUI();
            }

            /* 如果目前有開／開啟PersonalStage UI
             * 1. 主留言沒有目標物 (刷新Table)
             * 2. 有目標物 (判斷目標物有無在列表中，有的話就打開)
             */
            if (_UI.IsReady && TargetMessageNo == 0)
            {
                _UI.SetVerticalScrollCount();
            }

            if (_UI.IsReady && TargetMessageNo != 0)
            {
                _UI.CheckHasTargetMsg();
            }
        }

        private List<VoteInfo> VoteInfoList;
		/// <summary>
		/// True when at least one video has IsSubmit equal to 2. An empty list gives false.
		/// </summary>
		public bool HasSign{
            get{
			    bool hasSign = false;
                if(video.Count > 0){
                    for(int i = 0; i < video.Count;i++){
                        if(video[i].IsSubmit == 2){
                            hasSign = true;
                        }
                    }
                }
                return hasSign;
            }
        }

        private bool ReceiveOpenUI = false;
        public bool IsOpen = false;
        public bool isMessageReceived = false;
        public ulong TargetMessageNo = 0;
        private bool checkTargetMsg = false;
        /// <summary>
        /// An Id of 0 does nothing. IsOpen blocks repeat requests for two seconds: a second call
        /// inside that window shows dialog 7 and returns. TargetMessageNo selects a message to
        /// scroll to once the board loads, and 0 means none.
        /// </summary>
        public void OpenPersonalStage(uint Id,ulong MessageNo = 0)
        {
            if (Id == 0) { return; }

			isMessageReceived = false;
            TargetMessageNo = MessageNo;
            if(IsOpen == true)
			{				
                MessageDialog.Show(7);
				return;
			}
            
            IsOpen = true;
            App.Behaviour.StartCoroutine(CoutinueClick());

            PlayerControl.CurrentControl.PersonalStage_View_1(Id);
            // The loading indicator is shown for a fixed five seconds, not until the response
            // arrives.
            App.Behaviour.StartCoroutine(OpenLoading());

            ReceiveOpenUI = true;
        }

        /// <summary>
        /// Releases the IsOpen block two seconds after OpenPersonalStage sets it.
        /// </summary>
        IEnumerator CoutinueClick()
        {
            yield return new WaitForSeconds(2.0f);
            IsOpen = false;
        }

        IEnumerator OpenLoading()
        {
            CommonObject<Loading>.Object.Show(LoadingKind.ReadData, true);
            yield return new WaitForSeconds(5);
            CommonObject<Loading>.Object.Show(LoadingKind.ReadData, false);
        }

		// 取得分享用個人大頭照網址
		public void FBFeed(int index)
		{
			// Looks up the feed row by index. The row's Content is used as a format string with
			// Name as {0} and CardID as {1}.
			R_FBFeed fbFeed = TableData.GetData<R_FBFeed>(index);
			if (FacebookClient.IsLoggedIn && fbFeed != null)
			{
				// FB回傳標題
				string title = fbFeed.Caption;
				// FB回傳內容
				string content = string.Format(fbFeed.Content, Name, CardID);
				// 圖片
				string pictureUrl = ImageManager.GetSharedPictureUrl(CardID, FBID);

				FacebookClient.ShareLink(AppSettings.FacebookShareUrl, title, content, pictureUrl, CallbackFBFeed, null);
			}
			else
			{
				// A null result makes CallbackFBFeed return at once, so nothing is shown when the
				// user is not logged in or the row is missing.
				CallbackFBFeed(null);
			}
		}

		// FB發文回傳
		private void CallbackFBFeed(IShareResult result)
		{
			// Errors show dialog 105. Otherwise success is read from the "posted" flag in the raw
			// JSON. Any exception while reading it leaves posted false, so a cancelled share
			// simply gives no reward.
			if (result == null) { return; }

			if (result.Error != null) // 發文發生問題通知不接繼續
			{
				Debug.LogError("FB發文回傳錯誤：" + result.Error);
				MessageDialog.Show(105);
			}
			else
			{
				// {"posted":true,"completionGesture":"post"}   FB回傳成功
				// {} 取消發文 
				bool posted = false; // 有無分享成功
				try
				{
					JsonData jsonData = JsonMapper.ToObject(result.RawResult);
					JsonData posted_data = jsonData["posted"];
					if (posted_data != null && posted_data.IsBoolean && (bool)posted_data)
					{
						posted = true;
					}
				}
				catch { }

				if (posted)
				{
					// The share reward and dialog 104 follow only a confirmed post.
					BarManager.Instance.CheckAndSend(); // 自己登入分享取獎勵
					MessageDialog.Show(104);
				}
			}
		}


        /// <summary>
        /// Copies the server profile into this object. isSelf decides the Introduce fallback text
        /// and is reset to false by ClearData.
        /// </summary>
        public void UpdateData(PersonalStageData data, bool self)
        {
            isSelf = self;
			FBID = data.FBID;
            CardID = data.CardID;
            name = data.Name;
            GenderID = data.GenderID;
            titleID = data.TitleID;
            isFollow = data.IsFollow;
            focus = data.Focus;
            introduce = data.Introduce;
            // The old list is cleared before video is replaced by data.Video. From here on, video
            // and data.Video are the same list object.
            video.Clear();
            //影片列表
            video = data.Video;
            // EditVideo gets field-by-field copies, so editing it leaves the entries in video
            // unchanged.
            EditVideo.Clear();
            for (int i = 0; i < data.Video.Count; i++)
            {
                VideoData val = new VideoData();
                val.Index = data.Video[i].Index;
                val.IsSubmit = data.Video[i].IsSubmit;
                val.URL = data.Video[i].URL;
                val.Name = data.Video[i].Name;
                val.Year = data.Video[i].Year;
                val.Month = data.Video[i].Month;
                val.Day = data.Video[i].Day;
                val.Hour = data.Video[i].Hour;
                val.Min = data.Video[i].Min;
                val.IsMaster = data.Video[i].IsMaster;
                EditVideo.Add(val);
            }


            // Videos marked IsMaster are moved to the front. For example, [A, B(master)] becomes
            // [B, A]. With fewer than two videos there is nothing to reorder.
            if(video.Count >= 2)
            {
                //把有被標記為主歌的歌曲移到列表第1個
                for(int i= 0 ; i < video.Count; i++)
                {
                    if (video[i].IsMaster == true && i != 0)
                    {
                        VideoData tempData = new VideoData();
                        tempData = video[i];
                        video.RemoveAt(i);
                        video.Insert(0, tempData);
                    }
                }
            }

            msgCount = data.MessageCount;
            giftCount = data.GiftCount;
            voteCount = data.VoteCount;
			totalMsgCount = data.MessageCount;

            // MessageList ends up as the same list object as data.Message. The fresh list created
            // just before is discarded.
            MessageList = new List<MessageBoardData>();
            MessageList.Clear();
            MessageList = data.Message;
        }

        /// <summary>
        /// isSelf, CardID and the counters go back to defaults. MessageList becomes null, so
        /// MsgCount, AddMessage and the other message methods need UpdateData to run before they
        /// are used again.
        /// </summary>
        public void ClearData()
        {
            isSelf = false;
			FBID = string.Empty;
            CardID = 0;
            name = string.Empty;
            GenderID = 0;
            titleID = 0;
            IsFollow = false;
            focus = 0;
            introduce = String.Empty;
            video.Clear();

            //留言訊息
            TargetMessageNo = 0;

            msgCount = 0;
            giftCount = 0;
            voteCount = 0;

            if (MessageList != null)
            { MessageList.Clear(); }
            MessageList = null;

            isMessageReceived = false;

            CommonObject<Donation>.Object.InitValue();

            // The video display is cleared only while a UI instance is still held.
            if (_UI)
            {
                _UI.ClearVideo();
            }
        }

        public void SetViewCount(uint count)
        {
            viewCount = count;
        }

        /// <summary>
        /// isMessageReceived is set to false right after UpdateData, so the check below is false at
        /// this point. The UI is opened later by SetMessageList once the message page arrives.
        /// </summary>
        public void UpdateDataAndOpenUI(PersonalStageData data, bool isSelf)
        {
            UpdateData(data, isSelf);
            isMessageReceived = false;

            if (!_UI)
            {
                _UI = UIStation.Class<PersonalStageUI>();
            }

            if (CommonObject<Donation>.Object.IsReceive && isMessageReceived)
            {
                OpenUI();
            }
        }

        /// <summary>
        /// Polls once per frame until both the donation and message data are in, then waits one
        /// more frame before OpenUI.
        /// </summary>
        IEnumerator ProcessComplete()
        {
            while (!CommonObject<Donation>.Object.IsReceive || !isMessageReceived)
            {
                yield return null;
            }

            yield return null;
            OpenUI();
        }

        /// <summary>
        /// With no target this returns true. For a main-message target it returns true if that
        /// message is already loaded. If the last loaded number has reached MessageEndNo, it clears
        /// the target and returns true, which falls back to the top of the list. Otherwise it
        /// requests the next page and returns false. Reply targets return true.
        /// </summary>
        private bool CheckListHaveTargetMsg 
        {
            get
            {
                if (TargetMessageNo == 0)
                { return true; }

                if (TargetMessageNo % 10000 == 0)
                {
                    bool IsUnCheck = MessageList.Exists(data => data.MainMessage.MessageNo == TargetMessageNo);
                    if (IsUnCheck == true)
                    { return true; }
                    else
                    {
                        //已經搜完所有留言, 但還是沒有找到目標物 => 返回第1組留言
                        if (MessageList[MessageList.Count - 1].MainMessage.MessageNo >= MessageEndNo)
                        {
                            TargetMessageNo = 0;
                            return true;
                        }
                        SeeMoreMessage();
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Stops once the last loaded main message equals messageEndNo. Otherwise it asks the
        /// server for the page after the last loaded message number.
        /// </summary>
        public void SeeMoreMessage()
        {
            if (MessageList[MessageList.Count - 1].MainMessage.MessageNo == messageEndNo)
            { return; }
            PlayerControl.CurrentControl.Send_MessageBoard_View(CardID, MessageList[MessageList.Count - 1].MainMessage.MessageNo, 2);
        }

        /// <summary>
        /// The new message goes to the front. Each main message and its replies then get
        /// MessageIndex equal to the main message's position, so replies share their parent's
        /// index.
        /// </summary>
        public void AddMessage(uint cardID, MessageBoardData data)
        {
            if (data == null || CardID != cardID)
            { return; }

            MessageList.Insert(0, data);
            for (int i = 0; i < MessageList.Count; i++)
            {
                MessageList[i].MainMessage.MessageIndex = i;
                for (int j = 0; j < MessageList[i].ReplyMessage.Count; j++)
                {
                    MessageList[i].ReplyMessage[j].MessageIndex = i;
                }
            }

            // When this is the only message, it is also the last one, so messageEndNo becomes its
            // number and SeeMoreMessage asks for nothing more.
            if (MessageList.Count == 1)
            { messageEndNo = MessageList[MessageList.Count - 1].MainMessage.MessageNo; }
            // This counts every entry, deleted ones included, which is not the same as MsgCount.
            msgCount = (uint)MessageList.Count;
            totalMsgCount += 1;

            _UI.RefreshView(1);
        }

        /// <summary>
        /// A reply's MessageNo equals its main message's number, which is how the parent is found.
        /// ReplyEndNo then records the newest reply number.
        /// </summary>
        public void AddReplyMessage(uint cardID, MessageData data)
        {
            if (data == null || CardID != cardID)
            { return; }

            int index = MessageList.FindIndex(boardData => boardData.MainMessage.MessageNo == data.MessageNo);
            MessageList[index].ReplyMessage.Add(data);
            MessageList[index].MainMessage.ReplyEndNo = data.ReplyNo;

            _UI.RefreshReplyMessage();
        }

        /// <summary>
        /// Appends an extra page of replies to the matching main message. The UI either refreshes
        /// replies or looks for the target message, depending on TargetMessageNo.
        /// </summary>
        public void AddMoreReply(uint cardID, List<MessageData> replyList, ulong messageNo)
        {
            if (replyList.Count == 0 || CardID != cardID)
            { return; }

            int index = MessageList.FindIndex(boardData => boardData.MainMessage.MessageNo == messageNo);
            for (int i = 0; i < replyList.Count; i++)
            {
                MessageList[index].ReplyMessage.Add(replyList[i]);
            }

            if (_UI.IsReady && TargetMessageNo == 0)
            {
                _UI.RefreshReplyMessage();
            }

            if (_UI.IsReady && TargetMessageNo != 0)
            {
                _UI.CheckHasTargetMsg();
            }
        }

        public void Response_SetTrack()
        {
            Packet_Character packet = CommonObject<Packet_Character>.Object;
            // The follow state comes from the shared Packet_Character object, not from a
            // parameter.
            isFollow = packet.SetTrack.IsTrack;

            if (_UI)
            {
                _UI.UpdateUI_Track();
            }
        }

        private MessageData messageData;
        private MessageData replyData;
        private List<MessageData> replyList;

        public List<MessageBoardData> MessageList = new List<MessageBoardData>();
        

        private MessageBoardData messageBoardData;
        
        private MessageData deleteData;
        private Transform deleteTrans;
        
        private byte kind;
        private int MessageIndex = 0;

        /// <summary>
        /// Nothing is sent if the message or transform is null or Kind is 0. The message, transform
        /// and position are kept for Receive_DeleteMessage.
        /// </summary>
        public void Send_Protocol_DeleteMessage(MessageData messageData, Transform trans, byte Kind, int messageIndex)
        {
            // ---Fail Conditions---------------
            if (messageData == null)
            { return; }
            if (trans == null)
            { return; }
            if (Kind == 0)
            { return; }
            // ---Fail Conditions---------------

            deleteData = messageData;
            deleteTrans = trans;
            kind = Kind;
            MessageIndex = messageIndex;
            // Kind 1 deletes a main message by its MessageNo. Any other nonzero kind deletes a
            // reply by its ReplyNo.
            if (kind == 1)
            {
                PlayerControl.CurrentControl.SendMessageBoard_Delete(deleteData.MessageNo);
            }
            else
            {
                PlayerControl.CurrentControl.SendMessageBoard_Delete(deleteData.ReplyNo);
            }
        }

        /// <summary>
        /// A result of 0 means the delete succeeded, and any other value is ignored. The stored
        /// MessageIndex is used first and is looked up again by number only if the entry there does
        /// not match.
        /// </summary>
        public void Receive_DeleteMessage(byte result, ulong messageNo)
        {
            if (result == 0)
            {
                if (messageNo % 10000 == 0)
                {
                    //索引值長跟資料值不對稱 更新索引值
                    if (MessageList[MessageIndex].MainMessage.MessageNo != messageNo)
                    {
                        MessageIndex = MessageList.FindIndex(data => data.MainMessage.MessageNo == messageNo);
                    }
                    MessageList[MessageIndex].MainMessage.State = 1;  //1:刪除 0:存在

                }
                else
                {
                    // A reply number is rounded down to its main message's number, for example
                    // 30002 gives 30000. The reply with ReplyNo 30002 under it is then marked
                    // deleted.
                    ulong MessageNo = messageNo / 10000 * 10000;
                    if (MessageList[MessageIndex].MainMessage.MessageNo != MessageNo)
                    {
                        MessageIndex = MessageList.FindIndex(data => data.MainMessage.MessageNo == MessageNo);
                    }
                    int ReplyIndex = MessageList[MessageIndex].ReplyMessage.FindIndex(data => data.ReplyNo == messageNo);
                    MessageList[MessageIndex].ReplyMessage[ReplyIndex].State = 1;  //1:刪除 0:存在
                }

                //更新留言
                if (MsgCount != 0)
                {
                    deleteTrans.SendMessage("ScrollCellIndex", MessageIndex + 2);
                }
                else
                {
                    _UI.RefreshView(1);
                }
            }
        }

        /// <summary>
        /// Updates for another card are ignored. Otherwise one vote is added locally and the UI is
        /// told the vote succeeded.
        /// </summary>
        public void Receive_VoteCount(uint ID, uint count)
        {
            if (CardID != ID)
            {
                return;
            }
            voteCount += 1;

            if (_UI)
            {
                _UI.ReceiveVoteSuccess();
            }
        }

        public void UpdateVoteInfo(List<VoteInfo> list)
        {
            VoteInfoList = list;
        }

        /// <summary>
        /// Scans the whole VoteInfoList and returns true when any entry matches both the activity
        /// and the card. VoteInfoList must first be set by UpdateVoteInfo.
        /// </summary>
        public bool CheckIsVoted(byte actID, uint ID)
        {
            bool IsVoted = false;
            for (int i = 0; i < VoteInfoList.Count; i++)
            {
                if (VoteInfoList[i].ActID == actID && VoteInfoList[i].CardID == ID)
                {
                    IsVoted = true;
                }
            }
            return IsVoted;
        }

        /// <summary>
        /// Builds a board of 100 main messages numbered i*10000 with sequential Index values.
        /// Entries 2 and 5 get 2 and 5 replies, numbered main + 1, main + 2 and so on.
        /// </summary>
        private void SetFakeData()
        {
            List<MessageBoardData> messageBoardDataList = new List<MessageBoardData>();
            int index = 0;
            for (int i = 0; i < 100; i++)
            {
                messageBoardData = new MessageBoardData();
                messageData = new MessageData();
                replyList = new List<MessageData>();

                messageData.CardID = (uint)(i + 10000);
                messageData.Name = string.Format("人名{0}", i);
                messageData.Message = string.Format("主留言訊息測試第{0}筆", i);
                messageData.Time = new DateTime(2016, 10, 11, 15, 20, 0);
                messageData.MessageNo = (ulong)(i * 10000);
                messageData.Index = index;
                index += 1;

                if (i == 2 || i == 5)
                {
                    for (int j = 0; j < i; j++)
                    {
                        replyData = new MessageData();

                        replyData.CardID = (uint)(i + 10001);
                        replyData.Name = string.Format("回覆人名{0}", i);
                        replyData.Message = string.Format("回覆內容訊息測試第{0}筆", j);
                        replyData.Time = DateTime.Now;

                        replyData.MessageNo = messageData.MessageNo;
                        replyData.ReplyNo = replyData.MessageNo + (ulong)(j + 1);

                        replyData.Index = index;
                        index += 1;

                        replyList.Add(replyData);
                    }

                    if (i == 5)
                    {
                        messageData.ReplyEndNo = 60000 + 10;
                    }
                }

                messageBoardData.MainMessage = messageData;
                messageBoardData.ReplyMessage = new List<MessageData>();
                messageBoardData.ReplyMessage = replyList;

                messageBoardDataList.Add(messageBoardData);
            }

            VideoData tempVideoData;
            List<VideoData> tempVideoList = new List<VideoData>();
            // The second video is marked IsMaster, so UpdateData moves it to the front.
            for (int i = 0; i < 2; i++)
            {
                tempVideoData = new VideoData();
                if (i == 0)
                {
                    tempVideoData.URL = "https://www.youtube.com/watch?v=XAtr9OeQEkU";
                    tempVideoData.Index = 0;
                    tempVideoData.Name = "歌曲001";
					tempVideoData.IsMaster = false;
                }
                if (i == 1)
                {
                    tempVideoData.URL = "https://www.youtube.com/watch?v=VmmXcu8XR8E";
                    tempVideoData.Index = 1;
                    tempVideoData.Name = "歌曲002";
					tempVideoData.IsMaster = true;
                }
                tempVideoList.Add(tempVideoData);
            }

            PersonalStageData data = new PersonalStageData();
            data.Name = "名稱";


            data.CardID = PlayerControl.CurrentControl.PlayerData.CardID;
            data.FBID = "100000000000000";
            data.TitleID = 1;
            data.Focus = 10000;
            data.Introduce = "沒什麼 就是介紹";

            data.GiftCount = 1;
            data.VoteCount = 2000;
            data.ViewCount = 50000;

            data.GenderID = 1;
            data.IsFollow = false;

            //影片列表
            data.Video = tempVideoList;

            // Loads the built profile as the player's own page with the player's current CardID.
            UpdateData(data, true);
        }
    #endregion
}
