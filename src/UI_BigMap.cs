/*
 * Drives the big map screen: it wires the menu and shortcut buttons to other screens, keeps
 * several horizontal scroll layers moving with one main scroll, and runs a rotating board that
 * either shows a banner image or streams a YouTube video through MediaPlayerCtrl. Board data comes
 * from MapManager; SetBoard picks the display path, and coroutines advance to the next entry when
 * a banner times out, a video ends, or a link cannot be resolved. HideOrder and ShowOrder form a
 * pair toggled by leaveUI: hiding pushes every child canvas behind others and pauses playback, and
 * showing restores both. Update shares the timers and the gift-light dictionary with the other
 * methods, expiring floating gift effects and auto-hiding the video controls.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Kogarasi.WebView;
using UnityEngine.UI;
using Ironwood;

public class UI_BigMap : MonoBehaviour
{
    [Header("地圖")]
    public ScrollRect MainScroll;
    public ScrollRect[] HorizontalScrollRect;
    public Button Search;
    public Button Return;
    public Button Setting;
    public GameObject MenuObjShow;
    public GameObject MenuObjHide;

    public Button MenuOn;
    public Button MenuOff;

    public Button FAQ;
    public Button SignUP;
    public Button Mail;
    public Button Vote;
    public Button post;
    public GameObject UPMenu;
    public Button System;
    public Button Report;
    public Button QA;
    public Button Contract;

    public GameObject SceneLight1;
    public GameObject SceneLight2;
    public GameObject PostLight;
    public GameObject MailLight;
    public GameObject VoteLight;
    public GameObject SignLight;

    public Text CountDown;
    public GameObject PlayAD;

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

    [Header("Tweener")]
    public MyCustomTweener SeekBgTweener;
    public MyCustomTweener FillTweener;
    public MyCustomTweener HandleTweener;
    public MyCustomTweener PlayTweener;
    public MyCustomTweener PauseTweener;
    public MyCustomTweener FullTweener;
    public MyCustomTweener EndTweener;
    public MyCustomTweener SeekTweener;
    public RawImage movie;
    public RawImage Pic;
    public RawImage Pic1;

    [Header("收禮")]
    public GameObject GiftObj;
    public Image GiftPic;
    /// <summary>
    /// Filled by HideOrder with the active child canvases; OrderSheet keeps their sortingOrder
    /// values at the same indexes so ShowOrder can put them back.
    /// </summary>
    private Canvas[] OrderObj;
    private List<int> OrderSheet = new List<int>();
    public Action HideAction;

    /// <summary>
    /// Seconds each CrossFadeAlpha call in FadeOut and FadeIn takes.
    /// </summary>
    const float duration = 0.5f;

    /// <summary>
    /// True while the video controls are shown and counting toward auto-hide; FadeOut sets it false
    /// and FadeIn sets it true, so FadeAlpha reads it to decide which way to toggle.
    /// </summary>
    bool fadeOut = true;

    MediaPlayerCtrl _ctrl;
    string url;
    /// <summary>
    /// VideoIsReady turns on at the first decoded frame and lets Update start writing the time
    /// label; boardVideo is cleared when a video ends or is dropped, which skips the extra frame
    /// Process_Banner otherwise waits.
    /// </summary>
    bool VideoIsReady = false, boardVideo = true;
    /// <summary>
    /// timer_f counts seconds since the last user action on the video; Update fades the controls
    /// out once its whole part, timer_i, reaches 3.
    /// </summary>
    float timer_f = 0, seekMin, seekSec, totalMin, totalSec;
    int timer_i = 0;

    string FansLink = "https://fans.example/page";

    RenderTexture RT;
    Material Mat;
    BoardVideoData data;
    WebViewCallbackTest m_callback;
    WebViewBehavior webview;
    bool leaveUI;
    public MapDollObj[] Dolls;
    /// <summary>
    /// Remaps the order of DollData onto scene objects: entry i goes to Dolls[DollIndex[i]], so
    /// DollData[0] fills Dolls[1] and DollData[9] fills Dolls[0].
    /// </summary>
    int[] DollIndex = new int[] {1, 2, 3, 7, 8, 9, 15, 16, 17,
                                 0, 4, 5, 6, 10, 11, 12, 13, 14, 18, 19, 20, 21, 22, 23, 24 };

    /// <summary>
    /// From and to values for the full-screen tween of the Youtube object: it moves down, turns -90
    /// degrees on Z and scales up, and EndScreen plays the same pairs in reverse.
    /// </summary>
    Vector3 startPos = new Vector3(0, -202.5f, 0);
    Vector3 endPos = new Vector3(0, -480f, 0);
    Vector3 startRot = new Vector3(0, 0, 0);
    Vector3 endRot = new Vector3(0, 0, -90);
    Vector3 startScale = new Vector3(1f, 1f, 0);
    Vector3 endScale = new Vector3(1.8f, 1.6f, 0);

    void Awake()
    {
        // Finds the dolls itself, inactive ones included, when none are assigned in the inspector.
        if (Dolls == null || Dolls.Length == 0)
        {
            Dolls = GetComponentsInChildren<MapDollObj>(true);
        }

        MainScroll.horizontal = true;
        for (int i = 0; i < HorizontalScrollRect.Length; i++)
        {
            HorizontalScrollRect[i].horizontal = true;
        }

        // Every layer starts at the same normalized position so Update's per-frame copy from
        // MainScroll produces no jump.
        MainScroll.horizontalNormalizedPosition = 0.28f;
        for (int i = 0; i < HorizontalScrollRect.Length; i++)
        {
            HorizontalScrollRect[i].horizontalNormalizedPosition = 0.28f;
        }
        MenuObjShow.SetActive(false);
        MenuObjHide.SetActive(true);

        MenuOn.onClick.AddListener(() =>
        {
            MenuObjShow.SetActive(true);
            MenuObjHide.SetActive(false);
        });

        MenuOff.onClick.AddListener(() =>
        {
            MenuObjShow.SetActive(false);
            MenuObjHide.SetActive(true);
        });

        Search.onClick.AddListener(OnSearch);
        Return.onClick.AddListener(GetBack);
        Setting.onClick.AddListener(OnSetting);
        Mail.onClick.AddListener(MailClick);
        SignUP.onClick.AddListener(Scout);
        Vote.onClick.AddListener(VoteClick);
        post.onClick.AddListener(PostClick);
        System.onClick.AddListener(OnSystem);
        Report.onClick.AddListener(OnReport);
        QA.onClick.AddListener(OnQA);
        Contract.onClick.AddListener(OnContract);
        Youtube.SetActive(true);
        // The player controller is taken from the Youtube object after it is activated, and every
        // later video call goes through this reference.
        _ctrl = Youtube.GetComponent<MediaPlayerCtrl>();
        PauseVideoBtn.onClick.AddListener(PauseClick);
        PlayVideoBtn.onClick.AddListener(() =>
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
            _ctrl.Play();
            PlayVideoBtn.gameObject.SetActive(false);
            PauseVideoBtn.gameObject.SetActive(true);
            // Clearing the timer gives the user a fresh three seconds before the controls
            // auto-hide.
            timer_f = 0;
        });

        LRObject.SetActive(false);

        // All eight tweeners report completion to one handler, which turns off the seek bar once a
        // fade-out finishes.
        SeekBgTweener.OnTweenFinished = FadeAlphaComplete;
        HandleTweener.OnTweenFinished = FadeAlphaComplete;
        FillTweener.OnTweenFinished = FadeAlphaComplete;
        PlayTweener.OnTweenFinished = FadeAlphaComplete;
        PauseTweener.OnTweenFinished = FadeAlphaComplete;
        FullTweener.OnTweenFinished = FadeAlphaComplete;
        EndTweener.OnTweenFinished = FadeAlphaComplete;
        SeekTweener.OnTweenFinished = FadeAlphaComplete;
        // Dragging the seek bar also clears the idle timer, so the controls stay up while the user
        // seeks.
        SeekBar.GetComponent<SeekBarCtrl>().DragAction = () =>
        {
            timer_f = 0;
        };
        EndScreenBtn.gameObject.SetActive(false);
        FullScreenBtn.onClick.AddListener(FullScreen);
        EndScreenBtn.onClick.AddListener(EndScreen);
        m_callback = new WebViewCallbackTest();

        // Starts with the controls faded out, which also clears fadeOut so Update does not start
        // counting.
        FadeOut();
    }

    void Start()
    {
        UIStation.Class<NewMessageUI>().Show();
    }

    /// <summary>
    /// Must run after Awake because it uses _ctrl. It loads the current board entry, sets up the
    /// render texture, fills the dolls and hands the ad picture and countdown label to MapManager.
    /// </summary>
    public void Init()
    {
        data = MapManager.Instance.GetVideoData();
        Pic.LoadPersonalImage(PlayerControl.CurrentControl.PlayerData.CardID, PlayerControl.CurrentControl.PlayerData.FacebookUserID);
        Pic1.LoadPersonalImage(PlayerControl.CurrentControl.PlayerData.CardID, PlayerControl.CurrentControl.PlayerData.FacebookUserID);
        if (data.kind != 0)
        {
            VideoPic.SetActive(true);
            string youtubeID = CommonObject<YoutubeVideo>.Object.GetYoutubeID(data.YoutubeLink.Trim());
            // Disabling the controller here makes later SetBoard calls take the first-time path
            // through Process_YoutubeVedio, which installs the player callbacks; that coroutine
            // turns the controller back on.
            _ctrl.enabled = false;
            StartCoroutine(Process_YoutubeVedio());
            if (!string.IsNullOrEmpty(youtubeID))
               ShowPic.LoadYoutubeHDSprite(youtubeID);
        }
        else
        {
            VideoPic.SetActive(true);
            SetBoard();
        }
        SetRenderTextrue();
        // Sets the web view top margin to twice the gap between the search button and the top of
        // the screen, less 10; with a 1920 high screen and the button at y 1800 this gives (1920 -
        // 1800 - 10) * 2 = 220.
        MapManager.Instance.TopDist = (int)((Screen.height - Camera.main.WorldToScreenPoint(Search.transform.position).y - 10) * 2f);

        // Dolls beyond the number of DollData entries are hidden rather than initialised, so a
        // short list leaves the remaining slots empty.
        for (int i = 0; i < Dolls.Length; i++)
        {
            if (MapManager.Instance.DollData.Count <= i)
            {
                Dolls[DollIndex[i]].gameObject.SetActive(false);
            }
            else
            {
                Dolls[DollIndex[i]].Init(MapManager.Instance.DollData[i]);
            }
        }
        // MapManager updates these two objects while the map is in front; HideOrder sets them to
        // null and ShowOrder restores them.
        MapManager.Instance.PlayPic = PlayAD;
        MapManager.Instance.ADColdTime = CountDown;
    }

    /// <summary>
    /// Repeats the board part of Init without touching the render texture, dolls or MapManager
    /// references.
    /// </summary>
    public void RefreshBoard()
    {
        data = MapManager.Instance.GetVideoData();
        Pic.LoadPersonalImage(PlayerControl.CurrentControl.PlayerData.CardID, PlayerControl.CurrentControl.PlayerData.FacebookUserID);
        Pic1.LoadPersonalImage(PlayerControl.CurrentControl.PlayerData.CardID, PlayerControl.CurrentControl.PlayerData.FacebookUserID);
        if (data.kind != 0)
        {
            VideoPic.SetActive(true);
            string youtubeID = CommonObject<YoutubeVideo>.Object.GetYoutubeID(data.YoutubeLink.Trim());
            _ctrl.enabled = false;
            StartCoroutine(Process_YoutubeVedio());
            if (!string.IsNullOrEmpty(youtubeID))
                ShowPic.LoadYoutubeHDSprite(youtubeID);
        }
        else
        {
            VideoPic.SetActive(true);
            SetBoard();
        }
    }

    /// <summary>
    /// Creates a 640 by 320 render texture with a 16-bit depth buffer, points the second UGUI
    /// hierarchy camera at it and shows it in the movie RawImage; the clear background colour keeps
    /// empty areas transparent.
    /// </summary>
    void SetRenderTextrue()
    {
        RT = new RenderTexture(640, 320, 16);
        RT.name = "CameraTexture";
        Mat = new Material(Shader.Find("Unlit/Transparent"));
        Mat.name = "CameraTextureMat";
        UGUI.Hierarchies[1].canvas.gameObject.SetActive(true);
        UGUI.Hierarchies[1].camera.targetTexture = RT;
        UGUI.Hierarchies[1].camera.targetTexture.Create();
        movie.texture = UGUI.Hierarchies[1].camera.targetTexture;
        UGUI.Hierarchies[1].camera.backgroundColor = new Color(0, 0, 0, 0);
    }

    /// <summary>
    /// Live gift effects keyed by the time each one should be removed; Update destroys them once
    /// that time has passed.
    /// </summary>
    Dictionary<DateTime, GameObject> Light = new Dictionary<DateTime, GameObject>();
    bool HasRemind;

    /// <summary>
    /// CheckBtnLight runs right after and recomputes HasRemind from the mail counts and notice
    /// flags, so the value passed in does not survive the call.
    /// </summary>
    public void SetRemind(bool Remind)
    {
        HasRemind = Remind;
        EventRemind();
    }

    /// <summary>
    /// Lights the mail button when either mailbox has new items, and the sign-up and post buttons
    /// from NoticeSave; HasRemind becomes true if any of the three is lit.
    /// </summary>
    void CheckBtnLight()
    {
        int NSend, NGet;
        NSend = CommonObject<MailBox>.Object.GetNewNum();
        NGet = CommonObject<MailNotice>.Object.GetNewNum();
        MailLight.SetActive((NGet + NSend) != 0);
        SignLight.SetActive(CommonObject<NoticeSave>.Object.FirstIn);
        PostLight.SetActive(CommonObject<NoticeSave>.Object.CheckBulliten());
        HasRemind = ((NGet + NSend) != 0 || CommonObject<NoticeSave>.Object.FirstIn || CommonObject<NoticeSave>.Object.CheckBulliten());
    }

    void EventRemind()
    {
        CheckBtnLight();

        // The scene reminder light stays off while the map is covered, even when there is
        // something to remind about.
        SceneLight2.SetActive(HasRemind && !leaveUI);
    }

    /// <summary>
    /// The leaveUI guard makes repeated calls harmless and keeps OrderSheet from being overwritten
    /// with the -1 values it sets.
    /// </summary>
    public void HideOrder()
    {
        if (leaveUI)
            return;

        leaveUI = true;
        // Both menu roots are switched on before the canvases are gathered, because
        // GetComponentsInChildren without includeInactive skips inactive ones; ShowOrder does the
        // same so the two lists line up.
        MenuObjShow.SetActive(true);
        MenuObjHide.SetActive(true);
        SceneLight2.SetActive(false);

        MapManager.Instance.PlayPic = null;
        MapManager.Instance.ADColdTime = null;
        // With MapManager no longer holding them, the ad picture and countdown are left visible as
        // they are.
        PlayAD.SetActive(true);
        CountDown.gameObject.SetActive(true);
        
        if (data.kind != 0)
        {
            PauseClick();
        }

        foreach (var Item in Light.Values)
        {
            Destroy(Item);
        }
        Light.Clear();

        // Saves each canvas order and sets it to -1 so the map draws behind other UI; ShowOrder
        // relies on getting the same canvases back in the same order.
        OrderObj = GetComponentsInChildren<Canvas>();
        MenuObjShow.SetActive(false);
        OrderSheet.Clear();

        for (int i = 0; i < OrderObj.Length; i++)
        {
            OrderSheet.Add(OrderObj[i].sortingOrder);
            OrderObj[i].sortingOrder = -1;
        }
    }

    /// <summary>
    /// Undoes HideOrder: restores canvas orders by index, resumes a video board, reruns the
    /// reminder and gift checks and hands the ad objects back to MapManager.
    /// </summary>
    public void ShowOrder()
    {
        if (!leaveUI)
            return;

        leaveUI = false;
        // Same activation state as in HideOrder, so the canvas list matches the one whose orders
        // were saved.
        MenuObjShow.SetActive(true);
        MenuObjHide.SetActive(true);
        EventRemind();
        OrderObj = GetComponentsInChildren<Canvas>();

        for (int i = 0; i < OrderObj.Length; i++)
        {
            // Indexes into OrderSheet by position, so the canvases found now must match those
            // saved by HideOrder one for one.
            OrderObj[i].sortingOrder = OrderSheet[i];
        }

        if (data.kind != 0)
        {
            _ctrl.Play();
            PlayVideoBtn.gameObject.SetActive(false);
            PauseVideoBtn.gameObject.SetActive(true);
        }

        MenuObjShow.SetActive(false);
        MenuObjHide.SetActive(true);
        CheckGiftLight();
        MapManager.Instance.PlayPic = PlayAD;
        MapManager.Instance.ADColdTime = CountDown;
    }

    /// <summary>
    /// Per frame: expires gift effects, retries queued gifts, syncs the scroll layers, runs the
    /// control auto-hide timer and refreshes the video time label.
    /// </summary>
    void Update()
    {
        // Waiting gifts are only retried once every live effect has gone, which keeps large gift
        // effects from overlapping.
        if (Light.Count != 0)
        {
            if (GiftManager.Instance.HasShow)
            {
                CheckGiftLight();
            }
            // At most one expired effect is removed per frame; the break is required because
            // changing a Dictionary while enumerating it makes the next MoveNext throw.
            foreach (var Item in Light.Keys)
            {
                if (DateTime.Now >= Item)
                {
                    Destroy(Light[Item]);
                    Light.Remove(Item);
                    break;
                }
            }
        }
        else if (WaitLight.Count != 0)
            ReCheckWaitList();

        if (MainScroll == null)
            return;

        // The side layers copy MainScroll's position every frame so they scroll as one.
        for (int i = 0; i < HorizontalScrollRect.Length; i++)
        {
            HorizontalScrollRect[i].horizontalNormalizedPosition = MainScroll.horizontalNormalizedPosition;
        }

        // Only counts while the controls are visible; after 3 whole seconds without user input
        // FadeOut hides them.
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
            // The millisecond values are divided by 1000, then split with /60 and %60; a duration
            // of 125000 gives 125 % 60 = 5 seconds, printed as 05 by the {1:00} format.
            totalMin = _ctrl.GetDuration() / 1000 / 60;
            totalSec = _ctrl.GetDuration() / 1000 % 60;

            seekMin = _ctrl.GetSeekPosition() / 1000 / 60;
            seekSec = _ctrl.GetSeekPosition() / 1000 % 60;

            VideoSeek.text = string.Format("{0}:{1:00}/ {2}:{3:00}", seekMin, seekSec, totalMin, totalSec);
        }
    }

    void OnSearch()
    {
        CommonObject<CharacterSearch>.Object.OpenUI();
        CloseMenu();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    /// <summary>
    /// Toggles the upper menu; on opening it pushes every scroll layer to at least 0.32, so the
    /// starting 0.28 becomes 0.32 while larger positions stay.
    /// </summary>
    void OnSetting()
    {
        UPMenu.SetActive(!UPMenu.activeSelf);
        if (UPMenu.activeSelf)
            if (MainScroll.horizontalNormalizedPosition < 0.32f)
            {
                MainScroll.horizontalNormalizedPosition = 0.32f;
                for (int i = 0; i < HorizontalScrollRect.Length; i++)
                {
                    HorizontalScrollRect[i].horizontalNormalizedPosition = 0.32f;
                }
            }
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    void OnSystem()
    {
        UIStation.Class<SystemPreferenceUI>().Show();
        CloseMenu();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    /// <summary>
    /// The page opens outside the app only after the user confirms the dialog; the click sound
    /// plays at once.
    /// </summary>
    void OnReport()
    {
        MessageDialog.Show(MessageID.ConfirmGoToFans, null, () =>
        {
            Application.OpenURL(FansLink);
        });
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }
    void OnQA()
    {
        CommonObject<FAQ>.Object.OpenUI(FAQ_Categories.APP相關);
        CloseMenu();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }
    void OnContract()
    {
        CommonObject<FAQ>.Object.OpenUI(FAQ_Categories.使用者合約);
        CloseMenu();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }
    /// <summary>
    /// HideAction is called without a null check, so it must be assigned before any handler that
    /// closes the menu runs.
    /// </summary>
    void CloseMenu()
    {
        UPMenu.SetActive(false);
        HideAction();
    }

    void MailClick()
    {
        CommonObject<MailBox>.Object.OpenUI();
        CloseMenu();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    void FAQClick()
    {
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    /// <summary>
    /// Does nothing while MapManager reports a non-zero cold time.
    /// </summary>
    void ADs()
    {
        if (MapManager.Instance.getColdTime != 0)
            return;

        UIStation.Class<AbRequestUI>().Show();
        CloseMenu();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    void VoteClick()
    {
        CommonObject<RecordVoting>.Object.OpenUI(PlayerControl.CurrentControl.PlayerData.CardID);
        CloseMenu();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    void PostClick()
    {
        CommonObject<UI_Bulletin>.Object.OpenUI(0);
        CloseMenu();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    /// <summary>
    /// Chooses by board kind: 0 opens the bulletin at Id - 1, 3 opens weburl either inside the app
    /// (LinkKind 1) or in the external browser, and any other kind opens the personal stage for
    /// CardID.
    /// </summary>
    void Board()
    {
        switch (data.kind)
        {
            case 0:
                CommonObject<UI_Bulletin>.Object.OpenUI(data.Id - 1);
                CloseMenu();
                break;
            case 3:
                if (data.LinkKind == 1)//在app內開啟
                {
                    OpenWebView(data.weburl);
                }
                else//在app外開啟
                {
                    Application.OpenURL(data.weburl);
                }
                break;
            default:
                PersonalStage.Instance.OpenPersonalStage(data.CardID, 0);
                CloseMenu();
                break;
        }
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    void Amusement()
    {
    }

    void LeaderBoard()
    {
        UIStation.Class<LeaderBoardUI>().Show();
        CloseMenu();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    void Bar()
    {
        UIStation.Class<JayBarUI>().Show();
        CloseMenu();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    void Follow()
    {
        CommonObject<FansList>.Object.OpenUI(FansList.ContentPage.Track, PlayerControl.CurrentControl.PlayerData.CardID);
        CloseMenu();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    /// <summary>
    /// An empty FansLink makes this a no-op with no click sound.
    /// </summary>
    void Fans()
    {
        if (string.IsNullOrEmpty(FansLink))
            return;
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
        Application.OpenURL(FansLink);
    }

    /// <summary>
    /// Players without a tied phone get a warning whose callback opens phone login; otherwise the
    /// arena request goes to the server.
    /// </summary>
    void Arena()
    {
        bool Validataion = PlayerControl.CurrentControl.PlayerData.PhoneIsTied;

        if (!Validataion)
        {
            MessageDialog.Show(MessageID.WarningUnValidating, () =>
            {
                CommonObject<PhoneLogin>.Object.OpenUI(null);
            });
        }
        else
        {
            PlayerControl.CurrentControl.Send_Ask_Arena();
        }
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    void Scout()
    {
        UIStation.Class<VideoListUI>().Show();
        CloseMenu();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    void contest()
    {
        PlayerControl.CurrentControl.Send_Ask_Contest();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    void LiveShow()
    {
        Live.Instance.Protocol_OpenLiveUI();
        CloseMenu();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    void LiveChat()
    {
        ChatRoom.Instance.OpenUI();
        CloseMenu();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    void Cashapon()
    {
        UIStation.Class<GashaponUI>().Show();
        CloseMenu();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    void Club()
    {
    }

    void Car()
    {
        CommonObject<Character>.Object.OpenUI(PlayerControl.CurrentControl.PlayerData.CardID);
        CloseMenu();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    void Mall()
    {
        UIStation.Class<ShopTicketUI>().Show();
        CloseMenu();
        AudioClipManager.Instance.PlaySound(GlobalConst.soundClick);
    }

    /// <summary>
    /// The buttons swap only when the controller reports PAUSED afterwards, so a player that cannot
    /// pause keeps its current buttons.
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
    /// Stops a playing video before switching so the old stream does not keep running while the new
    /// entry loads; NextData follows the same steps forward.
    /// </summary>
    void PreVideo()
    {
        if (!MapManager.Instance.HasVideoData)
            return;

        if (_ctrl.GetCurrentState()==MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING && _ctrl.enabled)
        {
            _ctrl.Stop();
        }
        data = MapManager.Instance.PreVideo();
        SetBoard();
    }

    void NextData()
    {
        if (!MapManager.Instance.HasVideoData)
            return;

        if (_ctrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING && _ctrl.enabled)
        {
            _ctrl.Stop();
        }
        data = MapManager.Instance.NextVideo();
        SetBoard();
    }

    /// <summary>
    /// Shows the thumbnail of the linked video while the stream is resolved; links with no ID leave
    /// the picture as it was.
    /// </summary>
    void LoadYoutubeSprite(string url)
    {
        Youtube.gameObject.SetActive(true);
        string NewMatch = CommonObject<YoutubeVideo>.Object.GetYoutubeID(url.Trim());
        if (!string.IsNullOrEmpty(NewMatch))
        {
            ShowPic.LoadYoutubeHDSprite(NewMatch);
        }
    }

    /// <summary>
    /// Decides how to show the current entry: video kinds with a disabled controller go through
    /// Process_YoutubeVedio, those with no PlayLink through Process_PlayLink, and the rest load and
    /// play at once; kind 0 shows a banner and starts the five-second rotation.
    /// </summary>
    void SetBoard()
    {
        if (!MapManager.Instance.HasVideoData)
            return;

        if (data.kind != 0)
        {
            LoadYoutubeSprite(data.YoutubeLink);
            if (!_ctrl.enabled)
            {
                VideoPic.SetActive(true);
                // StopAllCoroutines stops every coroutine on this behaviour, so an older banner
                // timer or link lookup cannot advance the board over the new entry.
                StopAllCoroutines();
                StartCoroutine(Process_YoutubeVedio());
            }
            else
            {
                // Process_PlayLink calls back into SetBoard once the link is filled in, so
                // returning here avoids loading an empty file name.
                if (string.IsNullOrEmpty(data.PlayLink))
                {
                    StopAllCoroutines();
                    StartCoroutine(Process_PlayLink());
                    return;
                }
                VideoPic.SetActive(false);
                boardVideo = true;
                _ctrl.m_strFileName = data.PlayLink;
                _ctrl.Load(data.PlayLink);
                _ctrl.Play();
            }
        }
        else
        {
            VideoPic.SetActive(true);
            ShowPic.LoadSprite(data.PicName);
            StopAllCoroutines();
            StartCoroutine(Process_Banner());
        }
    }
    /// <summary>
    /// Keeps a banner up for five seconds and then moves to the next entry; when boardVideo is set
    /// it waits one extra frame first.
    /// </summary>
    IEnumerator Process_Banner()
    {
        if(boardVideo)
            yield return null;
        yield return new WaitForSeconds(5f);
        // Rotation is held while the map is covered, so the board does not advance behind a web
        // view or other screen.
        while (leaveUI)
        {
            yield return null;
        }
        NextData();
    }

    /// <summary>
    /// Both transforms run over 0.2 seconds, and the full-screen and end buttons swap so only the
    /// one that applies is visible.
    /// </summary>
    void FullScreen()
    {
        uTools.uTweenPosition.Begin(Youtube, startPos, endPos, 0.2f);
        uTools.uTweenRotation.Begin(Youtube, startRot, endRot, 0.2f);
        uTools.uTweenScale.Begin(Youtube, startScale, endScale, 0.2f);

        FullScreenBtn.gameObject.SetActive(false);
        EndScreenBtn.gameObject.SetActive(true);
    }

    void EndScreen()
    {
        uTools.uTweenPosition.Begin(Youtube, endPos, startPos, 0.2f);
        uTools.uTweenRotation.Begin(Youtube, endRot, startRot, 0.2f);
        uTools.uTweenScale.Begin(Youtube, endScale, startScale, 0.2f);

        FullScreenBtn.gameObject.SetActive(true);
        EndScreenBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs after each tweener finishes; only when the last fade was a fade-out is the seek bar
    /// turned off, so it does not catch taps while invisible.
    /// </summary>
    void FadeAlphaComplete()
    {
        if (!fadeOut)
        {
            SeekBar.SetActive(false);
        }
    }

    /// <summary>
    /// Syncs play and pause buttons with the player state, hiding both when it is neither playing
    /// nor paused, and then toggles the controls.
    /// </summary>
    void VideoClick()
    {
        if (_ctrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
        {
            PauseVideoBtn.gameObject.SetActive(true);
            PlayVideoBtn.gameObject.SetActive(false);
        }
        else if (_ctrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
        {
            PauseVideoBtn.gameObject.SetActive(false);
            PlayVideoBtn.gameObject.SetActive(true);
        }
        else
        {
            PauseVideoBtn.gameObject.SetActive(false);
            PlayVideoBtn.gameObject.SetActive(false);
        }

        FadeAlpha();
    }

    /// <summary>
    /// Visible controls fade out and hidden ones fade in; the timer reset restarts the three-second
    /// auto-hide window.
    /// </summary>
    void FadeAlpha()
    {
        if (fadeOut)
            FadeOut();
        else
            FadeIn();

        timer_f = 0;
    }

    /// <summary>
    /// Fades all eight control parts to zero alpha; SeekBar stays active until FadeAlphaComplete
    /// turns it off.
    /// </summary>
    void FadeOut()
    {
        SeekBgTweener.CrossFadeAlpha(0f, duration, true);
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

    void FadeIn()
    {
        SeekBar.SetActive(true);
        SeekBgTweener.CrossFadeAlpha(1f, duration, true);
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

    public void SetVolume(float vol)
    {
        _ctrl.SetVolume(vol);
    }

    /// <summary>
    /// First-time video setup: resolves the stream link off the main thread, then installs the
    /// player callbacks and file name, or drops the entry when no link comes back.
    /// </summary>
    IEnumerator Process_YoutubeVedio()
    {
        _ctrl.enabled = true;
        PlayVideoBtn.gameObject.SetActive(false);

        Action PlayAct = RequestVideo;
        // BeginInvoke runs RequestVideo on a pool thread, and the loop below polls it once per
        // frame so the main thread never blocks.
        IAsyncResult Iar = PlayAct.BeginInvoke(null, null);

        if (Iar != null)
        {
            while (!Iar.IsCompleted)
                yield return null;

            // EndInvoke finishes the asynchronous call and rethrows any exception raised inside
            // RequestVideo.
            PlayAct.EndInvoke(Iar);

            if (!string.IsNullOrEmpty(data.YoutubeLink.Trim()) && !string.IsNullOrEmpty(data.PlayLink))
            {
                // On the first decoded frame the RawImage becomes opaque, the thumbnail hides, the
                // time label starts updating and volume follows the board sound setting; a map
                // already covered pauses at once.
                _ctrl.OnVideoFirstFrameReady = () =>
                {
                    _ctrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.white;
                    VideoPic.gameObject.SetActive(false);
                    VideoIsReady = true;
                    _ctrl.SetVolume(SystemPreference.Self.KanbanSoundIsOn ? 1 : 0);
                    if (leaveUI)
                    {
                        PauseClick();
                    }
                };
                // At the end of a video the player rewinds and unloads before the board advances,
                // and clearing boardVideo skips the extra frame in a following banner.
                _ctrl.OnEnd = () =>
                {
                    boardVideo = false;
                    _ctrl.Stop();
                    _ctrl.SeekTo(0);
                    _ctrl.UnLoad();
                    GC.Collect();
                    NextData();
                };
                _ctrl.OnVideoError = (MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra) =>
                {
                    DropVideo();
                };
                // RemoveAllListeners keeps repeated setups from stacking several VideoClick
                // handlers on the button.
                YoutubeBtn.onClick.RemoveAllListeners();
                YoutubeBtn.onClick.AddListener(() =>
                {
                    VideoClick();
                });

                boardVideo = true;
                _ctrl.m_strFileName = data.PlayLink;
                VideoPic.gameObject.SetActive(false);
                _ctrl.enabled = true;
            }
            else
            {
                DropVideo();
            }
        }
        else
        {
            // With no async result the video surface is cleared to transparent.
            _ctrl.m_TargetMaterial[0].GetComponent<RawImage>().color = Color.clear;
        }
    }

    /// <summary>
    /// Runs on a pool thread when called from Process_YoutubeVedio or Process_PlayLink. It only
    /// looks up the link; the calling coroutine drops an empty result and advances.
    /// </summary>
    void RequestVideo()
    {
        string NewMatch = CommonObject<YoutubeVideo>.Object.GetYoutubeID(data.YoutubeLink.Trim());
        data.PlayLink = CommonObject<YoutubeVideo>.Object.RequestVideo(NewMatch, SystemPreference.Self.VideoQuality);
    }

    /// <summary>
    /// Looks up a missing link on a pool thread, then plays it through SetBoard, or drops the
    /// entry and advances when the result is empty.
    /// </summary>
    IEnumerator Process_PlayLink()
    {
        Action PlayAct = RequestVideo;
        IAsyncResult Iar = PlayAct.BeginInvoke(null, null);
        // Polls once per frame until the pool thread finishes writing data.PlayLink.
        while (!Iar.IsCompleted)
            yield return null;
        PlayAct.EndInvoke(Iar);

        // A resolved link goes back through SetBoard, which now finds PlayLink filled and plays
        // it.
        if (!string.IsNullOrEmpty(data.PlayLink))
        {
            SetBoard();
            yield break;
        }
        DropVideo();
    }

    /// <summary>
    /// Unloads a video that has no playable link or failed to play, removes its entry from
    /// MapManager and moves on to the next item.
    /// </summary>
    void DropVideo()
    {
        boardVideo = false;
        _ctrl.Stop();
        _ctrl.UnLoad();
        GC.Collect();
        MapManager.Instance.ErrorVideoRemove();
        NextData();
    }

    /// <summary>
    /// Only acts when a web view exists: hides it, clears MapManager's back handler, swaps the
    /// header buttons back and restores the map through ShowOrder.
    /// </summary>
    void GetBack()
    {
        if (webview != null)
        {
            webview.SetVisibility(false);
            webview.OnDestroy();
            MapManager.Instance.WebViewBack = null;
            Return.gameObject.SetActive(false);
            Search.gameObject.SetActive(true);
            Setting.gameObject.SetActive(true);
            ShowOrder();
        }
    }

    /// <summary>
    /// Shows url in an embedded web view placed below the header using TopDist, registers GetBack
    /// as MapManager's back action, swaps Return in for Search and Setting, and covers the map with
    /// HideOrder.
    /// </summary>
    void OpenWebView(string url)
    {
        if (webview != null)
        {
            webview.Awake();
            webview.LoadURL(url);
            webview.SetVisibility(true);
            webview.setCallback(m_callback);
            webview.SetMargins(0, MapManager.Instance.TopDist, 0, 0);
            MapManager.Instance.WebViewBack = GetBack;
            Return.gameObject.SetActive(true);
            Search.gameObject.SetActive(false);
            Setting.gameObject.SetActive(false);
            HideOrder();
        }
        else
        {
            m_callback = new WebViewCallbackTest();
            // The first call takes the WebViewBehavior from App.goObjects; later calls reuse it
            // through the branch above, since GetBack keeps the reference.
            webview = App.goObjects.GetComponent<WebViewBehavior>();
            webview.Awake();
            webview.LoadURL(url);
            webview.SetVisibility(true);
            webview.setCallback(m_callback);
            webview.SetMargins(0, MapManager.Instance.TopDist, 0, 0);
            MapManager.Instance.WebViewBack = GetBack;
            Return.gameObject.SetActive(true);
            Search.gameObject.SetActive(false);
            Setting.gameObject.SetActive(false);
            HideOrder();
        }
    }

    /// <summary>
    /// Hands every queued gift back to GiftManager and then runs CheckGiftLight again, so gifts
    /// skipped while an effect was live get another chance.
    /// </summary>
    void ReCheckWaitList()
    {
        if (WaitLight.Count == 0)
        {
            return;
        }

        for (int i = 0; i < WaitLight.Count; i++)
        {
            GiftManager.Instance.SetGiftList(WaitLight[i]);
        }

        WaitLight.Clear();
        CheckGiftLight();
    }

    /// <summary>
    /// Large gifts that arrived while another effect was still live, kept without duplicates until
    /// Light is empty.
    /// </summary>
    List<byte> WaitLight = new List<byte>();

    /// <summary>
    /// Does nothing while the map is covered; otherwise shows an effect for each gift GiftManager
    /// releases and clears the returned list.
    /// </summary>
    public void CheckGiftLight()
    {
        if (leaveUI)
            return;

        List<byte> GiftIDs;

        if (!GiftManager.Instance.TryShowGetGiftLight(out GiftIDs))
            return;

        for (int i = 0; i < GiftIDs.Count; i++)
        {
            ShowGetGiftLight(GiftIDs[i]);
        }

        GiftIDs.Clear();
        GiftIDs = null;
    }

    /// <summary>
    /// SendLight 3 or lower makes a small falling icon that can run alongside others; higher values
    /// make a single full-size effect that plays a sound and waits for the screen to be clear.
    /// </summary>
    void ShowGetGiftLight(byte GiftID)
    {
        R_Gift dt = TableData.GetData<R_Gift>(GiftID);
        if (dt.SendLight <= 3)
        {
            GiftPic.enabled = false;
            GiftPic.LoadSprite(dt.IconName);
            GameObject Gift = Instantiate(GiftObj);
            Gift.name = GiftID.ToString();
            Gift.transform.SetParent(GiftObj.transform.parent.parent);
            // Random.Range with int bounds excludes the maximum, so x falls in 280..799 minus 250,
            // that is 30..549, and y in 0..99 minus 50, that is -50..49.
            Gift.transform.localPosition = Vector3.right * UnityEngine.Random.Range(280, 800) - 250 * Vector3.right
                                         + Vector3.up * UnityEngine.Random.Range(0, 100) - 50 * Vector3.up;
            Gift.transform.localScale = GiftObj.transform.localScale;
            // The template holds one child per light level, and SendLight - 1 picks it, so level 1
            // uses child 0.
            Gift.transform.GetChild(dt.SendLight - 1).gameObject.SetActive(true);
            Image Pic = Gift.transform.GetChild(dt.SendLight - 1).GetComponent<Image>();
            if (Pic != null)
                Pic.LoadSprite(dt.IconName);

            Gift.SetActive(true);
            uTools.uTweenPosition GPosUtween = Gift.AddComponent<uTools.uTweenPosition>();
            GPosUtween.duration = 3;
            GPosUtween.from = Gift.transform.localPosition;
            // The icon drifts down 500 to 999 units and sideways -25 to 24 over the three-second
            // tween.
            GPosUtween.to = Gift.transform.localPosition + Vector3.down * UnityEngine.Random.Range(500, 1000) +
                           Vector3.right * UnityEngine.Random.Range(0, 50) - 25 * Vector3.right;
            GiftManager.AddLight(Light, Gift);
        }
        else
        {
            // While any effect is live a large gift is queued, unless it is already queued or an
            // effect with the same name is showing.
            if (Light.Count != 0)
            {
                if (!WaitLight.Contains(GiftID))
                {
                    bool cont = false;
                    foreach (GameObject Item in Light.Values)
                    {
                        if (Item.name == GiftID.ToString())
                            cont = true;
                    }
                    if (!cont)
                        WaitLight.Add(GiftID);
                }
                return;
            }

            GiftPic.enabled = false;
            GameObject Gift = Instantiate(GiftObj);
            Gift.name = GiftID.ToString();
            Gift.transform.SetParent(GiftObj.transform.parent.parent);
            // Large effects always appear at the same fixed spot at normal scale instead of a
            // random offset.
            Gift.transform.localPosition = Vector3.right * 320 + Vector3.down * 600;
            Gift.transform.localScale = Vector3.one;
            Gift.transform.GetChild(dt.SendLight - 1).gameObject.SetActive(true);
            Gift.SetActive(true);
            // Expires 3.5 seconds from now; Update removes it then and can then retry the waiting
            // list.
            Light.Add(DateTime.Now.AddSeconds(3.5), Gift);
            // The sound is looked up in GiftSendSound by SendLight itself, not SendLight - 1.
            AudioClipManager.Instance.PlaySound(GlobalConst.GiftSendSound[dt.SendLight]);
        }
    }
}
