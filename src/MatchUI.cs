/*
 * Drives the live match screen: Create pulls each sub-panel from the MatchView on the prefab and
 * initialises it, and OnShowForm fetches the MatchManager singleton, registers for timer ticks,
 * refreshes the doll and viewer count, and starts the video. The video path resolves a YouTube ID
 * from the match's StreamURL off the main thread, then loads the resulting URL into the media
 * player. The ITimerProcess callbacks count MatchManager.VoteTime down once per second and show it
 * as minutes and seconds. When the count reaches zero they ask the server once to open voting,
 * guarded by VotingUI.IsReady. Most methods read _Match, which is only assigned in OnShowForm, so
 * the form must be shown before they are called.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchUI : UIController, ITimerProcess
{
    private MatchView _UI;

    private MatchManager _Match;

    private MatchSettingPrefab _SettingUI;

    public VotingPrefabSimple _VotingUI;

    private MatchBarrageInputPrefab _BarrageInputUI;

    private MatchBarrageOutputPrefab _BarrageOutputUI;

    private MatchSupFastPrefab _SupHelpFastUI;

    private MatchDollPrefab _DollPrefab;

    private MatchMarquee _MatchMarquee;

    private YoutubeVideo _Youtube;

    private MediaPlayerCtrl _MediaPlayer;

    private MatchADUI _MatchADUI;

    private string DownLoadUrl;

    private bool VideoIsReady;

    private int _min = 0;

    private int _sec = 0;

    /// <summary>
    /// Key passed to R_String.Get for the text shown while CanVote is false.
    /// </summary>
    private const int String_745 = 745;

    protected override void Create()
    {
        _UI = PrefabObject.GetComponent<MatchView>();

        // Plain assignment, so these replace any handler previously set on this EventHandler
        // rather than adding to it.
        EventHandler.OnShowForm = new System.Action(OnShowForm);
        EventHandler.OnHideForm = new System.Action(OnHideForm);

        UIStation.Class<BigMapUI>().HideOrder();


        _MatchMarquee = _UI.Marquee;
        _MatchMarquee.SetControlComponent();

        _Youtube = _UI.Youtube;

        _MediaPlayer = _UI.MediaPlayer;
        
        _DollPrefab = _UI.DollUI;
        _DollPrefab.InitDoll();

        _SettingUI = _UI.SettingUI;
        _SettingUI.SetInit();


        _VotingUI = _UI.VotingUI;
        _VotingUI.SetInit();

        _BarrageInputUI = _UI.BarrageInputUI;
        _BarrageInputUI.ic_Chat = _UI.ChatBtn;
        _BarrageOutputUI = _UI.BarrageOutputUI;
        _BarrageInputUI.SetInit();
        _BarrageOutputUI.SetInit();

        _UI._currency.Init();
        // Buying diamonds opens the same store object as OpenStoreUI.
        _UI._currency.DiamondAct = () =>
        {
            _UI.StoreObj.SetActive(true);
        };


        _SupHelpFastUI = _UI.SupHelpFastUI;
        _SupHelpFastUI.InitUI();


        _MatchADUI = _UI.MatchADUI;
        _MatchADUI.InitAd();
    }

    private void OnShowForm()
    {
        _Match = MatchManager.Instance;
        // Registration lets the ITimerProcess callbacks below run the vote countdown, and
        // OnHideForm removes it so the countdown does not advance while the form is hidden.
        TimerScaleManager.Instance.AddProcess(this);

        RefreshDoll();

        UpdateViewer();


        InitVideo();

        //向server主動要求做為觀賞狀態
        PlayerControl.CurrentControl.Send_OpenSup_Contest(1);
        
    }
    
    private void OnHideForm()
    {
        TimerScaleManager.Instance.RemoveProcess(this);
    }

    public void RunMarquee(string msg)
    {
        if (string.IsNullOrEmpty(msg))
            return;

        _MatchMarquee.Run(msg);
    }

    public void UpdateViewer()
    {
        uint count = _Match.Viewer;

        _UI.ViewerText.text = count.ToString();
    }

    public void RefreshDoll()
    {
        _DollPrefab.RefreshDoll();
    }

    public void SetSupHelpLight(uint cardID, byte idx, byte count)
    {
        _DollPrefab.SetHelpLight(cardID, idx, count);
    }
    public void SetReachedLight(byte idx, uint count)
    {
        _DollPrefab.SetReachedLight(idx, count);
    }

    #region Video
    public void InitVideo()
    {
        App.Behaviour.StartCoroutine(Process_YoutubeVideo());
    }

    public void RefreshVideo()
    {
        // The old file name and URL are cleared first, so if the new lookup yields nothing, the
        // load step is skipped instead of reloading the previous stream.
        _MediaPlayer.Stop();
        _MediaPlayer.m_strFileName = null;
        DownLoadUrl = null;

        App.Behaviour.StartCoroutine(Process_YoutubeVideo());
    }

    public void PlayVideo()
    {
        // Restores the volume that SetCoverAD, or the first-frame callback while an ad is up, set
        // to zero.
        _MediaPlayer.SetVolume(1.0f);
    }


    System.Collections.IEnumerator Process_YoutubeVideo()
    {
        // Without a StreamURL the coroutine ends at once and the player is left untouched.
        if (!string.IsNullOrEmpty(_Match.StreamURL))
        {
            _MediaPlayer.enabled = true;

            System.Action del = RequestVideo;
            // RequestVideo runs through the delegate's asynchronous invoke so the stream lookup
            // does not block the frame. The loop yields one frame at a time until it completes.
            // EndInvoke then rethrows any exception RequestVideo raised, and DownLoadUrl is only
            // read after completion.
            var iar = del.BeginInvoke(null, null);
            if (iar != null)
            {
                while (!iar.IsCompleted)
                    yield return null;

                del.EndInvoke(iar);

                if (!string.IsNullOrEmpty(DownLoadUrl))
                {

                    // Callbacks are attached before Load so they are in place when playback
                    // starts. On the first frame the target image turns opaque white, and stays
                    // muted if the cover ad is still open.
                    _MediaPlayer.OnVideoFirstFrameReady = () =>
                    {
                        VideoIsReady = true;

                        _MediaPlayer.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.white;

                        if (_MatchADUI.Self.activeSelf)
                        {
                            _MediaPlayer.SetVolume(0f);
                        }
                    };

                    _MediaPlayer.OnEnd = () =>
                    {
                    };

                    _MediaPlayer.OnVideoError = (errorCode, errorCodeExtra) =>
                    {
                        // Clearing the image hides whatever was drawn before the error, then the
                        // two error codes are logged.
                        _MediaPlayer.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.clear;
                        CommonFunction.DebugError(string.Format("影片錯誤：{0}, {1}", (int)errorCode, (int)errorCodeExtra));
                    };

                    _UI.VideoPic.gameObject.SetActive(true);
                    _MediaPlayer.Load(DownLoadUrl);
                    _MediaPlayer.enabled = true;
                }
            }
            else
                MessageDialog.Show("影片處理過程中有問題");
        }
    }
    void RequestVideo()
    {
        if (!string.IsNullOrEmpty(_Match.StreamURL))
        {
            // If no ID can be extracted, DownLoadUrl keeps its previous value, which is null after
            // RefreshVideo, and the coroutine skips loading.
            string ID = _Youtube.GetYoutubeID(_Match.StreamURL);
            if (!string.IsNullOrEmpty(ID))
            {
                DownLoadUrl = _Youtube.RequestStreamVideo(ID);
            }
        }
    }

    void CheckVideoSize()
    {
        // Scale is reset to 1 first, because the branches below derive the new scale from the
        // current one and would otherwise compound across calls.
        _UI.VideoPic.transform.localScale = new Vector3(1f, 1f, 1f);

        int width = _MediaPlayer.GetVideoWidth();
        int height = _MediaPlayer.GetVideoHeight();
        // For example, 1280×720 gives h2w 0.5625: the else branch sets y scale to 0.5625 and
        // height to 640 / 0.5625 ≈ 1137.8. A 720×1280 video gives 1.78, so x scale becomes 1 /
        // 1.78 ≈ 0.5625.
        float h2w = height / (float)width;


        _UI.VideoPic.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(1016, 640);

        if (h2w > 1f)
        {
            _MediaPlayer.m_ScaleValue = MediaPlayerCtrl.MEDIA_SCALE.SCALE_Y_TO_X;
            _UI.VideoPic.transform.localScale = new Vector3(_UI.VideoPic.transform.localScale.y / h2w, _UI.VideoPic.transform.localScale.y, _UI.VideoPic.transform.localScale.z);
        }
        else
        {
            _MediaPlayer.m_ScaleValue = MediaPlayerCtrl.MEDIA_SCALE.SCALE_X_TO_Y;
            _UI.VideoPic.transform.localScale = new Vector3(_UI.VideoPic.transform.localScale.x, _UI.VideoPic.transform.localScale.x * h2w, _UI.VideoPic.transform.localScale.z);
            _UI.VideoPic.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(1016, 640 / _UI.VideoPic.transform.localScale.y);
        }

        _MediaPlayer.Resize();        
    }
    #endregion
    public void ShowImageMask()
    {
        StartCoroutine(ImageMaskWaitTime());
    }
    /// <summary>
    /// Shows the mask for three seconds; VotingPrefabSimple.ShowOut triggers this after a vote
    /// panel closes.
    /// </summary>
    System.Collections.IEnumerator ImageMaskWaitTime()
    {
        _UI.ImageMask.SetActive(true);
        yield return new WaitForSeconds(3);
        _UI.ImageMask.SetActive(false);
    }



    //蓋台廣告
    public void SetCoverAD(byte idx)
    {
        // Video is muted for the ad's duration; PlayVideo brings the volume back.
        _MediaPlayer.SetVolume(0f);
        _MatchADUI.ShowADUI(idx);
    }

    public void CloseAD()
    {
        _MatchADUI.CloseADUI();
    }


    public void OpenSupView()
    {
        _SupHelpFastUI.RefreshData();
    }

    public void OpenStoreUI()
    {
        _UI.StoreObj.SetActive(true);
    }


    public void AddBarrage(string text)
    {
        _BarrageOutputUI.AddBarrage(text);
    }

    void ITimerProcess.OnStart()
    {
        // While voting is disabled, every tick rewrites the closed text and keeps the voting panel
        // hidden.
        if (!_Match.CanVote)
        {
            _UI.VoteText.text = R_String.Get(String_745);
            _UI.VotingUI.gameObject.SetActive(false);
            return;
        }

        if (_Match.VoteTime == 0)
        {
            _UI.VoteText.text =string.Empty;
            return;
        }
        // VoteTime is in seconds: 125 gives 02:05. The % 3600 drops whole hours, so 3725 also
        // shows 02:05.
        _min = (_Match.VoteTime % 3600 / 60);
        _sec = (_Match.VoteTime % 60);
        _UI.VoteText.text = string.Format("{0}{1:00}:{2:00}", "投票倒數:", _min, _sec);
    }
    void ITimerProcess.OnSecond()
    {
        if (!_Match.CanVote)
        {
            _UI.VoteText.text = R_String.Get(String_745);
            _UI.VotingUI.gameObject.SetActive(false);
            return;
        }

        if (_Match.VoteTime == 0)
        {
            _UI.VoteText.text = string.Empty;

            // IsReady makes the open-voting request go out once per round; ShowOut clears it
            // again, and an active panel also blocks a resend.
            if (!_UI.VotingUI.gameObject.activeSelf && !_UI.VotingUI.IsReady)
            {
                _UI.VotingUI.IsReady = true;
                PlayerControl.CurrentControl.Send_OpenVoting_Contest();
            }
            return;
        }
        // Decrementing before formatting shows the time left after this tick. From 1 the text
        // reads 00:00, and the next tick takes the zero branch.
        _Match.VoteTime--;
        _min = (_Match.VoteTime % 3600 / 60);
        _sec = (_Match.VoteTime % 60);
        _UI.VoteText.text = string.Format("{0}{1:00}:{2:00}", "投票倒數:", _min, _sec);
    }
}
