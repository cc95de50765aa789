/*
 * Plays one mission's video or image and runs its question sequence. Init takes the mission
 * record, loads its questions from QAManager and chooses by Kind: 0 and 1 add nothing, 2, 3 and 5
 * play a video, 4 and 6 show a picture, and 3 to 6 also show questions. Each question's answers
 * become SelectionItems drawn by AnsSelection cells, which call back into Answer_Process or
 * Ask_Process and then NextQuestion. After the last question, or when a kind 2 video ends,
 * EndQuestion reports completion and deactivates the object, and OnDisable then stops playback.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class DoMissionAsk : MonoBehaviour
{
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

    [Header("QA")]
    public LoopVerticalScrollRect VScroll;
    public GameObject QuastionArea;
    public Text InfoDesc;
    public GameObject OutLine;
    public GameObject Correct;
    public GameObject Failed;
    public GameObject LightMask;
    public GameObject RtnBtn;
    /// <summary>
    /// Cell holding the answer with idx 1 of the current question. AnsSelection sets it, and it is
    /// highlighted after a wrong answer so the right choice is shown.
    /// </summary>
    public AnsSelection CorrObj;

    MediaPlayerCtrl _ctrl;

    private string url;
    
    bool VideoIsReady;

    /// <summary>
    /// Seconds since the last interaction with the video controls. Update fades the controls out
    /// once this reaches 3 whole seconds.
    /// </summary>
    float timer_f;


    float duration = 0.5f;
    /// <summary>
    /// True while the controls are shown, so the next fade is a fade-out. FadeOut clears it and
    /// FadeIn sets it.
    /// </summary>
    bool fadeOut = true;

    float seekMin, seekSec;
    float totalMin, totalSec;
    int timer_i;

    bool fullScreen;

    /// <summary>
    /// Set when the object is disabled, so a first frame that arrives afterwards stops and unloads
    /// the player instead of playing.
    /// </summary>
    bool Leave;
    /// <summary>
    /// Only the first video Init goes through Process_YoutubeVedio. Later ones load Data.StoreLink
    /// directly.
    /// </summary>
    bool FirstInit;

    /// <summary>
    /// Position in SelectQA of the question on screen.
    /// </summary>
    int IndexQA;
    R_admission Data;

    List<R_QA> SelectQA = new List<R_QA>();

    /// <summary>
    /// Cells of the current question whose category is not 1. Ask_Process hides all of them except
    /// the tapped one.
    /// </summary>
    List<AnsSelection> AskSelection = new List<AnsSelection>();


    /// <summary>
    /// Start and end transforms of the player for the tween between normal and full screen. The end
    /// state turns it a quarter turn and enlarges it.
    /// </summary>
    Vector3 startPos = new Vector3(0, -202.5f, 0);
    Vector3 endPos = new Vector3(0, -400, 0);
    Vector3 startRot = new Vector3(0, 0, 0);
    Vector3 endRot = new Vector3(0, 0, -90);
    Vector3 startScale = new Vector3(1f, 1f, 0);
    Vector3 endScale = new Vector3(1.8f, 1.6f, 0);
    /// <summary>
    /// Only video kinds are handled here. A playing player is stopped, rewound, unloaded and
    /// disabled, and a kind 2 mission is also taken out of full screen.
    /// </summary>
    void OnDisable()
    {
        switch (Data.Kind)
        {
            case 2:     //地方影片
            case 3:
            case 5:
                Leave = true;
                if (_ctrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
                {
                    _ctrl.Stop();
                    _ctrl.SeekTo(0);
                    _ctrl.UnLoad();
                    _ctrl.enabled = false;
                }
                if (Data.Kind == 2)
                {
                    EndScreen();
                }
                break;
        }
    }
    /// <summary>
    /// The player object is activated before its MediaPlayerCtrl is fetched. Any tap on play, pause
    /// or the seek bar resets timer_f, so the controls stay visible for another 3 seconds. Every
    /// tweener reports to FadeAlphaComplete, and the closing FadeOut starts the controls hidden.
    /// </summary>
    void Awake()
    {
        Youtube.SetActive(true);
        _ctrl = Youtube.GetComponent<MediaPlayerCtrl>();
        PauseVideoBtn.onClick.AddListener(() => PauseClick());
        PlayVideoBtn.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(eSoundItem.QAUITrigger);
            _ctrl.Play();
            PlayVideoBtn.gameObject.SetActive(false);
            PauseVideoBtn.gameObject.SetActive(true);
            timer_f = 0;
        });

        SeekBgTweener.OnTweenFinished = FadeAlphaComplete;
        SeekBarBgTweener.OnTweenFinished = FadeAlphaComplete;
        HandleTweener.OnTweenFinished = FadeAlphaComplete;
        FillTweener.OnTweenFinished = FadeAlphaComplete;
        PlayTweener.OnTweenFinished = FadeAlphaComplete;
        PauseTweener.OnTweenFinished = FadeAlphaComplete;
        FullTweener.OnTweenFinished = FadeAlphaComplete;
        EndTweener.OnTweenFinished = FadeAlphaComplete;
        SeekTweener.OnTweenFinished = FadeAlphaComplete;

        SeekBar.GetComponent<SeekBarCtrl>().DragAction = () =>
        {
            timer_f = 0;
        };

        EndScreenBtn.gameObject.SetActive(false);
        FullScreenBtn.onClick.AddListener(FullScreen);
        EndScreenBtn.onClick.AddListener(EndScreen);
        FadeOut();
    }
    public void AddAskSelection(AnsSelection askObj)
    {
        AskSelection.Add(askObj);
    }
    public void ClearAskSelection()
    {
        AskSelection.Clear();
    }
    /// <summary>
    /// The tapped cell is removed from AskSelection first, so HideSelection blanks only the other
    /// choices.
    /// </summary>
    public void Ask_Process(AnsSelection askObj)
    {
        AskSelection.Remove(askObj);
        for (int a = 0; a < AskSelection.Count; a++)
        {
            AskSelection[a].HideSelection();
        }
    }

    /// <summary>
    /// After a wrong answer the CorrObj cell is colored too. The chosen and the correct choice both
    /// stay marked until AnsSelection's delay runs ReSetLight.
    /// </summary>
    public void Answer_Process(bool Corr)
    {
        LightMask.SetActive(true);
        Correct.SetActive(Corr);
        Failed.SetActive(!Corr);
        if (Corr)
        {
            AudioClipManager.Instance.PlaySound(eSoundItem.QACorr);
        }
        else
        {
            AudioClipManager.Instance.PlaySound(eSoundItem.QAWrong);

            if (CorrObj != null)
            {
                CorrObj.ShowResult();
            }
        }
    }
    public void ReSetLight()
    {
        LightMask.SetActive(false);
        Correct.SetActive(false);
        Failed.SetActive(false);
    }
    /// <summary>
    /// Called by AnsSelection after its delay. With 3 questions, answering the one at index 2 makes
    /// IndexQA 3, which equals the count, so the sequence ends.
    /// </summary>
    public void NextQuestion()
    {
        IndexQA++;
        if (IndexQA == SelectQA.Count)
        {
            EndQuestion();
        }
        else
        {
            Question(IndexQA);
        }
    }
    /// <summary>
    /// Kinds 3 to 6 finish through QAManager and kinds 1 and 2 report to the server, while kind 0
    /// reports nothing. Deactivating this object triggers OnDisable.
    /// </summary>
    void EndQuestion()
    {
        switch (Data.Kind)
        {
            case 3:
            case 4:
            case 5:
            case 6:
                QAManager.Instance.SelectEndProcess((byte)Data.Idx);
                break;
            case 1:
            case 2:
                PlayerControl.CurrentControl.Send_AskEndSign((byte)Data.Idx);
                break;
        }

        RtnBtn.gameObject.SetActive(true);
        gameObject.SetActive(false);

    }


    /// <summary>
    /// Each non-blank answer becomes an item whose idx keeps its slot number, so blanks leave gaps:
    /// answers "A", "", "C" give items with idx 1 and 3. Slot 1 is the one AnsSelection treats as
    /// correct in category 1.
    /// </summary>
    void Question(int ShowQAIdx)
    {
        List<SelectionItem> SelItem = new List<SelectionItem>();
        if (!string.IsNullOrEmpty(SelectQA[ShowQAIdx].Ans1.Trim()))
        {
            SelectionItem item = new SelectionItem();
            item.idx = 1;
            item.Cate = SelectQA[ShowQAIdx].Cate;
            item.Sel = SelectQA[ShowQAIdx].Ans1;
            SelItem.Add(item);
        }
        if (!string.IsNullOrEmpty((SelectQA[ShowQAIdx].Ans2 ?? string.Empty).Trim()))
        {
            SelectionItem item = new SelectionItem();
            item.idx = 2;
            item.Cate = SelectQA[ShowQAIdx].Cate;
            item.Sel = SelectQA[ShowQAIdx].Ans2;
            SelItem.Add(item);
        }
        if (!string.IsNullOrEmpty((SelectQA[ShowQAIdx].Ans3 ?? string.Empty).Trim()))
        {
            SelectionItem item = new SelectionItem();
            item.idx = 3;
            item.Cate = SelectQA[ShowQAIdx].Cate;
            item.Sel = SelectQA[ShowQAIdx].Ans3;
            SelItem.Add(item);
        }
        if (!string.IsNullOrEmpty((SelectQA[ShowQAIdx].Ans4 ?? string.Empty).Trim()))
        {
            SelectionItem item = new SelectionItem();
            item.idx = 4;
            item.Cate = SelectQA[ShowQAIdx].Cate;
            item.Sel = SelectQA[ShowQAIdx].Ans4;
            SelItem.Add(item);
        }

        QAManager.Instance.SetSelItem(SelItem);
        // The cells are cleared before the new count is set so the list redraws from the new
        // SelectionItems. The list is hidden when QAManager reports no selections.
        VScroll.ClearCells();
        VScroll.totalCount = QAManager.Instance.SelNum;
        VScroll.gameObject.SetActive(QAManager.Instance.SelNum != 0);
        InfoDesc.text = SelectQA[ShowQAIdx].Question;
    }
    /// <summary>
    /// Leave is reset and any full-screen layout undone before the new record replaces Data.
    /// </summary>
    public void Init(R_admission iData)
    {
        Leave = false;
        if (fullScreen)
        {
            EndScreen();
        }

        Data = iData;
        IndexQA = 0;
        SelectQA = QAManager.Instance.GetQuastion(Data.QANo);

        QuastionArea.SetActive(Data.Kind == 3 || Data.Kind == 5 || Data.Kind == 4 || Data.Kind == 6);
        VideoPic.SetActive(true);
        switch (Data.Kind)
        {
            case 3:     //地方影片 有測驗
            case 4:
            case 5:
            case 6:
                Question(IndexQA);
                break;
        }

        switch (Data.Kind)
        {
            case 0:     //無測驗 無影片
            case 1:
                break;
            case 4:     //地方圖片
            case 6:
                ImageManageExtension.LoadSprite(ShowPic, Data.Pic);
                SeekBar.SetActive(false);
                VideoTools.SetActive(false);
                if (_ctrl != null)
                {
                    _ctrl.UnLoad();
                }
                break;
            case 2:     //地方影片
            case 3:
            case 5:
                // The first time, the coroutine requests the stream link and installs the player
                // callbacks, and a thumbnail found from the video ID covers the player in the
                // meantime. Later calls reuse those callbacks: they fetch StoreLink synchronously
                // only if it is missing, hide the picture, and load and play at once.
                if (!FirstInit)
                {
                    FirstInit = true;
                    string YoutubeID = CommonObject<YoutubeVideo>.Object.GetYoutubeID(Data.MovieLink.Trim());

                    _ctrl.enabled = false;
                    StartCoroutine(Process_YoutubeVedio());
                    if (!string.IsNullOrEmpty(YoutubeID))
                    {
                        ImageManageExtension.LoadYoutubeHDSprite(ShowPic, YoutubeID);
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(Data.StoreLink))
                    {
                        RequestVideo();
                    }
                    VideoPic.SetActive(false);

                    _ctrl.m_strFileName = Data.StoreLink;
                    _ctrl.Load(Data.StoreLink);
                    _ctrl.Play();
                }
                // Kind 2 always plays in full screen.
                if (Data.Kind == 2 && !fullScreen)
                {
                    FullScreen();
                }
                break;
        }

    }
    /// <summary>
    /// The play and pause buttons swap only if the player reports PAUSED after the call.
    /// </summary>
    void PauseClick()
    {
        _ctrl.Pause();
        if (_ctrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
        {
            PlayVideoBtn.gameObject.SetActive(true);
            PauseVideoBtn.gameObject.SetActive(false);
        }
        timer_f = 0;
    }


    /// <summary>
    /// Marks full screen, hides the outline and tweens the player over 0.2 s to the rotated,
    /// enlarged transform. The buttons swap so that only the exit button shows. EndScreen runs the
    /// same tweens in reverse.
    /// </summary>
    void FullScreen()
    {
        fullScreen = true;
        OutLine.SetActive(!fullScreen);
        uTools.uTweenPosition.Begin(Youtube, startPos, endPos, 0.2f);
        uTools.uTweenRotation.Begin(Youtube, startRot, endRot, 0.2f);
        uTools.uTweenScale.Begin(Youtube, startScale, endScale, 0.2f);

        FullScreenBtn.gameObject.SetActive(false);
        EndScreenBtn.gameObject.SetActive(true);
    }
    void EndScreen()
    {
        fullScreen = false;
        OutLine.SetActive(!fullScreen);
        uTools.uTweenPosition.Begin(Youtube, endPos, startPos, 0.2f);
        uTools.uTweenRotation.Begin(Youtube, endRot, startRot, 0.2f);
        uTools.uTweenScale.Begin(Youtube, endScale, startScale, 0.2f);

        FullScreenBtn.gameObject.SetActive(true);
        EndScreenBtn.gameObject.SetActive(false);
    }
    /// <summary>
    /// Called by every tweener when its fade finishes. After a fade-out (fadeOut already false),
    /// the seek bar and tools are deactivated so they no longer take taps. After a fade-in nothing
    /// changes.
    /// </summary>
    void FadeAlphaComplete()
    {
        if (!fadeOut)
        {
            SeekBar.SetActive(false);
            VideoTools.SetActive(false);
        }
    }
    /// <summary>
    /// While the controls are shown, timer_f counts up, and FadeOut runs after 3 whole seconds.
    /// Once the first frame is ready, the label is built from milliseconds: 125000 ms gives 125 s,
    /// which is 2 min 5 s and is written "2:05".
    /// </summary>
    void Update()
    {
        if (fadeOut)
        {
            timer_f += Time.deltaTime;

            timer_i = (int)timer_f;
            if (timer_i >= 3)
            {
                FadeOut();
            }
        }

        if (VideoIsReady)
        {
            totalMin = _ctrl.GetDuration() / 1000 / 60;
            totalSec = (_ctrl.GetDuration() / 1000 % 60);

            seekMin = _ctrl.GetSeekPosition() / 1000 / 60;
            seekSec = (_ctrl.GetSeekPosition() / 1000 % 60);

            VideoSeek.text = string.Format("{0}:{1:00}/ {2}:{3:00}", (int)seekMin, (int)seekSec, (int)totalMin, (int)totalSec);
        }
    }

    /// <summary>
    /// Waits until Data is set, then runs RequestVideo on a thread-pool thread and yields one frame
    /// at a time until it completes. EndInvoke passes on any exception that RequestVideo threw.
    /// With a non-blank MovieLink it installs the first-frame, end and error callbacks, rebinds
    /// YoutubeBtn and hands the stream link to the player; otherwise the video surface is made
    /// transparent.
    /// </summary>
    IEnumerator Process_YoutubeVedio()
    {
        _ctrl.enabled = true;
        PlayVideoBtn.gameObject.SetActive(false);
        
        while (Data == null)
        {
            yield return null;
        }

        Action GetYoutubeVideo = RequestVideo;
        var getVideo = GetYoutubeVideo.BeginInvoke(null, null);
        if (getVideo != null)
        {
            while (!getVideo.IsCompleted)
            {
                yield return null;
            }
            GetYoutubeVideo.EndInvoke(getVideo);

            if (!string.IsNullOrEmpty(Data.MovieLink.Trim()))
            {
                // The surface stays transparent until the first frame arrives. If the object was
                // left in the meantime, the player is stopped at once.
                _ctrl.OnVideoFirstFrameReady = () =>
                {
                    _ctrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.white;
                    VideoIsReady = true;
                    if (Leave)
                    {
                        _ctrl.Stop();
                        _ctrl.SeekTo(0);
                        _ctrl.UnLoad();
                    }
                };

                // At the end the player is reset and the play button shown. A kind 2 mission has
                // no questions, so finishing the video finishes the mission.
                _ctrl.OnEnd = () =>
                {
                    _ctrl.Stop();
                    _ctrl.SeekTo(0);
                    _ctrl.UnLoad();
                    PlayVideoBtn.gameObject.SetActive(true);


                    if (Data.Kind == 2)
                    {
                        OutLine.SetActive(true);
                        EndQuestion();
                    }
                };

                _ctrl.OnVideoError = (errorCode, errorCodeExtra) =>
                {
                    _ctrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.clear;
                    _ctrl.Stop();
                    _ctrl.UnLoad();
                };
                // Listeners are removed first so repeated runs do not stack VideoClick handlers.
                YoutubeBtn.onClick.RemoveAllListeners();
                YoutubeBtn.onClick.AddListener(VideoClick);
                _ctrl.m_strFileName = Data.StoreLink;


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

    /// <summary>
    /// Resolves the video ID from MovieLink and stores the stream link for the preferred quality in
    /// Data.StoreLink. Process_YoutubeVedio runs it off the main thread, and Init runs it on the
    /// main thread.
    /// </summary>
    void RequestVideo()
    {
        string YoutubeID = CommonObject<YoutubeVideo>.Object.GetYoutubeID(Data.MovieLink.Trim());
        Data.StoreLink = CommonObject<YoutubeVideo>.Object.RequestVideo(YoutubeID, SystemPreference.Self.VideoQuality);
    }
    /// <summary>
    /// Taps do nothing for kind 2 or for the picture kinds. Otherwise the buttons follow the player
    /// state: playing shows pause, paused or stopped shows play, and any other state, such as
    /// loading, shows neither. The controls then fade in.
    /// </summary>
    void VideoClick()
    {
        switch (Data.Kind)
        {
            case 2:
            case 4:
            case 6:
                break;
            default:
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
                break;
        }
    }

    /// <summary>
    /// Toggles the controls between shown and hidden and restarts the idle timer.
    /// </summary>
    void FadeAlpha()
    {
        if (fadeOut)
        {
            FadeOut();
        }
        else
        {
            FadeIn();
        }

        timer_f = 0;
    }
    /// <summary>
    /// Every tweener fades to alpha 0 over duration seconds. The objects stay active until
    /// FadeAlphaComplete turns them off.
    /// </summary>
    void FadeOut()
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

        fadeOut = false;

        timer_f = 0;
    }
    /// <summary>
    /// The objects are activated before fading to alpha 1 because FadeAlphaComplete may have
    /// deactivated them.
    /// </summary>
    void FadeIn()
    {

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

        timer_f = 0;
    }
}
