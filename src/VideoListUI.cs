/*
 * Drives a playlist video player screen. When the form is shown it fills a scroll list from the
 * VideoList singleton, resolves missing URLs on a worker thread, then loads the first playable
 * entry into MediaPlayerCtrl and wires the transport buttons. VideoIndex is the shared cursor into
 * GetData: skip buttons, song taps and the end-of-video callback move it and reload through
 * SetYoutubeVideo, which blocks further skips through VideoIsReady until the player reports a
 * first frame or an error. SetPlayImage then broadcasts VideoIndex to each list cell. The overlay
 * controls hide themselves after three idle seconds, and most clicks restart that countdown.
 */
using System.Collections;
using UnityEngine;
using uTools;
using UnityEngine.UI;

public class VideoListUI : UIController
{
    /// <summary>
    /// Found on the prefab in Create; every other method reaches its widgets through it, so Create
    /// must have run before any of them.
    /// </summary>
    private VideoListView _View = null;
    /// <summary>
    /// Assigned from VideoList.Instance in OnShowForm, not in Create, so it is still null for
    /// anything that runs before the first show.
    /// </summary>
    private VideoList _VideoList=null;
    /// <summary>
    /// R_String id for the title; the MSG_ ids below are message ids passed to MessageDialog.Show.
    /// </summary>
    private const ushort STRING_146 = 146;
    private const ushort MSG_351 = 351;
    private const ushort MSG_352 = 352;
    private const ushort MSG_106 = 106;
    RawImage YoutubePic = null;
    /// <summary>
    /// Index into _VideoList.GetData of the entry that is loaded or loading. It is set to 0 or to
    /// the first playable index at start, and is then moved by GetSongIndex, song taps and
    /// CheckVideoIndex.
    /// </summary>
    public int VideoIndex;
    /// <summary>
    /// False from SetYoutubeVideo until OnVideoFirstFrameReady or OnVideoError sets it. While it is
    /// false the clock text freezes and skips and song taps are ignored.
    /// </summary>
    bool VideoIsReady = false;
    /// <summary>
    /// True when, at the first frame, this form was not the last child of its parent, so a later
    /// sibling is drawn over it; the video is then paused.
    /// </summary>
    bool leaveUI = false;

    //control  
    float duration = 0.5f;
    /// <summary>
    /// True while the controls are shown and counting toward auto-hide, false once they are faded
    /// out. FadeAlpha reads it to pick a direction, and FadeAlphaComplete only deactivates widgets
    /// while it is false.
    /// </summary>
    bool fadeOut = true;
    //布告欄圖初始&結束位置,旋轉,大小
    Vector3 startPos = new Vector3(0, 277.5f, 0);
    Vector3 endPos = new Vector3(0, 0, 0);
    Vector3 startRot = new Vector3(0, 0, 0);
    /// <summary>
    /// The end values turn the player 90 degrees on z and stretch it 1.8 by 1.6 for full screen;
    /// the start values restore the normal layout.
    /// </summary>
    Vector3 endRot = new Vector3(0, 0, -90);
    Vector3 startScale = new Vector3(1, 1, 0);
    Vector3 endScale = new Vector3(1.8f, 1.6f, 0);

    /// <summary>
    /// Seconds since the last interaction while the controls are shown. Update truncates it into
    /// timer_i and hides the controls at 3.
    /// </summary>
    float timer_f = 0.0f;

    /// <summary>
    /// Recomputed every frame in Update while VideoIsReady is true, and used only for the clock
    /// text.
    /// </summary>
    float seekMin = 0;
    float seekSec = 0;
    float totalMin = 0;
    float totalSec = 0;
    int timer_i = 0;

