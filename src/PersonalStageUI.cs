/*
 * Drives the personal stage screen: a message board in a recycling vertical scroll, a video player
 * that cycles through the owner's video list, a donation ranking panel and a heart-vote dialog.
 * Create wires buttons and tween callbacks once, while OnShowForm runs on every show. OnShowForm
 * reloads the board, the texts and the videos, and starts the Process_YoutubeVedio coroutine,
 * which resolves download URLs through a background delegate before it loads the first video.
 * VideoIndex is the shared cursor read by playback end, the arrow buttons, the song buttons and
 * the follow icon. The fadeOut flag and timer_f, advanced in Update, hide the player controls
 * three seconds after they were last shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.Events;

public class PersonalStageUI : UIController, IGameListener {

	#region Member

	public PersonalStageView _view;
	/// <summary>
	/// Recycling scroll for the message board; every refill sets totalCount to two more than the
	/// number of loaded messages.
	/// </summary>
	private LoopVerticalScrollRect VerticalScroll;
    private RawImage YoutubePic;
    /// <summary>
    /// Position in _personal.Video of the video now selected; every step that moves it wraps around
    /// the ends of the list.
    /// </summary>
    private int VideoIndex;
    /// <summary>
    /// Set only by RequestVideo after every entry has been given a chance to get a download URL;
    /// until then the NoVideo button does nothing.
    /// </summary>
    private bool NoVideoBtnCanClick;
    /// <summary>
    /// Set by the first-frame and error callbacks; Update only formats the time label after this,
    /// and SongBtnClick refuses to switch videos before it.
    /// </summary>
    private bool VideoIsReady;
    /// <summary>
    /// True when this UI was not the last sibling under its parent at the moment the first frame
    /// arrived; in that case playback is paused at once.
    /// </summary>
    private bool leaveUI;
    /// <summary>
    /// Mirrors whether the current video's name is in VideoList, and picks between add and remove
    /// in SongClick.
    /// </summary>
    private bool IsAddVideo;
    /// <summary>
    /// Seconds since the player controls were last shown or touched; Update hides the controls once
    /// its whole part reaches 3.
    /// </summary>
    private float timer_f;
    private float seekMin;
    private float seekSec;
    private float totalMin;
    private float totalSec;
    private int timer_i;
    private Vector2 vector;
    /// <summary>
    /// 0 means the dialog posts a new message, 1 means it replies to MessageNo; set by
    /// OpenMessageDialog and read by SendMessage.
    /// </summary>
    private byte Kind;
    private ulong MessageNo;
    private uint ReplyCardID;
    /// <summary>
    /// Element 0 is the normal song button sprite and element 1 the one for the selected song; see
    /// SetYoutubeVideo.
    /// </summary>
    private string[] BtnPic = { "com_btn_020", "com_btn_021" };
    /// <summary>
    /// Length in seconds of every control cross-fade.
    /// </summary>
    private float duration = 0.5f;
    private bool IsSongBtnShow = true;
    private string followPic = "com_btn_042";
    private string nofollowPic = "com_btn_011";
    /// <summary>
    /// True while the controls are shown and the auto-hide countdown runs; false after FadeOut, and
    /// FadeAlphaComplete only deactivates the controls in that state.
    /// </summary>
    private bool fadeOut = true;

    /// <summary>
    /// Portrait and full-screen poses of the player and its arrows: FullScreen tweens from start to
    /// end values, and EndScreen back. The end pose turns them -90 degrees about Z and stretches
    /// them 1.8 by 1.6.
    /// </summary>
    private Vector3 startPos = new Vector3(0f, 277.5f, 0f);
    private Vector3 endPos = new Vector3(0f, 0f, 0f);
    private Vector3 startRot = new Vector3(0f, 0f, 0f);
    private Vector3 endRot = new Vector3(0f, 0f, -90f);
    private Vector3 startScale = new Vector3(1f, 1f, 0f);
    private Vector3 endScale = new Vector3(1.8f, 1.6f, 0f);
    #endregion

    #region 訊息代碼

    /// <summary>
    /// The Message_ values are keys given to R_String.Get for labels, and the MSG_ values are
    /// mostly dialog ids for MessageDialog.Show.
    /// </summary>
    private const int Message_100 = 100;    //個人舞台
	private const int Message_101 = 101;	//個人形象的留言回應&打賞代碼
	private const int Message_102 = 102;	//關於角色
	private const int Message_103 = 103;	//當前主題
	private const int Message_104 = 104;	//的留言回應&打賞
	private const int Message_106 = 106;	//目前尚未修改角色形象網址
	private const int Message_113 = 113;	//對方尚未修改角色形象網址 
	private const int Message_121 = 121;	//目前無法顯示的影片
	private const int Message_122 = 122;	//對方無法顯示的影片
	private const int Message_123 = 123;	//投出愛心票選區說明
	private const int Message_124 = 124;	//本次投票愛心將套用於下次投票
	private const int Message_131 = 131;	//友善互動留言區
	private const int Message_132 = 132;	//本月總打賞
	private const int Message_133 = 133;	//本月總打賞主播
	private const int Message_134 = 134;	//尚無打賞
    private const int Message_135 = 135;
    private const int Message_143 = 143;    //輸入留言

    private const int MSG_008 = 8;
    private const int MSG_101 = 101;
    private const int MSG_108 = 108;    //影片審核未過
    private const int MSG_109 = 109;    //影片審核進行中
    private const int MSG_110 = 110;    //影片審核確認中
    private const int MSG_113 = 113;    //輸入留言限制文字訊息 
    private const int MSG_114 = 114;    //愛心不足
    private const int MSG_115 = 115;    //沒有愛心票
    private const int MSG_116 = 116;    //沒有票可用
    private const int MSG_117 = 117;    //有票可用
    private const int MSG_118 = 118;    //投入愛心票成功
    private const int MSG_119 = 119;    //愛心票選尚未開始
    private const int MSG_128 = 128;    //無法連結道YOUTUBE
    private const int MSG_153 = 153;    //已超過本次投票時間
    #endregion
    /// <summary>
    /// Cached PersonalStage.Instance; assigned in OnShowForm and read by nearly every method, so
    /// those methods are only valid after a show.
    /// </summary>
    PersonalStage _personal;
	public PersonalStageUI () {
	}

	/// <summary>
	/// Runs once, and only wires listeners and tween callbacks; anything that depends on the shown
	/// person's data is left to OnShowForm.
	/// </summary>
	protected override void Create () {
		_view = PrefabObject.GetComponent<PersonalStageView>();

        VerticalScroll = _view.VerticalScrollRect;

		//返回按鈕
		_view.BackBtn.onClick.AddListener(()=>{
            if (_view.StageObj.activeSelf)
            {
                _personal.CloseUI();
            }else if (_view.DonateUI.activeSelf)
            {
                OpenStageUI();
            }
            if (UIStation.Exist<GiftUI>())
            {
                UIStation.Class<GiftUI>().GoBack();
            }
			AudioClipManager.Instance.PlaySound (1);
		});

        //BUG回報按鈕
        _view.FBtn02.onClick.AddListener(BugReport);
        //FAQ按鈕
        _view.FBtn03.onClick.AddListener(QuestionClick);
        //影片新增按鈕
        _view.EditBtn.onClick.AddListener(SongClick);

        //打賞 伸縮控制
        _view.DonateGrid.gameObject.SetActive(false);

        //留言
        _view.GiftBtn.onClick.AddListener(ShowGift);
        //送出訊息 留言回應
        _view.SendBtn.onClick.AddListener(SendMessage);
        //留言介面取消按鈕
        _view.CloseDialog.onClick.AddListener(CloseMessageDialog);
		_view.MsgBtn.onClick.AddListener (MessageClick);
        _view.VoteBtn.onClick.AddListener(VoteClick);

        YoutubePic = _view.YoutubeObj.GetComponent<RawImage>();

        //淡出完成則隱藏
        _view.SeekBgTweener.OnTweenFinished = () => { FadeAlphaComplete(); };
        _view.HandleTweener.OnTweenFinished = () => { FadeAlphaComplete(); };
        _view.FillTweener.OnTweenFinished = () => { FadeAlphaComplete(); };
        _view.SeekBarBgTweener.OnTweenFinished = () => { FadeAlphaComplete(); };
        
        _view.PlayBtn.GetComponent<MyCustomTweener>().OnTweenFinished = () => { FadeAlphaComplete(); };
        _view.PauseButton.GetComponent<MyCustomTweener>().OnTweenFinished = () => { FadeAlphaComplete(); };
        _view.FullScreenBtn.GetComponent<MyCustomTweener>().OnTweenFinished = () => { FadeAlphaComplete(); };
        _view.EndScreenBtn.GetComponent<MyCustomTweener>().OnTweenFinished = () => { FadeAlphaComplete(); };
        _view.VideoSeek.GetComponent<MyCustomTweener>().OnTweenFinished = () => { FadeAlphaComplete(); };
        _view.LeftBtn.GetComponent<MyCustomTweener>().OnTweenFinished = () => { FadeAlphaComplete(); };
        _view.RightBtn.GetComponent<MyCustomTweener>().OnTweenFinished = () => { FadeAlphaComplete(); };

        //當影片拉動Slider，則計時歸0
        SeekBarCtrl seekBarCtrl = _view.SeekBar.GetComponent<SeekBarCtrl>();
        // Dragging the seek bar counts as interaction and restarts the three-second auto-hide
        // countdown.
        seekBarCtrl.DragAction = () =>
        {
            timer_f = 0;
        };

        _view.FullScreenBtn.onClick.AddListener(FullScreen);
        _view.EndScreenBtn.onClick.AddListener(EndScreen);
        
        // Sends the vote for this card using the index from row 1 of R_GameInfomation, and records
        // the voted person locally. The dialog stays open until ReceiveVoteSuccess closes it.
        _view.SendVote.onClick.AddListener(() =>
        {
            R_GameInfomation r = TableData.GetData<R_GameInfomation>(1);
            PlayerControl.CurrentControl.SendVote(_personal.CardID, r.Index);
            RecordVoting.Instance.AddVotingInfo(_personal.CardID, _personal.FBID, _personal.Name);
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        });
        _view.CancelVote.onClick.AddListener(()=> {
            _view.VoteObj.SetActive(false);
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        });
        // Tapping the placeholder shows the arrows when there are two or more videos, and restarts
        // the auto-hide countdown. It does nothing until RequestVideo has finished.
        _view.NoVideoBtn.onClick.AddListener(()=> {
            if (NoVideoBtnCanClick)
            {
                if (_personal.Video.Count >= 2)
                {
                    _view.LRObject.SetActive(true);
                }
                
                //上一首下一首 顯示
                if (_personal.Video.Count >= 2)
                {
                    _view.LeftBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(1, duration, true);
                    _view.RightBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(1, duration, true);
                }
                //淡入
                fadeOut = true;
                timer_f = 0;
            }
        });

        // Five fixed song slots; SetYoutubeVideo and CheckSongBtn also assume exactly five.
        _view.SongBtn[0].onClick.AddListener(() => { SongBtnClick(0); });
        _view.SongBtn[1].onClick.AddListener(() => { SongBtnClick(1); });
        _view.SongBtn[2].onClick.AddListener(() => { SongBtnClick(2); });
        _view.SongBtn[3].onClick.AddListener(() => { SongBtnClick(3); });
        _view.SongBtn[4].onClick.AddListener(() => { SongBtnClick(4); });

        _view.SongMenu.onClick.AddListener(MenuSongBtnClick);

        // Pauses the video when the match manager raises OpenEvent; OnShowForm removes this
        // handler and adds it again, so repeated shows leave one subscription.
        MatchManager.Instance.OpenEvent += PauseClick;
        EventHandler.OnShowForm = OnShowForm;
        EventHandler.OnHideForm = OnHideForm;
	}

    /// <summary>
    /// Hardware back key; does what the on-screen back button does, but with the shared click
    /// sound.
    /// </summary>
    protected override void OnBackPressed()
    {
        if (_view.StageObj.activeSelf)
        {
            _personal.CloseUI();
        }
        else if (_view.DonateUI.activeSelf)
        {
            OpenStageUI();
        }
        if (UIStation.Exist<GiftUI>())
        {
            UIStation.Class<GiftUI>().GoBack();
        }

        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    void OnShowForm()
    {
        // Must come first, because every call below reads _personal.
        _personal = PersonalStage.Instance;
        MatchManager.Instance.OpenEvent -= PauseClick;
        MatchManager.Instance.OpenEvent += PauseClick;

        UpdateView();
		SetString();
        // The coroutine runs on the shared App behaviour, so it is not tied to this UI's own
        // GameObject.
        App.Behaviour.StartCoroutine(Process_YoutubeVedio());
		CheckHasTargetMsg ();

		CommonObject<Loading>.Object.Show (LoadingKind.ReadData, false);

        //淡出
        _view.SeekBgTweener.CrossFadeAlpha(0, duration, true);
        _view.HandleTweener.CrossFadeAlpha(0, duration, true);
        _view.FillTweener.CrossFadeAlpha(0, duration, true);
        _view.SeekBarBgTweener.CrossFadeAlpha(0, duration, true);

        _view.PlayBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        _view.PauseButton.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        _view.FullScreenBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        _view.EndScreenBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        _view.VideoSeek.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        _view.LeftBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        _view.RightBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        _view.LRObject.SetActive(_personal.Video.Count >= 2);
        fadeOut = false;
        _view.FullScreenBtn.gameObject.SetActive(true);
        _view.EndScreenBtn.gameObject.SetActive(false);

        // Gift-light notices arrive through IGameListener.OnMessage while the form is shown;
        // OnHideForm removes the listener.
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.GetGiftLight);
        if (_personal.IsSelf)
        {
            _view.CheckGiftLight();
        }
        CheckSongBtn();
        CheckAddVideo();
    }

    void OnHideForm()
    {
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.GetGiftLight);
        _view.OnHide();
        MatchManager.Instance.OpenEvent -= PauseClick;
    }

    #region Video

    /// <summary>
    /// Toggles the current video in the VideoList follow list. Adding may be refused with result
    /// "same" (dialog 353) or "error" (dialog 354), and the icon only changes on success. Removing
    /// asks for confirmation with dialog 352, showing the song name.
    /// </summary>
    private void SongClick()
    {
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);

        int selectIndex = UIStation.Class<PersonalStageUI>().GetVideoIndex;
        SongData temp = new SongData();
        temp.SongName = PersonalStage.Instance.Video[selectIndex].Name;
        temp.Url = CommonObject<YoutubeVideo>.Object.GetYoutubeID(PersonalStage.Instance.Video[selectIndex].URL.Trim());
        temp.CardID = PersonalStage.Instance.CardID;
        temp.FBID = PersonalStage.Instance.FBID;

        Debug.Log("IsAddVideo : " + IsAddVideo);
        if (!IsAddVideo)
        {
            Debug.Log("ADD");

            string result = "";
            bool isAdd = VideoList.Instance.AddList(temp, out result);

            if (!isAdd)
            {
                if (result == "same")
                {
                    MessageDialog.Show(353, null);
                }
                else if (result == "error")
                {
                    MessageDialog.Show(354, null);
                }

                return;
			}
            
            _view.EditPic.LoadSprite(followPic);
            IsAddVideo = true;
        }
        else
        {
            Debug.Log("Remove");
            // The single name fills the one placeholder of dialog 352; the byte argument is the
            // count of format values.
            string[] _list = { string.Format("{0}", temp.SongName) };
            MessageDialog.Show(352, (byte)_list.Length, _list, null,
                () => {
                    AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
                    // Removal is keyed by song name, matching the name lookup in CheckAddVideo.
                    VideoList.Instance.RemoveList(temp.SongName);
                    _view.EditPic.LoadSprite(nofollowPic);
                    IsAddVideo = false;
                }, null);


        }

    }

    /// <summary>
    /// Hides the follow button when there are no videos. Otherwise it sets the icon and IsAddVideo
    /// from whether VideoList holds a video with the current video's name.
    /// </summary>
    private void CheckAddVideo()
    {
        int count = _personal.Video.Count;
        Debug.Log("count : " + count);

        if (count == 0)
        {
            _view.EditObj.SetActive(false);
            return;
        }
        else
        {
            _view.EditObj.SetActive(true);
        }

        Debug.Log("CheckAddVideo Start");

        int index = UIStation.Class<PersonalStageUI>().GetVideoIndex;

        string videoName = PersonalStage.Instance.Video[index].Name;

        if (VideoList.Instance.FindVideoList(videoName))
        {
            _view.EditPic.LoadSprite(followPic);
            IsAddVideo = true;
        }
        else
        {
            _view.EditPic.LoadSprite(nofollowPic);
            IsAddVideo = false;

        }

        Debug.Log("CheckAddVideo End");
    }
    #endregion

    #region 

    /// <summary>
    /// Runs every frame: advances the auto-hide countdown while controls are shown, and refreshes
    /// the time label once the player is ready.
    /// </summary>
    private void Update()
	{
        //三秒計時尚未點螢幕幕則隱藏
        if (fadeOut == true)
        {
            timer_f += Time.deltaTime;
            // Truncates to whole seconds; for example, 2.9 counts as 2, so hiding starts on the
            // first frame at or after 3.0 seconds.
            timer_i = (int)timer_f;
            if (timer_i >= 3)
            {
                FadeOut();
            }
        }

        //計算影片時間
        if (VideoIsReady)
        {
            // Player values are treated as milliseconds: divided by 1000 for seconds, then split
            // by 60 into minutes and seconds for the "m:ss/ m:ss" label.
            totalMin = _view.MediaPlayerCtrl.GetDuration() / 1000 / 60;
            totalSec = _view.MediaPlayerCtrl.GetDuration() / 1000 % 60;
            
            seekMin = _view.MediaPlayerCtrl.GetSeekPosition() / 1000 / 60;
            seekSec = (_view.MediaPlayerCtrl.GetSeekPosition() / 1000) % 60;

            _view.VideoSeek.text = string.Format("{0}:{1:00}/ {2}:{3:00}", seekMin, seekSec, totalMin, totalSec);
        }
    }

    /// <summary>
    /// Moves the shared video object onto the "Stage/Youtube" slot of an active Stage cell, adding
    /// the content scroll offset. If several cells have an active Stage, the last one wins.
    /// </summary>
    private void PosChange()
    {
        for (int i = 0; i < _view.Content.transform.childCount; i++)
        {
            if (_view.Content.transform.GetChild(i).Find("Stage").gameObject.activeSelf)
            {
                vector = _view.Content.GetComponent<RectTransform>().anchoredPosition + _view.Content.transform.GetChild(i).Find("Stage/Youtube").GetComponent<RectTransform>().anchoredPosition;
                _view.YoutubeObj.GetComponent<RectTransform>().anchoredPosition = vector;
            }
        }
    }

    /// <summary>
    /// Message numbers that are multiples of 10000 are main posts, and the rest are replies under
    /// the post at the number rounded down. For example, 1230005 is a reply in post 1230000. If the
    /// target is loaded, this scrolls to it. If not, it asks for more posts or replies, or clears
    /// the target once the last loaded entry equals the end marker.
    /// </summary>
    public void CheckHasTargetMsg()
    {
        if(_personal.TargetMessageNo != 0)
        {
            if(_personal.TargetMessageNo%10000 == 0)
            {
                bool hasSameMessageNo = _personal.MessageList.Exists(data => data.MainMessage.MessageNo == _personal.TargetMessageNo);
                if (hasSameMessageNo)
                {
                    GoTargetMessage();

                }
                else
                {
                    // Reads the last loaded post, so MessageList must hold at least one entry
                    // here. Reaching MessageEndNo means nothing more can load, so the target is
                    // dropped.
                    if(_personal.MessageList[_personal.MessageList.Count-1].MainMessage.MessageNo == _personal.MessageEndNo)
                    {
                        _personal.TargetMessageNo = 0;
                        return;
                    }
                    else
                    {
                        _personal.SeeMoreMessage();
                    }
                }
            }else
            {
                // Integer division strips the reply part: 1230005 / 10000 * 10000 gives 1230000.
                ulong mainMessageNo = (_personal.TargetMessageNo / 10000) * 10000;
                bool hasSameMessageNo = _personal.MessageList.Exists(data => data.MainMessage.MessageNo == mainMessageNo);
                if (hasSameMessageNo)
                {
                    int messageIndex = _personal.MessageList.FindIndex(data => data.MainMessage.MessageNo == mainMessageNo);
                    bool hasSameReplyNo = _personal.MessageList[messageIndex].ReplyMessage.Exists(data => data.ReplyNo == _personal.TargetMessageNo);
                    if (hasSameReplyNo)
                    {
                        GoTargetMessage();
                    }
                    else
                    {
                        // A post with no loaded replies gives up on the target, since there is no
                        // last reply number to page from.
                        if(_personal.MessageList[messageIndex].ReplyMessage.Count == 0)
                        {
                            _personal.TargetMessageNo = 0;
                            return;

                        }
                        if (_personal.MessageList[messageIndex].MainMessage.ReplyEndNo == _personal.MessageList[messageIndex].ReplyMessage[_personal.MessageList[messageIndex].ReplyMessage.Count - 1].ReplyNo)
                        {
                            _personal.TargetMessageNo = 0;
                            return;
                        }
                        // Requests the replies after the last loaded one, passing that reply
                        // number as the paging point.
                        PlayerControl.CurrentControl.SendMessageBoard_ViewReply(_personal.CardID, _personal.MessageList[messageIndex].MainMessage.MessageNo, _personal.MessageList[messageIndex].ReplyMessage[_personal.MessageList[messageIndex].ReplyMessage.Count - 1].ReplyNo);
                    }
                }else
                {
                    if (_personal.MessageList[_personal.MessageList.Count - 1].MainMessage.MessageNo == _personal.MessageEndNo)
                    {
                        _personal.TargetMessageNo = 0;
                        return;
                    }
                    else
                    {
                        _personal.SeeMoreMessage();
                    }

                }
            }
        }
    }

    /// <summary>
    /// Scrolls the board to the post holding TargetMessageNo, then clears the target. The scroll
    /// holds two more cells than messages, and post i is refilled at cell i + 1. For example, the
    /// third post (index 2) is cell 3.
    /// </summary>
    void GoTargetMessage()
    {
        if(_personal.TargetMessageNo == 0)
        {
            return;
        }
        ulong mainMessageNo = (_personal.TargetMessageNo / 10000) * 10000;
        int messageIndex = _personal.MessageList.FindIndex(data => data.MainMessage.MessageNo == mainMessageNo);
        if(messageIndex < 0)
        {
            return;
        }
        _personal.TargetMessageNo = 0;
        VerticalScroll.totalCount = 2 + _personal.MessageList.Count;
        VerticalScroll.RefillCells(messageIndex + 1);
    }

    /// <summary>
    /// 更新畫面
    /// </summary>
    private void UpdateView()
    {
        // Rebuilds the board from the start, switches the FAQ button between notice and report
        // depending on ownership, and swaps the player for the placeholder when the list is empty.
        VerticalScroll.totalCount = 2 + _personal.MessageList.Count;
        VerticalScroll.RefillCells();

        // Listeners are cleared first, because this runs on every show and would otherwise stack
        // handlers.
        _view.FBtn01.onClick.RemoveAllListeners();
        if (_personal.IsSelf)
        {
            //我的最新公告FAQ
            _view.FBtn01.onClick.AddListener(NoticeClick);
        }
        else
        {
            //檢舉用戶FAQ
            _view.FBtn01.onClick.AddListener(ReportClick);
        }

        if (_personal.Video.Count == 0)
        {
            _view.NoVideo.SetActive(true);
            _view.YoutubeObj.SetActive(false);
            if (_personal.IsSelf)
            {
                _view.NoVideoText.text = R_String.Get(Message_106);    //尚未配種影片
            }
            else
            {
                _view.NoVideoText.text = R_String.Get(Message_113);
                //對方尚未配種影片
            }
        }
        else
        {
            _view.NoVideo.SetActive(false);
            _view.YoutubeObj.SetActive(true);
        }
    }

    /// <summary>
    /// Fits the video into a 640 by 405 box using the height/width ratio r. For 1080x1920 portrait
    /// video, r is about 1.78 and the X scale becomes 1/1.78, about 0.56. For 1920x1080, r is
    /// 0.5625, so the Y scale becomes 0.5625 and the height becomes 405/0.5625 = 720, which draws
    /// at 405.
    /// </summary>
    private void CheckVideoSize()
    {
        // The scale is reset first, because both branches below compute from the current local
        // scale.
        _view.Video.transform.localScale = new Vector3(1f, 1f, 1f);
        int w = _view.MediaPlayerCtrl.GetVideoWidth();
        int h = _view.MediaPlayerCtrl.GetVideoHeight();
        float r = h / (float)w;
        _view.Video.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(640f, 405f);

        if (r > 1f)
        {
            _view.MediaPlayerCtrl.m_ScaleValue = MediaPlayerCtrl.MEDIA_SCALE.SCALE_Y_TO_X;

            _view.Video.transform.localScale = new Vector3(_view.Video.transform.localScale.y / r, _view.Video.transform.localScale.y, _view.Video.transform.localScale.z);
        }
        else
        {
            _view.MediaPlayerCtrl.m_ScaleValue = MediaPlayerCtrl.MEDIA_SCALE.SCALE_X_TO_Y;

            _view.Video.transform.localScale = new Vector3(_view.Video.transform.localScale.x, _view.Video.transform.localScale.x * r, _view.Video.transform.localScale.z);

            _view.Video.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(640f, (405f) / _view.Video.transform.localScale.y);
        }
        _view.MediaPlayerCtrl.Resize();
    }

    /// <summary>
    /// Runs on every show. It first shows the thumbnail and title of video 0, or placeholder text
    /// when video 0 is hidden. It then waits, one frame at a time, for RequestVideo to finish on a
    /// delegate thread. After that it wires the controls and player callbacks and loads video 0 if
    /// it has a download URL and an IsSubmit value below 3.
    /// </summary>
    private IEnumerator Process_YoutubeVedio()
    {
        if (_personal.Video.Count != 0)
        {
            _view.MediaPlayerCtrl.enabled = true;

            // IsSubmit 3 or more keeps the video off screen. For the owner, 3 or 4 shows text 121
            // and 7, 8 or 9 show text 122; other values leave the text as it was.
            if (_personal.Video[0].IsSubmit >= 3)
            {
                _view.NoVideo.SetActive(true);
                _view.YoutubeObj.SetActive(false);
                if (_personal.Video.Count == 1)
                {
                    if (_personal.IsSelf)
                    {
                        switch (_personal.Video[0].IsSubmit)
                        {
                            case 3: //檢舉
                            case 4:
                                _view.NoVideoText.text = R_String.Get(121);
                                break;
                            case 7: //審核未通過
                                _view.NoVideoText.text = R_String.Get(122);
                                break;
                            case 8: //審核中
                                _view.NoVideoText.text = R_String.Get(122);
                                break;
                            case 9: //審核送出
                                _view.NoVideoText.text = R_String.Get(122);
                                break;
                        }
                    }
                    else
                    {
                        _view.NoVideoText.text = R_String.Get(Message_113);    //對方尚未配種影片
                    }
                }
                else
                {
                    _view.NoVideoText.text = R_String.Get(Message_122);
                }
            }

            LoadYoutubeSprite(_personal.Video[0].URL);

            // Titles over 18 characters are cut to their first 18 characters plus an ellipsis. For
            // example, a 25-character name shows characters 0 to 17 followed by the ellipsis.
            if (_personal.Video[0].Name.Length > 18)
            {
                string title = _personal.Video[0].Name.Substring(0, 18) + "…";
                _view.SongName.text = title;
            }
            else
            {
                _view.SongName.text = _personal.Video[0].Name;
            }

            _view.PlayBtn.gameObject.SetActive(false);
            _view.PauseButton.gameObject.SetActive(false);

            // BeginInvoke runs RequestVideo away from the main thread. The loop yields one frame
            // at a time until it finishes, and EndInvoke then collects the result and any
            // exception it threw.
            Action act = RequestVideo;
            var async = act.BeginInvoke(null, null);
            if (async != null)
            {
                while (!async.IsCompleted)
                {
                    yield return null;
                }
                act.EndInvoke(async);

                //取得影片位置取得進度
                if (!string.IsNullOrEmpty(_personal.Video[0].DownLoadUrl))
                {
                    _view.LeftBtn.onClick.RemoveAllListeners();
                    _view.LeftBtn.onClick.AddListener(PreVideo);

                    _view.RightBtn.onClick.RemoveAllListeners();
                    _view.RightBtn.onClick.AddListener(NextVideo);
                    _view.PlayBtn.onClick.RemoveAllListeners();
                    _view.PlayBtn.onClick.AddListener(PlayClick);

                    _view.PauseBtn.onClick.RemoveAllListeners();
                    _view.PauseBtn.onClick.AddListener(VideoClick);

                    _view.PauseButton.onClick.RemoveAllListeners();
                    _view.PauseButton.onClick.AddListener(PauseClick);

                    _view.MediaPlayerCtrl.OnVideoFirstFrameReady = () =>
                    {
                        // The last child of the parent is the one drawn on top, so if another UI
                        // is above this one, leaveUI is set and the video is paused.
                        int childCount = this.gameObject.transform.parent.childCount;
                        if (this.gameObject.transform.parent.GetChild(childCount - 1) == this.gameObject.transform)
                        {
                            leaveUI = false;
                        }
                        else
                        {
                            leaveUI = true;
                        }
                        VideoIsReady = true;
                        _view.MediaPlayerCtrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.white;
                        CheckVideoSize();
                        if (leaveUI || UIStation.Class<MatchUI>().IsReady)
                        {
                            //開啟遊戲後，關閉影片
                            PauseClick();
                        }
                    };
                    // Playback continues with the next video and wraps to the first. With three
                    // videos, index 2 goes to 3 and resets to 0.
                    _view.MediaPlayerCtrl.OnEnd = () =>
                    {
                        VideoIndex++;
                        if (VideoIndex >= _personal.Video.Count)
                        {
                            VideoIndex = 0;
                        }
                        SetYoutubeVideo(VideoIndex);
                    };

                    // A player error hides the picture and shows dialog 8. It still sets
                    // VideoIsReady, so song switching is not blocked forever.
                    _view.MediaPlayerCtrl.OnVideoError = (MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra) =>
                    {
                        _view.MediaPlayerCtrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.clear;
                        MessageDialog.Show(MSG_008);
                        CommonFunction.DebugError(string.Format("影片錯誤：{0}, {1}", (int)errorCode, (int)errorCodeExtra));
                        VideoIsReady = true;
                    };

                    if (_personal.Video[0].IsSubmit >= 3)
                    {
                        _view.NoVideo.SetActive(true);
                        _view.YoutubeObj.SetActive(false);
                        if (_personal.Video.Count == 1)
                        {
                            if (_personal.IsSelf)
                            {
                                if (_personal.Video[0].IsSubmit == 3 || _personal.Video[0].IsSubmit == 4)
                                {
                                    _view.NoVideoText.text = R_String.Get(121);
                                }
                                else
                                {
                                    _view.NoVideoText.text = R_String.Get(122);
                                }
                            }
                            else
                            {
                                _view.NoVideoText.text = R_String.Get(Message_113);    //對方尚未配種影片
                            }
                        }
                        else
                        {
                            _view.NoVideoText.text = R_String.Get(Message_122);
                        }

                        // Review states 7, 8 and 9 each also raise their own dialog.
                        switch (_personal.Video[0].IsSubmit)
                        {
                            case 7: //審核未通過
                                MessageDialog.Show(MSG_108);
                                break;
                            case 8: //審核中
                                MessageDialog.Show(MSG_109);
                                break;
                            case 9: //審核送出
                                MessageDialog.Show(MSG_110);
                                break;
                        }
                    }
                    else
                    {
                        _view.YoutubeObj.SetActive(true);

                        _view.MediaPlayerCtrl.Load(_personal.Video[0].DownLoadUrl);
                        _view.VideoPic.gameObject.SetActive(false);
                        _view.MediaPlayerCtrl.enabled = true;
                    }
                }
                else
                {
                    _view.MediaPlayerCtrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.clear;
                    if (string.IsNullOrEmpty(_personal.Video[0].DownLoadUrl))
                    {
                        // When video 0 has no download URL, PlayNext runs from the dialog so that
                        // another video with a URL can be tried.
                        MessageDialog.Show(Message_106, PlayNext);
                    }
                }
            }
            else
            {
                _view.MediaPlayerCtrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.clear;
            }
        }
    }

    /// <summary>
    /// Loads the first video in the list that has a download URL, with the same button and callback
    /// wiring as the coroutine, and returns when there is only one video. This first-frame handler
    /// does not call CheckVideoSize or check MatchUI.
    /// </summary>
    private void PlayNext()
    {
        if (_personal.Video.Count == 1)
        {
            return;
        }
        for (int i = 0; i < _personal.Video.Count; i++)
        {
            if (!string.IsNullOrEmpty(_personal.Video[i].DownLoadUrl))
            {
                _view.LeftBtn.onClick.RemoveAllListeners();
                _view.LeftBtn.onClick.AddListener(PreVideo);

                _view.RightBtn.onClick.RemoveAllListeners();
                _view.RightBtn.onClick.AddListener(NextVideo);
                _view.PlayBtn.onClick.RemoveAllListeners();
                _view.PlayBtn.onClick.AddListener(PlayClick);

                _view.PauseBtn.onClick.RemoveAllListeners();
                _view.PauseBtn.onClick.AddListener(VideoClick);

                _view.PauseButton.onClick.RemoveAllListeners();
                _view.PauseButton.onClick.AddListener(PauseClick);

                _view.MediaPlayerCtrl.OnVideoFirstFrameReady = () =>
                {
                    int childCount = this.gameObject.transform.parent.childCount;
                    if (this.gameObject.transform.parent.GetChild(childCount - 1) == this.gameObject.transform)
                    {
                        leaveUI = false;
                    }
                    else
                    {
                        leaveUI = true;
                    }
                    VideoIsReady = true;
                    _view.MediaPlayerCtrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.white;
                    if (leaveUI)
                    {
                        //開啟遊戲後，關閉影片
                        PauseClick();
                    }
                };
                _view.MediaPlayerCtrl.OnEnd = () =>
                {
                    VideoIndex++;
                    if (VideoIndex >= _personal.Video.Count)
                    {
                        VideoIndex = 0;
                    }
                    SetYoutubeVideo(VideoIndex);
                };

                _view.MediaPlayerCtrl.OnVideoError = (MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra) =>
                {
                    _view.MediaPlayerCtrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.clear;
                    MessageDialog.Show(MSG_008);
                    CommonFunction.DebugError(string.Format("影片錯誤：{0}, {1}", (int)errorCode, (int)errorCodeExtra));
                    VideoIsReady = true;
                };

                if (_personal.Video[i].IsSubmit >= 3)
                {
                    _view.NoVideo.SetActive(true);
                    _view.YoutubeObj.SetActive(false);
                    if (_personal.Video.Count == 1)
                    {
                        if (_personal.IsSelf)
                        {
                            if (_personal.Video[i].IsSubmit == 3 || _personal.Video[i].IsSubmit == 4)
                            {
                                _view.NoVideoText.text = R_String.Get(121);
                            }
                            else
                            {
                                _view.NoVideoText.text = R_String.Get(122);
                            }
                        }
                        else
                        {
                            _view.NoVideoText.text = R_String.Get(113);    //對方尚未配種影片
                        }
                    }
                    else
                    {
                        _view.NoVideoText.text = R_String.Get(122);
                    }

                    switch (_personal.Video[i].IsSubmit)
                    {
                        case 7: //審核未通過
                            MessageDialog.Show(MSG_108);
                            break;
                        case 8: //審核中
                            MessageDialog.Show(MSG_109);
                            break;
                        case 9: //審核送出
                            MessageDialog.Show(MSG_110);
                            break;
                    }
                }
                else
                {
                    _view.YoutubeObj.SetActive(true);

                    _view.MediaPlayerCtrl.Load(_personal.Video[i].DownLoadUrl);
                    _view.VideoPic.gameObject.SetActive(false);
                    _view.MediaPlayerCtrl.enabled = true;
                }
                // Stops at the first video with a URL, so at most one video is configured.
                break;
            }
        }
    }


    /// <summary>
    /// 播放影片
    /// </summary>
    private void PlayClick()
    {
        // Showing the pause button in place of play also restarts the auto-hide countdown.
        _view.MediaPlayerCtrl.Play();

        _view.PlayBtn.gameObject.SetActive(false);
        _view.PauseButton.gameObject.SetActive(true);
        timer_f = 0;
    }

    /// <summary>
    /// Public, because it is also used as the OpenEvent handler and called before other UIs open.
    /// The play button only comes back if the player actually reports PAUSED.
    /// </summary>
    public void PauseClick()
    {
        _view.MediaPlayerCtrl.Pause();
        if (_view.MediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
        {
            _view.PlayBtn.gameObject.SetActive(true);
            _view.PauseButton.gameObject.SetActive(false);
        }
        timer_f = 0;
    }

    /// <summary>
    /// Tapping the video shows the button that fits the player state (pause while playing, play
    /// while paused, neither otherwise), then fades the controls in.
    /// </summary>
    private void VideoClick()
    {
        if (_view.MediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
        {
            _view.PauseButton.gameObject.SetActive(true);
            _view.PlayBtn.gameObject.SetActive(false);
        }
        else if (_view.MediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
        {
            _view.PauseButton.gameObject.SetActive(false);
            _view.PlayBtn.gameObject.SetActive(true);
        }
        else
        {
            _view.PauseButton.gameObject.SetActive(false);
            _view.PlayBtn.gameObject.SetActive(false);
        }
        FadeIn();
    }

    /// <summary>
    /// Steps back with wrap-around, so index 0 goes to Count - 1. Playback is stopped before the
    /// new video loads.
    /// </summary>
    private void PreVideo()
    {
        VideoIndex--;
        if (VideoIndex < 0)
        {
            VideoIndex = _personal.Video.Count - 1;
        }

        if(_view.MediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
        {
            _view.MediaPlayerCtrl.Stop();
        }

        SetYoutubeVideo(VideoIndex);
        timer_f = 0;
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    /// <summary>
    /// Steps forward; reaching Count wraps to 0.
    /// </summary>
    private void NextVideo()
    {
        VideoIndex++;
        if (VideoIndex == _personal.Video.Count)
        {
            VideoIndex = 0;
        }

        if (_view.MediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
        {
            _view.MediaPlayerCtrl.Stop();
        }
        SetYoutubeVideo(VideoIndex);
        timer_f = 0;
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    /// <summary>
    /// Shows the thumbnail object every time. The HD thumbnail is only requested when an ID can be
    /// taken from the trimmed URL.
    /// </summary>
    private void LoadYoutubeSprite(string url)
    {
        _view.VideoPic.gameObject.SetActive(true);
        string id = CommonObject<YoutubeVideo>.Object.GetYoutubeID(url.Trim());
        if (!string.IsNullOrEmpty(id))
        {
            _view.VideoPic.LoadYoutubeHDSprite(id);
        }
    }

    /// <summary>
    /// Makes the video at index current: highlights its song button, refreshes the follow icon, and
    /// then either shows the hidden-video placeholder or loads the stream. Index must be below 5,
    /// because SongBtnImg is indexed directly.
    /// </summary>
    private void SetYoutubeVideo(int index)
    {
        if (_personal.Video.Count == 0)
        {
            return;
        }

        for (int i = 0; i < 5; i++)
        {
            _view.SongBtnImg[i].LoadSprite(BtnPic[0]);
        }

        _view.SongBtnImg[index].LoadSprite(BtnPic[1]);
        CheckAddVideo();


        // Hidden videos also leave full screen through EndScreen, so the placeholder is seen in
        // the normal layout.
        if (_personal.Video[index].IsSubmit >= 3)
        {
            _view.NoVideo.SetActive(true);
            _view.YoutubeObj.SetActive(false);

            switch (_personal.Video[index].IsSubmit)
            {
                case 3: //檢舉
                case 4:
                    _view.NoVideoText.text = R_String.Get(Message_121);
                    break;
                case 7: //審核未通過
                    MessageDialog.Show(MSG_108);
                    _view.NoVideoText.text = R_String.Get(Message_122);
                    break;
                case 8: //審核中
                    MessageDialog.Show(MSG_109);
                    _view.NoVideoText.text = R_String.Get(Message_122);
                    break;
                case 9: //審核送出
                    MessageDialog.Show(MSG_110);
                    _view.NoVideoText.text = R_String.Get(Message_122);
                    break;
            }
            EndScreen();
        }
        else
        {
            _view.NoVideo.SetActive(false);
            _view.YoutubeObj.SetActive(true);

            LoadYoutubeSprite(_personal.Video[index].URL);


            if (string.IsNullOrEmpty(_personal.Video[index].DownLoadUrl))
            {
                // With no download URL, dialog 106 is shown and SetUpNextVideo is passed as its
                // callback to move on.
                MessageDialog.Show(106, SetUpNextVideo);
            }
            else
            {
                _view.MediaPlayerCtrl.Load(_personal.Video[index].DownLoadUrl);
                _view.VideoPic.gameObject.SetActive(false);
                _view.SongName.text = _personal.Video[index].Name;
            }
        }
    }

    /// <summary>
    /// Moves to the next video after one could not play. At the last index it wraps straight to 0;
    /// elsewhere it goes through NextVideo, which also stops playback and plays the click sound.
    /// </summary>
    private void SetUpNextVideo()
    {
        if (VideoIndex == _personal.Video.Count - 1)
        {
            VideoIndex = 0;
            SetYoutubeVideo(VideoIndex);
        }
        else
        {
            NextVideo();
        }
    }

    /// <summary>
    /// Runs on the delegate thread started by Process_YoutubeVedio. It fills DownLoadUrl only for
    /// entries that lack one, using the user's video quality setting, so a second show does not
    /// request the same videos again.
    /// </summary>
    private void RequestVideo()
    {
        if (_personal.Video != null)
        {
            string id;
            foreach (VideoData videoData in _personal.Video)
            {
                id = CommonObject<YoutubeVideo>.Object.GetYoutubeID(videoData.URL.Trim());

                if (string.IsNullOrEmpty(videoData.DownLoadUrl))
                {
                    videoData.DownLoadUrl = CommonObject<YoutubeVideo>.Object.RequestVideo(id, SystemPreference.Self.VideoQuality);
                }
            }
            NoVideoBtnCanClick = true;
        }
    }


    /// <summary>
    /// Called when each fade tween finishes; it acts only after FadeOut has set fadeOut false,
    /// deactivating the controls.
    /// </summary>
    public void FadeAlphaComplete()
    {
        if(fadeOut == false)
        {
            _view.SeekBar.SetActive(fadeOut);
            _view.VideoTools.SetActive(fadeOut);
            if (_personal.Video.Count >= 2)
            {
                _view.LRObject.SetActive(fadeOut);
            }
        }
    }

    /// <summary>
    /// Toggles the controls: when they are shown (fadeOut true) they hide, otherwise they fade in.
    /// </summary>
    public void FadeAlpha()
    {
        if(fadeOut == true)
        {
            FadeOut();
        }else
        {
            FadeIn();
        }
    }

    /// <summary>
    /// Starts the fade-to-transparent of every control and stops the countdown by clearing fadeOut.
    /// The objects are deactivated later, in FadeAlphaComplete.
    /// </summary>
    private void FadeOut()
    {
        //上一首下一首淡出
        if (_personal.Video.Count >= 2)
        {
            _view.LeftBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
            _view.RightBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        }

        _view.SeekBgTweener.CrossFadeAlpha(0, duration, true);
        _view.HandleTweener.CrossFadeAlpha(0, duration, true);
        _view.FillTweener.CrossFadeAlpha(0, duration, true);
        _view.SeekBarBgTweener.CrossFadeAlpha(0, duration, true);

        _view.PlayBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        _view.PauseButton.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        _view.FullScreenBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        _view.EndScreenBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        _view.VideoSeek.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);

        fadeOut = false;
        timer_f = 0;
    }

    /// <summary>
    /// Objects are reactivated before their fade-in, since FadeAlphaComplete may have deactivated
    /// them. Setting fadeOut true starts a new three-second countdown.
    /// </summary>
    private void FadeIn()
    {
        _view.SeekBar.SetActive(true);
        _view.VideoTools.SetActive(true);
        if (_personal.Video.Count >= 2)
        {
            _view.LRObject.SetActive(true);
        }

        //上一首下一首淡入
        if (_personal.Video.Count >= 2)
        {
            _view.LeftBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(1, duration, true);
            _view.RightBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(1, duration, true);
        }
        _view.SeekBgTweener.CrossFadeAlpha(1, duration, true);
        _view.HandleTweener.CrossFadeAlpha(1, duration, true);
        _view.FillTweener.CrossFadeAlpha(1, duration, true);
        _view.SeekBarBgTweener.CrossFadeAlpha(1, duration, true);

        _view.PlayBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(1, duration, true);
        _view.PauseButton.GetComponent<MyCustomTweener>().CrossFadeAlpha(1, duration, true);
        _view.FullScreenBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(1, duration, true);
        _view.EndScreenBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(1, duration, true);
        _view.VideoSeek.GetComponent<MyCustomTweener>().CrossFadeAlpha(1, duration, true);

        fadeOut = true;
        timer_f = 0;
    }

    /// <summary>
    /// Over 0.2 seconds, moves the player and its arrows from y 277.5 to the origin, turns them -90
    /// degrees and scales them to 1.8 by 1.6. It also hides the follow button.
    /// </summary>
    private void FullScreen()
    {
        
        uTools.uTweenPosition.Begin(_view.YoutubeObj, startPos, endPos, 0.2f, 0.0f);
        uTools.uTweenRotation.Begin(_view.YoutubeObj, startRot, endRot, 0.2f, 0.0f);
        uTools.uTweenScale.Begin(_view.YoutubeObj, startScale, endScale, 0.2f, 0.0f);
        uTools.uTweenPosition.Begin(_view.LRObject, startPos, endPos, 0.2f, 0.0f);
        uTools.uTweenRotation.Begin(_view.LRObject, startRot, endRot, 0.2f, 0.0f);
        uTools.uTweenScale.Begin(_view.LRObject, startScale, endScale, 0.2f, 0.0f);
        _view.FullScreenBtn.gameObject.SetActive(false);
        _view.EndScreenBtn.gameObject.SetActive(true);
        _view.EditObj.SetActive(false);
    }

    /// <summary>
    /// Plays the FullScreen tweens in reverse and shows the follow button again.
    /// </summary>
    private void EndScreen()
    {
        uTools.uTweenPosition.Begin(_view.YoutubeObj, endPos, startPos, 0.2f, 0.0f);
        uTools.uTweenRotation.Begin(_view.YoutubeObj, endRot, startRot, 0.2f, 0.0f);
        uTools.uTweenScale.Begin(_view.YoutubeObj, endScale, startScale, 0.2f, 0.0f);
        uTools.uTweenPosition.Begin(_view.LRObject, endPos, startPos, 0.2f, 0.0f);
        uTools.uTweenRotation.Begin(_view.LRObject, endRot, startRot, 0.2f, 0.0f);
        uTools.uTweenScale.Begin(_view.LRObject, endScale, startScale, 0.2f, 0.0f);
        _view.FullScreenBtn.gameObject.SetActive(true);
        _view.EndScreenBtn.gameObject.SetActive(false);
        _view.EditObj.SetActive(true);
    }

    /// <summary>
    /// Ignored until the first frame has played or a load failed, and ignored when re-selecting the
    /// current video.
    /// This avoids reloading the same video, or switching while the player is still starting up.
    /// </summary>
    private void SongBtnClick(int index)
    {
        if(VideoIndex == index || !VideoIsReady)
        {
            return;
        }
        VideoIndex = index;
        SetYoutubeVideo(VideoIndex);

        CheckAddVideo();
    }

    /// <summary>
    /// 歌曲數量控制
    /// </summary>
    private void CheckSongBtn()
    {
        int videoCount = _personal.Video.Count;
        if (videoCount <= 1)
        {
            _view.SongMenuObj.SetActive(false);
            return;
        }

        for (int i = 0; i < 5; i++)
        {
            _view.SongBtn[i].gameObject.SetActive(false);
            if(videoCount > i)
            {
                _view.SongBtn[i].gameObject.SetActive(true);   
            }
        }
    }

    /// <summary>
    /// Collapses or expands the song buttons. The zero-length rotation tween flips the menu icon
    /// 180 degrees at once. Expanding goes through CheckSongBtn, so only buttons for existing
    /// videos come back.
    /// </summary>
    private void MenuSongBtnClick()
    {
        if (IsSongBtnShow)
        {
            for (int i = 0; i < 5; i++)
            {
                _view.SongBtn[i].gameObject.SetActive(false);
            }
            IsSongBtnShow = false;
            uTools.uTweenRotation.Begin(_view.SongMenu.gameObject, new Vector3(0, 0, 0), new Vector3(0f, 0f, 180.0f), 0.0f, 0.0f);
        }
        else
        {
            CheckSongBtn();
            IsSongBtnShow = true;
            uTools.uTweenRotation.Begin(_view.SongMenu.gameObject, new Vector3(0, 0, 180.0f), new Vector3(0f, 0f, 0f), 0.0f, 0.0f);
        }
    }

    #endregion

    #region Event

    /// <summary>
    /// 設置文字内容
    /// </summary>
    private void SetString()
    {
        // The owner sees a "my" title, while others see the person's name before the stage label.
        if (_personal.IsSelf)
        {
            _view.UIName.text = string.Format("我的{0}", R_String.Get(Message_100));//個人形象
            _view.FText01.text = R_String.Get(Message_101);//個人形象的留言回應&打賞代碼
        }
        else
        {
            _view.UIName.text = string.Format("{0}的{1}", _personal.Name, R_String.Get(Message_100));
            _view.FText01.text = R_String.Get(Message_104);//的留言回應&打賞
        }
        _view.DonateTitle.text = R_String.Get(Message_132);//本月總打賞
        _view.NoDonate.text = R_String.Get(Message_134);//尚無打賞
        _view.InputMsg.placeholder.GetComponent<Text>().text = R_String.Get(Message_143); //輸入留言
        _view.VoteTitle.text = R_String.Get(Message_123);

    }

    /// <summary>
    /// 影片新增按鈕
    /// </summary>
    public void EditClick()
    {
        CommonObject<EditSong>.Object.OpenUI();
        PauseClick();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    /// <summary>
    /// 我的最新公告
    /// </summary>
    private void NoticeClick()
    {
        CommonObject<FAQ>.Object.OpenUI(FAQ_Categories.活動相關);
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        PauseClick();
    }

    /// <summary>
    /// 檢舉用戶
    /// </summary>
    private void ReportClick()
    {
        CommonFunction.MailInform(_personal.CardID, _personal.Name);
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    /// <summary>
    /// BUG回報
    /// </summary>
    private void BugReport()
    {
        MessageDialog.Show(34,
            null,
            () =>
            {
                Application.OpenURL("https://support.example/bug-report");
            },
        null);
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    /// <summary>
    /// 按下留言
    /// </summary>
    private void ShowGift()
	{
        UIStation.Class<GiftUI>().SetShow(PersonalStage.Instance.CardID, 0);

        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    /// <summary>
    /// 顯示留言
    /// </summary>
    private void MessageClick()
	{
		OpenMessageDialog (0);
        VerticalScroll.RefillCells(1);

        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

	/// <summary>
	/// 常見問題
	/// </summary>
	private void QuestionClick()
	{
		CommonObject<FAQ>.Object.OpenUI (FAQ_Categories.APP相關);

		AudioClipManager.Instance.PlaySound (1);

        PauseClick();
    }

    /// <summary>
    /// 送出愛心
    /// </summary>
    private void VoteClick()
    {
        R_GameInfomation r = TableData.GetData<R_GameInfomation>(1);
        // The voting window comes from row 1 of R_GameInfomation at whole-hour precision, with
        // minutes and seconds fixed at 0.
        System.DateTime dateStart = new System.DateTime(r.TicketTimeSYY,
            r.TicketTimeSMM,
            r.TicketTimeSDD,
            r.TicketTimeSHH,
            0, 0);
        System.DateTime dateEnd = new System.DateTime(r.TicketTimeEYY,
            r.TicketTimeEMM,
            r.TicketTimeEDD,
            r.TicketTimeEHH,
            0, 0);
        string[] _list = new string[1];

        if (!CommonObject<PhoneLogin>.Object.AccountIsTied)
        {
            MessageDialog.Show(101, null,
                () =>
                {
                    CommonObject<PhoneLogin>.Object.OpenUI();

                },
            null);
            return;
        }

        if(_personal.Video.Count == 0)
        {
            MessageDialog.Show(Message_113);
            return;
        }

        // Voting continues only if at least one video has IsSubmit equal to 2.
        bool hasVideoPassed = true;
        for (int i = 0; i < _personal.Video.Count; i++)
        {
            if (_personal.Video[i].IsSubmit == 2)
            {
                hasVideoPassed = false;
            }
        }
        if (hasVideoPassed)
        {
            MessageDialog.Show(128);
            return;
        }

        if(PlayerControl.CurrentControl.ServerTime < dateStart)
        {
            MessageDialog.Show(119);
            return;
        }
        if (PlayerControl.CurrentControl.ServerTime > dateEnd)
        {
            MessageDialog.Show(153);
            return;
        }

        if (_personal.CheckIsVoted(1, _personal.CardID))
        {
            MessageDialog.Show(114); //該角色本日已送出愛心
            return;
        }

        if (!ShopTicketManager.Instance.HasGetTicket(0))
        {
            MessageDialog.Show(115, null, () =>
            {
                UIStation.Class<ShopTicketUI>().Show();
                PauseClick();
            },
            null);
            return;
        }

        if (PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount(r.TicketMark) == 0 && ShopTicketManager.Instance.HasGetTicket(0))
        {
            MessageDialog.Show(116);
            return;
        }
        // The ticket count becomes the one format value of text 124.
        _list[0] = PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount(r.TicketMark).ToString();

        // The end bound is exclusive here: at exactly dateEnd the earlier check does not fire, but
        // this one fails and dialog 119 is shown.
        if (PlayerControl.CurrentControl.ServerTime >= dateStart &&
            PlayerControl.CurrentControl.ServerTime < dateEnd)
        {
            _view.VoteObj.SetActive(true);
            _view.VoteContend.text = string.Format(R_String.Get(Message_124), _list);
        }
        else
        {
            MessageDialog.Show(119);
        }
    }

	#endregion
	#region member
	/// <summary>
	/// Returns from the donation panel to the stage and restores the title the stage uses.
	/// </summary>
	public void OpenStageUI()
	{
		_view.StageObj.SetActive (true);
		_view.DonateUI.SetActive (false);
		if (_personal.IsSelf)
		{
            _view.UIName.text = string.Format("我的{0}", R_String.Get(Message_100));//個人形象
        }
		else
		{
            _view.UIName.text = string.Format("{0}的{1}", 
				_personal.Name, 
				R_String.Get(Message_100));
		}
    }

	/// <summary>
	/// 開啟打賞UI
	/// </summary>
	public void OpenDonateUI()
	{
		Donation donation = CommonObject<Donation>.Object;

		_view.StageObj.SetActive (false);
		_view.DonateUI.SetActive (true);
		_view.UIName.text = R_String.Get(Message_131);//友善互動留言區
		_view.DonateText.text = R_String.Get(Message_132);//本月總打賞
		int totalCount = donation.DonationCount;
		_view.CmarmValue.text = string.Format(" {0} {1}", R_String.Get(Message_133), CommonObject<Donation>.Object.TargetCharm);//本月總打賞主播
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);

        GiftData temp;
        int num;
		for (int i = 0; i < 3; i++)
		{
			// Every slot is hidden first, so slots left over from an earlier, longer list do not
			// stay visible.
			_view.RankTopThreeObj [i].SetActive (false);
			_view.RankTopCount_1 [i].gameObject.SetActive (false);
			_view.RankTopCount_2 [i].gameObject.SetActive (false);
			_view.RankTopCount_3 [i].gameObject.SetActive (false);
			_view.RankTopIcon_1 [i].gameObject.SetActive (false);
			_view.RankTopIcon_2 [i].gameObject.SetActive (false);
			_view.RankTopIcon_3 [i].gameObject.SetActive (false);
		}
        if (totalCount <= 0)
        {
            //沒有資料顯示訊息
            _view.NoDonate.gameObject.SetActive(true);
        }
        else
        {

            for (int i = 0; i < 3; i++)
            {
                if (totalCount > i)
                {
                    _view.RankTopThreeObj[i].SetActive(true);
                    _view.RankTopThreeName[i].text = donation.DonationList[i].NickName;
                    _view.RankTopThreePic[i].LoadPersonalImage(donation.DonationList[i].CardID, donation.DonationList[i].FBID);
                    // The arguments are swapped in the format string, so the charm value comes
                    // before the label.
                    _view.RankTopThreeCharm[i].text = string.Format("{1} {0}", R_String.Get(Message_135), donation.DonationList[i].CharmValue);

                    // The number of icons is capped at 3, the size of each rank's icon and count
                    // arrays.
                    if (donation.DonationList[i].Gift.Count < 3)
                    {
                        num = donation.DonationList[i].Gift.Count;
                    }
                    else
                    {
                        num = 3;
                    }
                    switch (i)
                    {
                        case 0:
                            for (int j = 0; j < num; j++)
                            {
                                temp = donation.DonationList[i].Gift[j];
                                _view.RankTopIcon_1[j].gameObject.SetActive(true);
                                _view.RankTopCount_1[j].gameObject.SetActive(true);
                                _view.RankTopIcon_1[j].LoadSprite(temp.Gift.IconName);
                                _view.RankTopCount_1[j].text = "x" + temp.Count.ToString();
                            }
                            break;
                        case 1:
                            for (int j = 0; j < num; j++)
                            {
                                temp = donation.DonationList[i].Gift[j];
                                _view.RankTopIcon_2[j].gameObject.SetActive(true);
                                _view.RankTopCount_2[j].gameObject.SetActive(true);
                                _view.RankTopIcon_2[j].LoadSprite(temp.Gift.IconName);
                                _view.RankTopCount_2[j].text = "x" + temp.Count.ToString();
                            }
                            break;
                        case 2:
                            for (int j = 0; j < num; j++)
                            {
                                temp = donation.DonationList[i].Gift[j];
                               _view.RankTopIcon_3[j].gameObject.SetActive(true);
                                _view.RankTopCount_3[j].gameObject.SetActive(true);
                                _view.RankTopIcon_3[j].LoadSprite(temp.Gift.IconName);
                                _view.RankTopCount_3[j].text = "x" + temp.Count.ToString();
                            }
                            break;
                    }
                }
            }

            _view.NoDonate.gameObject.SetActive(false);
            int donationCount = totalCount- 3;
            if (donationCount <= 0)
            {
                return; 
            }
            _view.DonateVerticalScroll.totalCount = totalCount - 3;
            _view.DonateVerticalScroll.RefillCells(0);
        }
    }


    /// <summary>
    /// Cell that opened the message dialog; RefreshReplyMessage sends it AddReplyMsg, and
    /// CloseMessageDialog clears it.
    /// </summary>
    private Transform targetTrans;
    public Transform SetTransform
    {
        get { return targetTrans; }
        set { targetTrans = value; }
    }

    /// <summary>
    /// 顯示留言輸入欄
    /// </summary>
    public void OpenMessageDialog(byte kind, Transform transform = null, ulong messageNo = 0, uint replyCardID = 0)
    {
        if (!CommonObject<PhoneLogin>.Object.AccountIsTied)
        {
            MessageDialog.Show(101,
                null,
                () =>
                {
                    CommonObject<PhoneLogin>.Object.OpenUI();
                },
            null);
            return;
        }
        targetTrans = transform;
        _view.DialogObj.SetActive(true);
        Kind = kind;
        MessageNo = messageNo;
        ReplyCardID = replyCardID;

    }

    /// <summary>
    /// 關閉留言輸入欄
    /// </summary>
    public void CloseMessageDialog()
    {
        // Kind is not reset here, so the next OpenMessageDialog call sets it again.
        _view.DialogObj.SetActive(false);
        _view.InputMsg.text = string.Empty;
        MessageNo = 0;
        targetTrans = null;
        ReplyCardID = 0;
    }

	/// <summary>
	/// 送出輸入留言内容
	/// </summary>
	private void SendMessage()
	{
		string str = _view.InputMsg.text;

        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        if (!_personal.Check_Message(str))
        {
            return;
        }
        

		if (Kind == 0)
		{
			//send
			if (_personal.CardID == 0)
			{
				return;
			}
			PlayerControl.CurrentControl.SendMessageBoard_Send (_personal.CardID, str);
		}
		if (Kind == 1)
		{
            //send
            if (_personal.CardID == 0 || MessageNo == 0 || str == string.Empty || ReplyCardID == 0)
            {
                return;
            }
            PlayerControl.CurrentControl.SendMessageBoard_Reply(_personal.CardID, MessageNo, str, ReplyCardID);
        }
	}

    /// <summary>
    /// 按下表情符號
    /// </summary>
    private void OpenEmoji()
    {
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    /// <summary>
    /// Rebuilds the board at cell idx after a change, closes the message dialog and tells every
    /// cell to update its message count.
    /// </summary>
    public void RefreshView(int idx)
    {
        VerticalScroll.totalCount = 2 + _personal.MessageList.Count;
        VerticalScroll.RefillCells(idx);

        CloseMessageDialog();
        SetMsgCount();
    }

    public int ScrollCount
    {
        get
        {
            return VerticalScroll.totalCount;
        }
    }

    public void SetMsgCount()
    {
        // BroadcastMessage reaches every component on the content and its children, and
        // DontRequireReceiver lets cells without UpdateMsgcount be skipped without an error.
        _view.VerticalScrollRect.content.BroadcastMessage("UpdateMsgcount", 1, SendMessageOptions.DontRequireReceiver);
    }

    public void SetVerticalScrollCount()
    {
        VerticalScroll.totalCount = 2 + _personal.MessageList.Count;
    }


    /// <summary>
    /// 刷新回應留言
    /// </summary>
    public void RefreshReplyMessage()
    {
        // Must run before CloseMessageDialog, because closing clears targetTrans.
        targetTrans.SendMessage("AddReplyMsg");
        CloseMessageDialog();
    }

    /// <summary>
    /// 投票成功
    /// </summary>
    public void ReceiveVoteSuccess()
    {
        // Tells the cells to refresh vote counts and closes the vote panel opened by VoteClick.
        MessageDialog.Show(MSG_118);
        _view.VerticalScrollRect.content.BroadcastMessage("UpdateVotecount", 0, SendMessageOptions.DontRequireReceiver);
        _view.VoteObj.SetActive(false);
    }

    public void UpdateUI_Track()
    {
        VerticalScroll.content.BroadcastMessage("UpdateTrack", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Returns 0 unless the cell showing index is the last child of the content. It then returns 2
    /// if index is above the previous child's index, and 1 otherwise. For children showing 4, 5, 6
    /// and index 6, the result is 2. A single child compares against 0.
    /// </summary>
    public int CheckScrollForward(int index)
    {
        int forward = 0;
        for (int i = 0; i < _view.Content.transform.childCount; i++)
        {
            if (_view.Content.transform.GetChild(i).GetComponent<StageGridCallBack>().Index == index)
            {
                if (i == _view.Content.transform.childCount - 1)
                {
                    int iIndex = 0;
                    if (i > 0)
                    {
                        iIndex = _view.Content.transform.GetChild(i - 1).GetComponent<StageGridCallBack>().Index;
                    }
                    if (index > iIndex)
                    {
                        forward = 2;
                    }
                    else
                    {
                        forward = 1;
                    }
                }
            }
        }
        return forward;
    }
    

    /// <summary>
    /// Clears the player's file name and disables the view component.
    /// </summary>
    public void ClearVideo()
    {
        _view.MediaPlayerCtrl.m_strFileName = string.Empty;
        _view.enabled = false;
    }

    /// <summary>
    /// Gift-light notices only matter on the owner's own stage, and are applied only when this UI
    /// is the last sibling, that is, drawn on top.
    /// </summary>
    void IGameListener.OnMessage(int observer)
    {
        switch (observer)
        {
            case (int)ClientObserver.GetGiftLight:
                if (!_personal.IsSelf)
                {
                    return;
                }
                int childCount = this.gameObject.transform.parent.childCount;
                if (this.gameObject.transform.parent.GetChild(childCount - 1) == this.gameObject.transform)
                {
                    _view.CheckGiftLight();
                }
                break;
        }
    }

    /// <summary>
    /// Read-only access to VideoIndex, which SongClick and CheckAddVideo read through UIStation.
    /// </summary>
    public int GetVideoIndex
    {
        get { return VideoIndex; }
    }
    #endregion
}
