/*
 * Shows the rules page for one entry of SignUpManager.Instance.SignUpList and plays its video.
 * ScrollCellIndex, called with a list index, loads the entry's rule text, times and thumbnail. It
 * uses the server time to decide whether sign-up is open and rewires the sign-up button. It then
 * restarts a coroutine that turns the movie link into a stream URL on a background delegate and
 * gives it to the MediaPlayerCtrl. Update and the fade methods share timer_f and fadeOut, so the
 * video controls fade out after three idle seconds; play, pause and seek-bar drags reset that
 * count.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SignUpRuleInfo : MonoBehaviour
{
    public Text InfoName;
    public Text ActName;
    [Header("UI 控制")]
    public GameObject SignUpInfoObj;
    public LoopHorizontalScrollRect HorizontalScrollRect;
    public LayoutElement Layout;

    [Header("影片")]
    public GameObject Youtube;
    public Button YoutubeBtn;
    public GameObject VideoPic;
    public RawImage ShowPic;
    public Button PlayVideoBtn;
    public Button PauseVideoBtn;
    public GameObject SeekBar;
    public Button FullScreenBtn;
    public Button EndScreenBtn;
    public Text VideoSeek;
    public GameObject LRObject;
    public Button LeftBtn;
    public Button RightBtn;
    public Text InfoDesc;
    public GameObject VideoTools;

    [Header("Tweener")]
    public MyCustomTweener SeekBgTweener;
    public MyCustomTweener SeekBarBgTweener;
    public MyCustomTweener FillTweener;
    public MyCustomTweener HandleTweener;
    public MyCustomTweener PlayTweener;
    public MyCustomTweener PauseTweener;
    public MyCustomTweener FullTweener;
    public MyCustomTweener EndTweener;
    public MyCustomTweener SeekTweener;

    [Header("規則確認")]
    public Toggle CheckSignUp;
    public Text CheckText;
    public Button GoSignUp;
    public Text GoSignUpText;

    public GameObject ShowInfo;
    public SignUpDataInfo dataInfo;

    public Text SignUpTime;

    /// <summary>
    /// Sprite put on the sign-up button once the player has already applied.
    /// </summary>
    private string BtnPic = "com_btn_001";
    private ushort MsgID125 = 125;
    /// <summary>
    /// Result of ActiveRunning: 0 Running, 1 Before, 2 After, in the order of ActiveStatus.
    /// </summary>
    private int ShowCantMsg;
    private int Msg_202 = 202;
    private int Msg_209 = 209;
    private int Msg_210 = 210;
    private int Msg_211 = 211;
    private int Msg_225 = 225;
    private int Msg_208 = 208;

    /// <summary>
    /// Last index passed to ScrollCellIndex; given to dataInfo.SetIndex when sign-up goes ahead.
    /// </summary>
    public int index;
    /// <summary>
    /// Null until the first ScrollCellIndex call; the video coroutine waits on it.
    /// </summary>
    private R_GameInfomation Data;
    private MediaPlayerCtrl _ctrl;
    /// <summary>
    /// Written by RequestVideo on the delegate's worker thread, and read by the coroutine only
    /// after EndInvoke.
    /// </summary>
    private string url;
    private Coroutine videoRoutine;
    /// <summary>
    /// Handle of the last background video request, so a new coroutine can wait for the previous
    /// one to finish.
    /// </summary>
    private System.IAsyncResult pendingRequest;

    /// <summary>
    /// Set by the first-frame callback; until then Update does not read the player's duration or
    /// position.
    /// </summary>
    private bool VideoIsReady;
    /// <summary>
    /// Seconds since the controls were last shown or touched; Update fades the controls out at 3.
    /// </summary>
    private float timer_f;
    private float seekMin;
    private float seekSec;
    private float totalMin;
    private float totalSec;
    private int timer_i;
    /// <summary>
    /// Seconds each CrossFadeAlpha call takes.
    /// </summary>
    private float duration = 0.5f;
    /// <summary>
    /// True while the controls are shown and counting toward fade-out; false once they have faded.
    /// </summary>
    private bool fadeOut = true;

    /// <summary>
    /// Windowed pose of the video object; the end values are the full-screen pose: lower, turned
    /// -90 degrees on z and scaled 1.8 by 1.6.
    /// </summary>
    private Vector3 startPos = new Vector3(0, -202.5f, 0);
    private Vector3 endPos = new Vector3(0, -480, 0);
    private Vector3 startRot = new Vector3(0, 0, 0);
    private Vector3 endRot = new Vector3(0, 0, -90);
    private Vector3 startScale = new Vector3(1, 1, 0);
    private Vector3 endScale = new Vector3(1.8f, 1.6f, 0);
    private bool leaveUI = false;

    private void Awake()
    {
        Youtube.SetActive(true);
        _ctrl = Youtube.GetComponent<MediaPlayerCtrl>();
        PauseVideoBtn.onClick.AddListener(PauseClick);
        PlayVideoBtn.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            _ctrl.Play();
            PlayVideoBtn.gameObject.SetActive(false);
            PauseVideoBtn.gameObject.SetActive(true);
            timer_f = 0f;
        });

        // The left and right arrows only appear when there is more than one entry to scroll
        // through.
        LRObject.SetActive(SignUpManager.Instance.SignUpList.Count > 1);

        // All nine tweeners report here, and FadeAlphaComplete only deactivates SeekBar and
        // VideoTools after a fade-out (fadeOut false), so a finished fade-in leaves them active.
        SeekBgTweener.OnTweenFinished = FadeAlphaComplete;
        SeekBarBgTweener.OnTweenFinished = FadeAlphaComplete;
        HandleTweener.OnTweenFinished = FadeAlphaComplete;
        FillTweener.OnTweenFinished = FadeAlphaComplete;
        PlayTweener.OnTweenFinished = FadeAlphaComplete;
        PauseTweener.OnTweenFinished = FadeAlphaComplete;
        FullTweener.OnTweenFinished = FadeAlphaComplete;
        EndTweener.OnTweenFinished = FadeAlphaComplete;
        SeekTweener.OnTweenFinished = FadeAlphaComplete;

        // Dragging the seek bar counts as activity and restarts the three-second idle count.
        SeekBar.GetComponent<SeekBarCtrl>().DragAction = () =>
        {
            timer_f = 0f;
        };

        CheckText.text = R_String.Get(Msg_208);
        EndScreenBtn.gameObject.SetActive(false);
        // Pauses the video when MatchManager raises OpenEvent; OnDestroy removes the handler so
        // the singleton stops calling a destroyed component.
        MatchManager.Instance.OpenEvent += PauseClick;
        FullScreenBtn.onClick.AddListener(FullScreen);
        EndScreenBtn.onClick.AddListener(EndScreen);
    }

    private void OnDestroy()
    {
        MatchManager.Instance.OpenEvent -= PauseClick;
    }

    private void Update()
    {
        if (fadeOut)
        {
            // timer_i truncates the elapsed time, so 2.99 s gives 2 and fading starts on the first
            // frame at or past 3 s; FadeOut then clears fadeOut and this count stops until FadeIn.
            timer_f += Time.deltaTime;
            timer_i = (int)timer_f;
            if (timer_i >= 3)
            {
                FadeOut();
            }
        }

        if (VideoIsReady)
        {
            // Positions are divided by 1000, then split into minutes with /60 and seconds with
            // %60, and {1:00} pads seconds to two digits; with integer results 125000 gives 2 and
            // 5, shown as 2:05.
            totalMin = (_ctrl.GetDuration() / 1000) / 60;
            totalSec = (_ctrl.GetDuration() / 1000) % 60;
            seekMin = (_ctrl.GetSeekPosition() / 1000) / 60;
            seekSec = (_ctrl.GetSeekPosition() / 1000) % 60;
            VideoSeek.text = string.Format("{0}:{1:00}/ {2}:{3:00}", seekMin, seekSec, totalMin, totalSec);
        }
      
    }

    private void ScrollCellIndex(int idx)
    {
        index = idx;
        // idx must be a valid index into SignUpList, or this lookup throws.
        Data = SignUpManager.Instance.SignUpList[index];
        InfoDesc.text = Data.Rule;
        // This ID is only used for the thumbnail; RequestVideo derives the ID again from the link.
        string YoutubeKey = CommonObject<YoutubeVideo>.Object.GetYoutubeID(Data.MovieLink.Trim());
        SignUpTime.text = Data.TicketTime;
        ActName.text = Data.ActName;

        ShowCantMsg = ActiveRunning();

        // The rule checkbox and a working sign-up button only appear while sign-up is running and
        // the player has not applied yet.
        CheckSignUp.gameObject.SetActive(ShowCantMsg == 0 && PlayerControl.CurrentControl.PlayerData.IsApplied == false);
        GoSignUp.enabled = ShowCantMsg == 0 && PlayerControl.CurrentControl.PlayerData.IsApplied == false;
        // Cleared first so that showing another cell does not stack a second sign-up handler on
        // the button.
        GoSignUp.onClick.RemoveAllListeners();
        GoSignUp.onClick.AddListener(() =>
        {
            if (CheckSignUp.isOn)
            {
                // An account that is not tied gets dialog 101, whose second callback opens phone
                // login and pauses the video; the sign-up does not go ahead.
                if (CommonObject<PhoneLogin>.Object.AccountIsTied == false)
                {
                    MessageDialog.Show(101, null, () =>
                    {
                        CommonObject<PhoneLogin>.Object.OpenUI();
                        PauseClick();
                    });
                    return;
                }
                // Switches to the data form, records both the list index and the entry's own
                // Index, then hides the rule list through SignUpUI.
                InfoName.text = R_String.Get(Msg_209);
                ShowInfo.SetActive(true);
                dataInfo.SetIndex(index);
                SignUpManager.Instance.SignIndex = Data.Index;
                UIStation.Class<SignUpUI>().CloseScrollRect();
                AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
                PauseClick();
            }
            else
            {
                // The rule checkbox was not ticked.
                MessageDialog.Show(MsgID125);
            }
        });
    
        // Stops the coroutine of the previously shown entry before it can install its player
        // callbacks and URL over this one.
        if (videoRoutine != null)
        {
            StopCoroutine(videoRoutine);
        }
        videoRoutine = StartCoroutine(Process_YoutubeVedio());
        if (!string.IsNullOrEmpty(YoutubeKey))
        {
            ShowPic.LoadYoutubeHDSprite(YoutubeKey);
        }
        switch (ShowCantMsg)
        {
            // Before and After return here, so only the Running case reaches the FadeOut below.
            case (int)ActiveStatus.Before:
                GoSignUpText.text = R_String.Get(Msg_210);
                return;
            case (int)ActiveStatus.After:
                GoSignUpText.text = R_String.Get(Msg_211);
                return;
            default:
                if (PlayerControl.CurrentControl.PlayerData.IsApplied == false)
                {
                    GoSignUpText.text = R_String.Get(Msg_202);
                }
                else
                {
                    // Already applied: the label is tinted and the button gets the BtnPic sprite.
                    GoSignUpText.text = string.Format("<color=#F6C6FFFF> {0} </color>", R_String.Get(Msg_225));
                    GoSignUp.GetComponent<Image>().LoadSprite(BtnPic);
                }
                break;
        }
        FadeOut();
    }

    private IEnumerator Process_YoutubeVedio()
    {
        // Hides the play button until the video is loaded or finishes.
        _ctrl.enabled = true;
        PlayVideoBtn.gameObject.SetActive(false);

        while (Data == null)
        {
            // Yields once per frame until ScrollCellIndex has set Data.
            yield return null;
        }

        // Only one request may write url at a time, so wait for an earlier one to finish.
        while (pendingRequest != null && !pendingRequest.IsCompleted)
        {
            yield return null;
        }

        // RequestVideo runs through BeginInvoke so the URL lookup does not block the frame; the
        // loop below polls IsCompleted every frame.
        System.Action ac = RequestVideo;
        var handler = ac.BeginInvoke(null, null);
        pendingRequest = handler;

        if (handler != null)
        {
            while (!handler.IsCompleted)
            {
                yield return null;
            }

            // EndInvoke completes the call and rethrows any exception RequestVideo raised on the
            // worker.
            ac.EndInvoke(handler);

            // An empty or whitespace-only movie link skips playback and makes the video image
            // transparent.
            if (!string.IsNullOrEmpty(Data.MovieLink.Trim()))
            {
                _ctrl.OnVideoFirstFrameReady = () =>
                {
                    // The panel counts as on screen only if it is the last child of its parent;
                    // otherwise, or if MatchUI reports ready, the new video is paused straight
                    // away.
                    int siblingIndex = gameObject.transform.parent.childCount;
                    if (gameObject.transform.parent.GetChild(siblingIndex - 1) == gameObject.transform)
                    {
                        leaveUI = false;
                    }
                    else
                    {
                        leaveUI = true;
                    }
                    // White makes the video texture visible; the error and no-video branches set
                    // it to clear.
                    _ctrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.white;
                    VideoIsReady = true;
                    if (leaveUI || UIStation.Class<MatchUI>().IsReady)
                    {
                        PauseClick();
                    }                 
                };

                // At the end the video is rewound to the start and the play button shown, so the
                // next press replays it.
                _ctrl.OnEnd = () =>
                {
                    _ctrl.Stop();
                    _ctrl.SeekTo(0);
                    PlayVideoBtn.gameObject.SetActive(true);
                };

                // On error the image is hidden and both error codes are shown as floating text and
                // logged.
                _ctrl.OnVideoError = (MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra) =>
                {
                    _ctrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.clear;
                    MessageDialog.ShowFloatText(string.Format("影片錯誤：{0}, {1}", (int)errorCode, (int)errorCodeExtra));
                    CommonFunction.DebugError(string.Format("影片錯誤：{0}, {1}", (int)errorCode, (int)errorCodeExtra));
                };

                // Reset so a tap on the video runs VideoClick only once, however often this
                // coroutine runs.
                YoutubeBtn.onClick.RemoveAllListeners();
                YoutubeBtn.onClick.AddListener(VideoClick);

                _ctrl.m_strFileName = url;
                VideoPic.gameObject.SetActive(false);
                _ctrl.enabled = true;
            }
            else
            {
                _ctrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.clear;
            }
           

        }
        else
        {
            _ctrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.clear;
        }

    }

    private void RequestVideo()
    {
        string YoutubeID;
        // Runs on the delegate's worker thread; it reads the Data of whatever entry is current and
        // writes url, using the user's VideoQuality setting.
        YoutubeID = CommonObject<YoutubeVideo>.Object.GetYoutubeID(Data.MovieLink.Trim());
        url = CommonObject<YoutubeVideo>.Object.RequestVideo(YoutubeID, SystemPreference.Self.VideoQuality);
    }

    private enum ActiveStatus
    {
        Running,
        Before,
        After
    }
    // Running 0, 在活動中
    // Before 1, 活動前
    // After 2, 活動後
   
    private int ActiveRunning()
    {
        // The start day is parsed as yyyyMMdd at midnight and signUPTimeSHH hours are added, so 10
        // means 10:00 that day. A start later than server time gives Before; otherwise an end
        // earlier than server time gives After. A field that fails to parse skips its check, so
        // unparseable dates count as Running.
        System.DateTime _before;
        System.DateTime baseTime = PlayerControl.CurrentControl.ServerTime;

        if (System.DateTime.TryParseExact(Data.signUPTimeS.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _before))
        {
            _before = _before.AddHours(Data.signUPTimeSHH);
            if (_before > baseTime)
            {
                return (int)ActiveStatus.Before;
            }
        }
        if(System.DateTime.TryParseExact(Data.signUPTimeE.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _before))
        {
            _before = _before.AddHours(Data.signUPTimeEHH);
            if (_before < baseTime)
            {
                return (int)ActiveStatus.After;
            }
        }

        return (int)ActiveStatus.Running;
    }

    private void PauseClick()
    {
        // The buttons only swap if the player really reports PAUSED afterwards; the timer is reset
        // either way so the controls stay up for another three seconds.
        _ctrl.Pause();
        if (_ctrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
        {
            PlayVideoBtn.gameObject.SetActive(true);
            PauseVideoBtn.gameObject.SetActive(false);
        }
        timer_f = 0f;
    }

    private void FullScreen()
    {
        // All three tweens take 0.2 s, and EndScreen plays the same values in reverse; the two
        // buttons swap so only the opposite action is offered.
        uTools.uTweenPosition.Begin(Youtube, startPos, endPos, 0.2f);
        uTools.uTweenRotation.Begin(Youtube, startRot, endRot, 0.2f);
        uTools.uTweenScale.Begin(Youtube, startScale, endScale, 0.2f);
        FullScreenBtn.gameObject.SetActive(false);
        EndScreenBtn.gameObject.SetActive(true);
    }

    private void EndScreen()
    {
        uTools.uTweenPosition.Begin(Youtube, endPos, startPos, 0.2f);
        uTools.uTweenRotation.Begin(Youtube, endRot, startRot, 0.2f);
        uTools.uTweenScale.Begin(Youtube, endScale, startScale, 0.2f);
        FullScreenBtn.gameObject.SetActive(true);
        EndScreenBtn.gameObject.SetActive(false);
    }

    private void FadeAlphaComplete()
    {
        if (fadeOut == false)
        {
            SeekBar.SetActive(false);
            VideoTools.SetActive(false);
        }
    }

    private void VideoClick()
    {
        // A tap on the video shows pause while playing, play while paused or stopped, and neither
        // in any other state such as loading; then it brings the controls back.
        if (_ctrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
        {
            PauseVideoBtn.gameObject.SetActive(true);
            PlayVideoBtn.gameObject.SetActive(false);
        }
        else if (_ctrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED || _ctrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED)
        {
            PauseVideoBtn.gameObject.SetActive(false);
            PlayVideoBtn.gameObject.SetActive(true);
        }
        else
        {
            PauseVideoBtn.gameObject.SetActive(false);
            PlayVideoBtn.gameObject.SetActive(false);
        }
        FadeIn();
    }

    private void FadeAlpha()
    {
        if (fadeOut)
        {
            FadeOut();
        }
        else
        {
            FadeIn();
        }
        timer_f = 0f;
    }

    private void FadeOut()
    {
        SeekBgTweener.CrossFadeAlpha(0f, duration, true);
        SeekBarBgTweener.CrossFadeAlpha(0f, duration, true);
        HandleTweener.CrossFadeAlpha(0f, duration, true);
        FillTweener.CrossFadeAlpha(0f, duration, true);
        PlayTweener.CrossFadeAlpha(0f, duration, true);
        PauseTweener.CrossFadeAlpha(0f, duration, true);
        FullTweener.CrossFadeAlpha(0f, duration, true);
        EndTweener.CrossFadeAlpha(0f, duration, true);
        SeekTweener.CrossFadeAlpha(0f, duration, true);
        // Clearing fadeOut stops Update's idle count and lets FadeAlphaComplete deactivate the
        // controls once the tweens finish.
        fadeOut = false;
        timer_f = 0f;
    }

    private void FadeIn()
    {
        // The controls are reactivated first, since FadeAlphaComplete may have turned them off
        // after the last fade-out.
        SeekBar.SetActive(true);
        VideoTools.SetActive(true);
        SeekBgTweener.CrossFadeAlpha(1f, duration, true);
        SeekBarBgTweener.CrossFadeAlpha(1f, duration, true);
        HandleTweener.CrossFadeAlpha(1f, duration, true);
        FillTweener.CrossFadeAlpha(1f, duration, true);
        PlayTweener.CrossFadeAlpha(1f, duration, true);
        PauseTweener.CrossFadeAlpha(1f, duration, true);
        FullTweener.CrossFadeAlpha(1f, duration, true);
        EndTweener.CrossFadeAlpha(1f, duration, true);
        SeekTweener.CrossFadeAlpha(1f, duration, true);
        fadeOut = true;
        timer_f = 0f;
    }
}