    /// <summary>
    /// One-time wiring of buttons and tween callbacks. The play, pause and arrow buttons are wired
    /// later, by the loading code, once a playable entry is known.
    /// </summary>
    protected override void Create()
    {
        _View = PrefabObject.GetComponent<VideoListView>();
        _View.BackBtn.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            Hide();
        });
        _View.RandomBtn.onClick.AddListener(() => RandomBtnClick());
        _View.OrderBtn.onClick.AddListener(() => OrderClick());
        YoutubePic = _View.YoutubeObj.GetComponent<RawImage>();
        // Every control tweener reports completion here, so FadeAlphaComplete runs once per
        // finished tween. Repeated calls only repeat the same SetActive(false).
        _View.SeekBgTweener.OnTweenFinished = FadeAlphaComplete;
        _View.HandleTweener.OnTweenFinished = FadeAlphaComplete;
        _View.FillTweener.OnTweenFinished = FadeAlphaComplete;
        _View.SeekBarBgTweener.OnTweenFinished = FadeAlphaComplete;
        _View.PlayBtn.GetComponent<MyCustomTweener>().OnTweenFinished = FadeAlphaComplete;
        _View.PauseButton.GetComponent<MyCustomTweener>().OnTweenFinished = FadeAlphaComplete;
        _View.FullScreenBtn.GetComponent<MyCustomTweener>().OnTweenFinished = FadeAlphaComplete;
        _View.EndScreenBtn.GetComponent<MyCustomTweener>().OnTweenFinished = FadeAlphaComplete;
        _View.VideoSeek.GetComponent<MyCustomTweener>().OnTweenFinished = FadeAlphaComplete;
        _View.LeftBtn.GetComponent<MyCustomTweener>().OnTweenFinished = FadeAlphaComplete;
        _View.RightBtn.GetComponent<MyCustomTweener>().OnTweenFinished = FadeAlphaComplete;

        // Dragging the seek bar restarts the idle timer, so the controls do not hide in the middle
        // of a drag.
        _View.SeekBar.GetComponent<SeekBarCtrl>().DragAction = () => {
            timer_f = 0.0f;
        };
        _View.FullScreenBtn.onClick.AddListener(() => FullScreen());
        _View.EndScreenBtn.onClick.AddListener(() => EndScreen());

        // These assignments replace any earlier handler rather than adding to it.
        EventHandler.OnShowForm = OnShowForm;
        EventHandler.OnHideForm = OnHideForm;
    }

    /// <summary>
    /// 顯示UI時
    /// </summary>
    private void OnShowForm()
    {
        _VideoList = VideoList.Instance;

        // The two lights mirror the list's random flag, in the same way as RandomBtnClick and
        // OrderClick.
        if (_VideoList.GetRandomBool == false)
        {
            _View.RandomLight.enabled = false;
            _View.OrderLight.enabled = true;
        }
        else
        {
            _View.RandomLight.enabled = true;
            _View.OrderLight.enabled = false;
        }

        _VideoList.OpenUI();

        string title = R_String.Get(STRING_146);
        // When the string is missing, the previous title text stays and only the id is logged.
        if (title == null)
        {
            Debug.LogError("字串編號：" + STRING_146);
        }
        else
        {
            _View.Title.text = title;
        }

        // Loading runs as a coroutine, so waiting on the worker thread does not stall a frame.
        App.Behaviour.StartCoroutine(Process_YoutubeVedio());
        // The controls start hidden. Fading them to 0 and setting fadeOut to false lets
        // FadeAlphaComplete deactivate them once the tweens finish, and keeps Update from counting
        // toward a hide.
        _View.SeekBgTweener.CrossFadeAlpha(0, duration, true);
        _View.HandleTweener.CrossFadeAlpha(0, duration, true);
        _View.FillTweener.CrossFadeAlpha(0, duration, true);
        _View.SeekBarBgTweener.CrossFadeAlpha(0, duration, true);
        _View.PlayBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        _View.PauseButton.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        _View.FullScreenBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        _View.EndScreenBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        _View.VideoSeek.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        _View.LeftBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        _View.RightBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        // The arrows appear only with at least two entries; FadeIn, FadeOut and FadeAlphaComplete
        // use the same threshold.
        _View.LRObject.SetActive(_VideoList.GetData.Count >= 2);
        fadeOut = false;

        _View.FullScreenBtn.gameObject.SetActive(true);
        _View.EndScreenBtn.gameObject.SetActive(false);

        // The scroll gets one cell per list entry; RefillCells builds them for that count.
        _View.VerticalScroll.totalCount = _VideoList.GetData.Count;
        _View.VerticalScroll.RefillCells();
    }

    private void OnHideForm()
    {

    }

    public void ResetList()
    {
        Debug.Log("ResetList");
        // Existing cells are cleared first, so the refill rebuilds them against the new count
        // rather than reusing stale ones.
        _View.VerticalScroll.ClearCells();
        _View.VerticalScroll.totalCount = _VideoList.GetData.Count;
        _View.VerticalScroll.RefillCells();
    }

    /// <summary>
    /// Adjusts VideoIndex relative to position Num. If Num is the current index, the index is
    /// wrapped and the video at that position is loaded; if Num is earlier, the index steps back by
    /// one; if it is later, nothing changes. Example with a list that has shrunk from 5 to 4:
    /// current 3 and Num 1 gives 2; current 4 and Num 4 gives 0.
    /// </summary>
    public void CheckVideoIndex(int Num)
    {
        if (Num == VideoIndex)
        {
            if (VideoIndex >= _VideoList.GetData.Count)
            {
                VideoIndex = 0;
            }
            // Reloads whatever entry now sits at VideoIndex. That call clears VideoIsReady until
            // the new load reports back.
            SetYoutubeVideo(VideoIndex);
        }
        else if (Num < VideoIndex)
        {
            VideoIndex--;
        }
        else if (Num > VideoIndex)
        {
        }
    }

    public void OpenPersonalStage(int num)
    {
        // Opens the stage for the entry's CardID with 0 as the second argument, then pauses so the
        // video does not keep playing behind it.
        PersonalStage.Instance.OpenPersonalStage(_VideoList.GetData[num].CardID, 0);
        PauseClick();
    }

    public void NoSong()
    {
        // After the MSG_351 dialog is confirmed, this form closes and the leaderboard opens in its
        // place.
        MessageDialog.Show(MSG_351, () =>
         {
             AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
             Hide();
             UIStation.Class<LeaderBoardUI>().Show();
         });
    }

    void Update()
    {
        if (fadeOut == true)
        {
            // Counts only while the controls are shown. FadeOut sets fadeOut to false, so the hide
            // fires once per shown period.
            timer_f += Time.deltaTime;
            timer_i = (int)timer_f;
            // The int cast truncates: 2.99 seconds gives 2 and nothing happens, while 3.01 gives 3
            // and the controls fade out.
            if (timer_i >= 3)
            {
                FadeOut();
            }
        }

        // The clock is refreshed every frame only after the first frame of the current video is
        // ready or its load failed. SetYoutubeVideo clears VideoIsReady, so the text freezes while
        // the next video loads.
        if (VideoIsReady == true)
        {
            // The player values are treated as milliseconds: divided by 1000 for seconds and by 60
            // for minutes, with % 60 keeping the seconds left over within the minute.
            totalMin = _View.MediaPlayerCtrl.GetDuration() / 1000 / 60;
            totalSec = (_View.MediaPlayerCtrl.GetDuration() / 1000) % 60;
            seekMin = _View.MediaPlayerCtrl.GetSeekPosition() / 1000 / 60;
            seekSec = (_View.MediaPlayerCtrl.GetSeekPosition() / 1000) % 60;


            // Shows position then length, each with its seconds padded to two digits by the 00
            // format.
            _View.VideoSeek.text = string.Format("{0}:{1:00}/ {2}:{3:00}",
                seekMin, seekSec, totalMin, totalSec);
        }

        // The Q key flips CheckBool on the list and logs the new value.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            _VideoList.CheckBool = !_VideoList.CheckBool;
            Debug.Log("Check Bool : " + _VideoList.CheckBool);
        }
    }

    /// <summary>
    /// Fits the video into a 640 by 405 area by its aspect ratio. It is called from the first-frame
    /// callback, once the player knows the video size.
    /// </summary>
    private void CheckVideoSize()
    {
        _View.Video.transform.localScale = new Vector3(1, 1, 1);
        int nWidthVideo = _View.MediaPlayerCtrl.GetVideoWidth();
        int nHeightVideo = _View.MediaPlayerCtrl.GetVideoHeight();
        // The float cast avoids integer division. A zero width gives infinity or NaN rather than
        // an exception.
        float heightDivideWidth = nHeightVideo / (float)nWidthVideo;
        //640, 405 unity size
        _View.Video.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(640, 405);

        // A taller-than-wide video keeps y at 1 and narrows x. Example: 720 by 1280 gives a ratio
        // of 1.778 and an x scale of 0.5625.
        if (heightDivideWidth > 1.0f)
        {
            _View.MediaPlayerCtrl.m_ScaleValue = MediaPlayerCtrl.MEDIA_SCALE.SCALE_Y_TO_X;
            _View.Video.transform.localScale = new Vector3(_View.Video.transform.localScale.y / heightDivideWidth, _View.Video.transform.localScale.y, _View.Video.transform.localScale.z);
        }
        else
        {
            // A wide video keeps x at 1 and sets y to the ratio, then enlarges the rect height so
            // that height times scale is still 405. Example: 1280 by 720 gives a y scale of 0.5625
            // and a height of 405 / 0.5625 = 720.
            _View.MediaPlayerCtrl.m_ScaleValue = MediaPlayerCtrl.MEDIA_SCALE.SCALE_X_TO_Y;
            _View.Video.transform.localScale = new Vector3(_View.Video.transform.localScale.x, _View.Video.transform.localScale.x * (heightDivideWidth), _View.Video.transform.localScale.z);
            _View.Video.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(640, 405 / _View.Video.transform.localScale.y);
        }

        // Resize comes after m_ScaleValue and the transform are set, so the player works from the
        // final values.
        _View.MediaPlayerCtrl.Resize();
    }

    /// <summary>
    /// Loads the first song only. Playback always begins at index 0 of the list, and VideoIndex is
    /// set to 0 with it. An empty list does nothing and leaves the player disabled.
    /// </summary>
    IEnumerator Process_YoutubeVedio()
    {
        if (_VideoList.GetData.Count != 0)
        {
            // The thumbnail shows while the video loads. Play and pause are both hidden until a
            // button or callback decides which to show.
            LoadYoutubeSprite(_VideoList.GetData[0].Url);
            _View.PlayBtn.gameObject.SetActive(false);
            _View.PauseButton.gameObject.SetActive(false);

            // BeginInvoke runs RequestVideo on a thread-pool thread.
            System.Action action = RequestVideo;
            System.IAsyncResult result = action.BeginInvoke(null, null);
            if (result != null)
            {
                // The coroutine polls once per frame until the worker finishes.
                while (!result.IsCompleted)
                    yield return null;

                // EndInvoke ends the asynchronous call and rethrows any exception that the worker
                // thread raised.
                action.EndInvoke(result);

                // Only entry 0 is tested here; when it has no URL, PlayNext scans for the first
                // one that does.
                if (!string.IsNullOrEmpty(_VideoList.GetData[0].Url))
                {
                    // Each button is cleared before it is wired, so showing the form again does
                    // not stack duplicate handlers.
                    _View.LeftBtn.onClick.RemoveAllListeners();
                    _View.LeftBtn.onClick.AddListener(() => PreVideo());

                    _View.RightBtn.onClick.RemoveAllListeners();
                    _View.RightBtn.onClick.AddListener(() => NextVideo());

                    _View.PlayBtn.onClick.RemoveAllListeners();
                    _View.PlayBtn.onClick.AddListener(() => PlayClick());

                    // PauseBtn only brings the controls back, through VideoClick; the PauseButton
                    // below is the one that actually pauses.
                    _View.PauseBtn.onClick.RemoveAllListeners();
                    _View.PauseBtn.onClick.AddListener(() => VideoClick());

                    _View.PauseButton.onClick.RemoveAllListeners();
                    _View.PauseButton.onClick.AddListener(() => PauseClick());

                    //加載時完成
                    _View.MediaPlayerCtrl.OnVideoFirstFrameReady = () =>
                    {
                        // Compares this form with the last child of its parent. Anything after it
                        // is drawn on top, and then leaveUI makes the video pause.
                        int amount = gameObject.transform.parent.childCount;
                        if (gameObject.transform.parent.GetChild(amount - 1) == gameObject.transform)
                        {
                            leaveUI = false;
                        }
                        else
                        {
                            leaveUI = true;
                        }
                        // Marking the video ready unlocks skips and the clock, and the white tint
                        // makes the video image visible again after an error cleared it.
                        VideoIsReady = true;
                        _View.MediaPlayerCtrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.white;
                        CheckVideoSize();
                        Debug.Log("Name : " + VideoIndex);
                        // Long names are cut to 18 characters plus an ellipsis. Example: a
                        // 25-character name shows its first 18 characters and "…", 19 characters
                        // in all.
                        if (_VideoList.GetData[VideoIndex].SongName.Length > 18)
                        {
                            string temName = _VideoList.GetData[VideoIndex].SongName.Substring(0, 18) + "…";
                            _View.SongName.text = temName;
                        }
                        else
                        {
                            _View.SongName.text = _VideoList.GetData[VideoIndex].SongName;
                        }
                        if (leaveUI == true)
                        {
                            PauseClick();
                        }
                    };

                    //結束時
                    _View.MediaPlayerCtrl.OnEnd = () =>
                    {
                        // At the end of a video, GetSongIndex chooses the next entry, the video is
                        // loaded and the cell highlights are refreshed.
                        VideoIndex = _VideoList.GetSongIndex("Next", VideoIndex);
                        SetYoutubeVideo(VideoIndex);
                        SetPlayImage();
                    };

                    _View.MediaPlayerCtrl.OnVideoError = (MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra) =>
                    {
                        // On an error the image is made transparent, the codes are logged and
                        // VideoIsReady is set, so the user can still skip away from the failed
                        // entry.
                        _View.MediaPlayerCtrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.clear;
                        CommonFunction.DebugError(string.Format("影片錯誤：{0}, {1}", (int)errorCode, (int)errorCodeExtra));
                        VideoIsReady = true;
                    };

                    _View.YoutubeObj.SetActive(true);
                    // VideoIndex is reset before SetPlayImage, so the cells highlight entry 0.
                    VideoIndex = 0;
                    SetPlayImage();
                    // The stored Url goes through RequestVideo with the chosen quality, and the
                    // player loads whatever string comes back. The thumbnail is then hidden and
                    // the player enabled.
                    string url = CommonObject<YoutubeVideo>.Object.RequestVideo(_VideoList.GetData[0].Url, SystemPreference.Self.VideoQuality);
                    _View.MediaPlayerCtrl.Load(url);
                    _View.VideoPic.gameObject.SetActive(false);
                    _View.MediaPlayerCtrl.enabled = true;
                }
                else
                {
                    _View.MediaPlayerCtrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.clear;
                    if (string.IsNullOrEmpty(_VideoList.GetData[0].Url))
                    {
                        // The MSG_106 dialog is shown, and PlayNext runs when it closes.
                        MessageDialog.Show(MSG_106, PlayNext);
                    }
                }
            }
            else
                _View.MediaPlayerCtrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.clear;
        }
    }

    /// <summary>
    /// Loads the first entry, counting from 0, whose Url is not empty, and wires the same buttons
    /// and callbacks as the first load. If no entry has a Url, nothing is loaded and VideoIndex
    /// keeps its value.
    /// </summary>
    private void PlayNext()
    {
        // With a single entry there is nothing else to try, and the player stays transparent.
        if (_VideoList.GetData.Count == 1)
        {
            return;
        }
        for (int i = 0; i < _VideoList.GetData.Count; i++)
        {
            if (!string.IsNullOrEmpty(_VideoList.GetData[i].Url))
            {
                _View.LeftBtn.onClick.RemoveAllListeners();
                _View.LeftBtn.onClick.AddListener(() => PreVideo());

                _View.RightBtn.onClick.RemoveAllListeners();
                _View.RightBtn.onClick.AddListener(() => NextVideo());

                _View.PlayBtn.onClick.RemoveAllListeners();
                _View.PlayBtn.onClick.AddListener(() => PlayClick());

                _View.PauseBtn.onClick.RemoveAllListeners();
                _View.PauseBtn.onClick.AddListener(() => VideoClick());

                _View.PauseButton.onClick.RemoveAllListeners();
                _View.PauseButton.onClick.AddListener(() => PauseClick());

                //加載時完成
                _View.MediaPlayerCtrl.OnVideoFirstFrameReady = () =>
                {
                    int amount = gameObject.transform.parent.childCount;
                    if (gameObject.transform.parent.GetChild(amount - 1) == gameObject.transform)
                    {
                        leaveUI = false;
                    }
                    else
                    {
                        leaveUI = true;
                    }
                    VideoIsReady = true;
                    _View.MediaPlayerCtrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.white;
                    Debug.Log("Name : " + VideoIndex);
                    if (_VideoList.GetData[VideoIndex].SongName.Length > 18)
                    {
                        string temName = _VideoList.GetData[VideoIndex].SongName.Substring(0, 18) + "…";
                        _View.SongName.text = temName;
                    }
                    else
                    {
                        _View.SongName.text = _VideoList.GetData[VideoIndex].SongName;
                    }

                    if (leaveUI == true)
                    {
                        PauseClick();
                    }
                };

                //結束時
                _View.MediaPlayerCtrl.OnEnd = () =>
                {
                    VideoIndex = _VideoList.GetSongIndex("Next", VideoIndex);
                    SetYoutubeVideo(VideoIndex);
                    SetPlayImage();
                };

                _View.MediaPlayerCtrl.OnVideoError = (MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra) =>
                {
                    _View.MediaPlayerCtrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.clear;
                    CommonFunction.DebugError(string.Format("影片錯誤：{0}, {1}", (int)errorCode, (int)errorCodeExtra));
                    VideoIsReady = true;
                };

                _View.YoutubeObj.SetActive(true);
                // VideoIndex points at the entry actually loaded, so the callbacks read the right
                // song name.
                VideoIndex = i;
                string url = CommonObject<YoutubeVideo>.Object.RequestVideo(_VideoList.GetData[i].Url, SystemPreference.Self.VideoQuality);
                _View.MediaPlayerCtrl.Load(url);
                _View.VideoPic.gameObject.SetActive(false);
                _View.MediaPlayerCtrl.enabled = true;
                break;
            }
        }
    }

    /// <summary>
    /// Starts playback, shows the pause button in place of play, and restarts the idle timer.
    /// </summary>
    void PlayClick()
    {
        _View.MediaPlayerCtrl.Play();
        _View.PlayBtn.gameObject.SetActive(false);
        _View.PauseButton.gameObject.SetActive(true);
        timer_f = 0.0f;
    }

    public void PauseClick()
    {
        _View.MediaPlayerCtrl.Pause();
        // The buttons are swapped only if the player confirms it is paused; otherwise they stay as
        // they were. The idle timer is restarted either way.
        if (_View.MediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
        {
            _View.PlayBtn.gameObject.SetActive(true);
            _View.PauseButton.gameObject.SetActive(false);
        }
        timer_f = 0.0f;
    }

    //暫停
    void VideoClick()
    {
        // Shows the button that fits the player's state and hides both in any other state, then
        // fades the controls back in.
        if (_View.MediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
        {
            _View.PauseButton.gameObject.SetActive(true);
            _View.PlayBtn.gameObject.SetActive(false);
        }
        else if (_View.MediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
        {
            _View.PauseButton.gameObject.SetActive(false);
            _View.PlayBtn.gameObject.SetActive(true);
        }
        else
        {
            _View.PauseButton.gameObject.SetActive(false);
            _View.PlayBtn.gameObject.SetActive(false);
        }

        FadeIn();
    }

    //往前一首
    void PreVideo()
    {
        // Skipping is ignored until the current video has shown its first frame or failed to load,
        // so a second load cannot start during one already in progress.
        if (VideoIsReady == false)
        {
            return;
        }

        // GetSongIndex chooses the previous entry. Playback is stopped only if it is running,
        // before the new load starts.
        VideoIndex = _VideoList.GetSongIndex("Pre", VideoIndex);
        Debug.Log("VideoIndex : " + VideoIndex);
        if (_View.MediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
        {
            _View.MediaPlayerCtrl.Stop();
        }
        SetYoutubeVideo(VideoIndex);
        SetPlayImage();
        timer_f = 0.0f;
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    //往後一首
    void NextVideo()
    {
        // Guarded by VideoIsReady for the same reason as PreVideo.
        if (VideoIsReady == false)
        {
            return;
        }

        // GetSongIndex chooses the next entry from VideoIndex; the steps after it match PreVideo.
        VideoIndex = _VideoList.GetSongIndex("Next", VideoIndex);
        Debug.Log("VideoIndex : " + VideoIndex);
        if (_View.MediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
        {
            _View.MediaPlayerCtrl.Stop();
        }
        SetYoutubeVideo(VideoIndex);
        SetPlayImage();
        timer_f = 0.0f;
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    void LoadYoutubeSprite(string url)
    {
        // The thumbnail object is shown even when the Url is empty, in which case it keeps
        // whatever sprite it already had.
        _View.VideoPic.gameObject.SetActive(true);

        string VideoID = url;
        Debug.Log("YoutubeID : " + VideoID);
        // The Url string itself is passed as the video id.
        if (!string.IsNullOrEmpty(url))
            _View.VideoPic.LoadYoutubeHDSprite(VideoID);
    }

    /// <summary>
    /// Sets VideoIsReady to false before anything else, so skip buttons and song taps are blocked
    /// until OnVideoFirstFrameReady fires for the new load or the load fails. index must be within
    /// GetData.
    /// </summary>
    void SetYoutubeVideo(int index)
    {
        VideoIsReady = false;
        //還沒取到資料
        if (_VideoList.GetData.Count == 0)
        {
            return;
        }
        // The thumbnail shows first; a successful Load hides it again.
        LoadYoutubeSprite(_VideoList.GetData[index].Url);

        if (string.IsNullOrEmpty(_VideoList.GetData[index].Url))
        {
            // When the entry has no Url, a dialog is shown and SetUpNextVideo runs when it closes.
            // VideoIsReady stays false until then.
            MessageDialog.Show(MSG_106, SetUpNextVideo);
        }
        else
        {
            string url = CommonObject<YoutubeVideo>.Object.RequestVideo(_VideoList.GetData[index].Url, SystemPreference.Self.VideoQuality);
            _View.MediaPlayerCtrl.Load(url);
            _View.VideoPic.gameObject.SetActive(false);
        }
    }

    void SetPlayImage()
    {
        Debug.Log("childCount : " + _View.Content.GetComponent<RectTransform>().childCount);
        // Each cell receives GetPlayImageState with VideoIndex through SendMessage, which calls
        // the method of that name on every component of the cell.
        for (int i = 0; i < _View.Content.GetComponent<RectTransform>().childCount; i++)
        {
            //發送消息
            _View.Content.GetComponent<RectTransform>().GetChild(i).SendMessage("GetPlayImageState", VideoIndex);
        }
    }

    /// <summary>
    /// On the last index this wraps to 0 directly. Otherwise it sets VideoIsReady again, since
    /// SetYoutubeVideo cleared it, and defers to NextVideo, which applies the order or shuffle mode.
    /// </summary>
    void SetUpNextVideo()
    {
        // Example with 4 entries: at index 3 playback wraps to 0, and at index 1 it goes through
        // NextVideo instead.
        if (VideoIndex == _VideoList.GetData.Count - 1)
        {
            VideoIndex = 0;
            SetYoutubeVideo(VideoIndex);
            SetPlayImage();
        }
        else
        {
            VideoIsReady = true;
            NextVideo();
        }
    }

    /// <summary>
    /// Runs on the worker thread. Each entry whose Url is null or empty gets its Url replaced by
    /// what RequestVideo returns for it; entries that already have a Url are left alone.
    /// </summary>
    void RequestVideo()
    {
        if (_VideoList.GetData != null)
        {
            foreach (var data in _VideoList.GetData)
            {
                if (string.IsNullOrEmpty(data.Url) == true)
                {
                    data.Url = CommonObject<YoutubeVideo>.Object.RequestVideo(data.Url, SystemPreference.Self.VideoQuality);
                }
            }
        }
    }

    public void FadeAlphaComplete()
    {
        // Runs after each tween but acts only after a fade-out, when it deactivates the containers
        // so they stop taking input.
        if (fadeOut == false)
        {
            _View.SeekBar.SetActive(false);
            _View.VideoTools.SetActive(false);
            if (_VideoList.GetData.Count >= 2)
            {
                _View.LRObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Toggles the controls: FadeOut when they are shown, FadeIn when they are hidden.
    /// </summary>
    public void FadeAlpha()
    {
        if (fadeOut)
        {
            FadeOut();
        }
        else
        {
            FadeIn();
        }
    }

    void FadeOut()
    {
        // The arrows are faded only when there are at least two entries, matching the check that
        // makes them active.
        if (_VideoList.GetData.Count >= 2)
        {
            _View.LeftBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
            _View.RightBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        }
        _View.SeekBgTweener.CrossFadeAlpha(0, duration, true);
        _View.HandleTweener.CrossFadeAlpha(0, duration, true);
        _View.FillTweener.CrossFadeAlpha(0, duration, true);
        _View.SeekBarBgTweener.CrossFadeAlpha(0, duration, true);
        _View.PlayBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        _View.PauseButton.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        _View.FullScreenBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        _View.EndScreenBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);
        _View.VideoSeek.GetComponent<MyCustomTweener>().CrossFadeAlpha(0, duration, true);

        // Clearing fadeOut stops the Update countdown and lets FadeAlphaComplete deactivate the
        // widgets once each tween ends.
        fadeOut = false;
        timer_f = 0.0f;
    }

    void FadeIn()
    {
        // The containers are activated before the fade, so the tween to alpha 1 is visible.
        _View.SeekBar.SetActive(true);
        _View.VideoTools.SetActive(true);
        if (_VideoList.GetData.Count >= 2)
        {
            _View.LRObject.SetActive(true);
        }
        if (_VideoList.GetData.Count >= 2)
        {
            _View.LeftBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(1, duration, true);
            _View.RightBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(1, duration, true);
        }
        _View.SeekBgTweener.CrossFadeAlpha(1, duration, true);
        _View.HandleTweener.CrossFadeAlpha(1, duration, true);
        _View.FillTweener.CrossFadeAlpha(1, duration, true);
        _View.SeekBarBgTweener.CrossFadeAlpha(1, duration, true);
        _View.PlayBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(1, duration, true);
        _View.PauseButton.GetComponent<MyCustomTweener>().CrossFadeAlpha(1, duration, true);
        _View.FullScreenBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(1, duration, true);
        _View.EndScreenBtn.GetComponent<MyCustomTweener>().CrossFadeAlpha(1, duration, true);
        _View.VideoSeek.GetComponent<MyCustomTweener>().CrossFadeAlpha(1, duration, true);

        // Setting fadeOut starts the three-second countdown in Update again from zero.
        fadeOut = true;
        timer_f = 0.0f;
    }

    void FullScreen()
    {
        // The video and the arrow group tween together over 0.2 seconds from the fixed start
        // values, not from their current transforms.
        uTweenPosition.Begin(_View.YoutubeObj, startPos, endPos, 0.2f, 0);
        uTweenRotation.Begin(_View.YoutubeObj, startRot, endRot, 0.2f, 0);
        uTweenScale.Begin(_View.YoutubeObj, startScale, endScale, 0.2f, 0);

        uTweenPosition.Begin(_View.LRObject, startPos, endPos, 0.2f, 0);
        uTweenRotation.Begin(_View.LRObject, startRot, endRot, 0.2f, 0);
        uTweenScale.Begin(_View.LRObject, startScale, endScale, 0.2f, 0);

        // Only the exit button is offered while in full screen.
        _View.FullScreenBtn.gameObject.SetActive(false);
        _View.EndScreenBtn.gameObject.SetActive(true);
    }

    void EndScreen()
    {
        // Plays the FullScreen tweens in reverse, from the end values back to the start values.
        uTweenPosition.Begin(_View.YoutubeObj, endPos, startPos, 0.2f, 0);
        uTweenRotation.Begin(_View.YoutubeObj, endRot, startRot, 0.2f, 0);
        uTweenScale.Begin(_View.YoutubeObj, endScale, startScale, 0.2f, 0);

        uTweenPosition.Begin(_View.LRObject, endPos, startPos, 0.2f, 0);
        uTweenRotation.Begin(_View.LRObject, endRot, startRot, 0.2f, 0);
        uTweenScale.Begin(_View.LRObject, endScale, startScale, 0.2f, 0);

        _View.FullScreenBtn.gameObject.SetActive(true);
        _View.EndScreenBtn.gameObject.SetActive(false);
    }

    public void SongBtnClick(int index)
    {
        // A tap on the entry already playing, or any tap while a load is pending, is ignored.
        if (VideoIndex == index || VideoIsReady == false)
        {
            return;
        }

        VideoIndex = index;

        // Loads the tapped entry and refreshes the cell highlights.
        SetYoutubeVideo(VideoIndex);
        SetPlayImage();
    }

    public void RemoveSongClick(int SongNum)
    {
        // The song name is passed as the only dialog parameter, so the count cast to byte is 1.
        string[] temData = new string[] { string.Format("{0}", _VideoList.GetData[SongNum].SongName) };
        MessageDialog.Show(MSG_352, (byte)temData.Length, temData, null, () =>
            {
                AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
                // On confirm the entry is removed by name, not by index.
                _VideoList.RemoveList(_VideoList.GetData[SongNum].SongName);
            });
    }

    void RandomBtnClick()
    {
        // Only the flag changes here; GetSongIndex applies it at the next skip or at the end of
        // the video.
        _VideoList.setRandomBool(true);
        _View.RandomLight.enabled = true;
        _View.OrderLight.enabled = false;
    }

    void OrderClick()
    {
        _VideoList.setRandomBool(false);
        _View.RandomLight.enabled = false;
        _View.OrderLight.enabled = true;
    }

    /// <summary>
    /// Android實體返回鍵的行為。
    /// </summary>
    protected override void OnBackPressed()
    {
        // Unlike the back button, this also closes Recommend before hiding the form.
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        Recommend.Instant.CloseUI();
        Hide();
    }
}
