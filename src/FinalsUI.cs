/*
 * Runs the finals screen, using the widget references in FinalsUIPrefab and the state held by
 * FinalsControl. Create wires the widgets' listeners and then calls InitUpdate, which pulls the
 * current frame, bet texts, video and barrage state into the screen. The other public methods are
 * entry points that each refresh one area, mostly by forwarding to the bet panel, video players,
 * barrage input or support panel. Data.IsAdvertiseTime decides throughout whether the live or the
 * advertising player is shown, has sound, is paused or is resumed.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using UnityEngine.UI;
using uTools;

public class FinalsUI : UIController
{
    private FinalsUIPrefab _UI;
    private FinalsControl _finalsControl;

    protected override void Create()
    {
        _finalsControl = CommonObject<FinalsControl>.Object;
        _UI = PrefabObject.GetComponent<FinalsUIPrefab>();
        // 跑馬燈
        _UI.ic_Marquee.Init();
        // Any change of the sound toggle reapplies the volume split between the two players.
        _UI.ic_SoundOn.onValueChanged.AddListener(delegate (bool isOn)
        {
            SoundUpdate();
        });
        // 下注介面
        _UI.ic_BetUI.Init();
        _UI.ic_RankView.Init();
        _UI.ic_GQInfo.onClick.AddListener(() => _UI.ic_RankView.gameObject.SetActive(true));
        // 應援介面
        _UI.ic_SupUI.Init();
        _UI.ic_SupRank.Init();
        _UI.ic_SupHelp.onClick.AddListener(GetSupSingerList);

        _UI.ic_LiveVideo.InitOnce();

        _UI.ic_AdvertiseVideo.InitOnce();
        _UI.ic_AdvertiseVideo.InitOnce_Advertise();
        _UI.ic_AdvertiseVideo.ic_GameObject.SetActive(false);
        // Clicking the advertising video opens the web page of the video currently shown.
        _UI.ic_AdvertiseVideo.VideoClick.onClick.AddListener(() => Application.OpenURL(_UI.ic_AdvertiseVideo.NowVideo.weburl));
        _UI.LeftBtn.onClick.AddListener(_UI.ic_AdvertiseVideo.PreVideo);
        _UI.RightBtn.onClick.AddListener(_UI.ic_AdvertiseVideo.NextVideo);
        _UI.VideoNote.text = R_String.Get(927);

        //banner廣告
        _UI.Banner.Init();
        // 彈幕介面
        _UI.ic_BarrageInput.InitBarrage();
        // The barrage button toggles the input; an open support panel is closed through
        // GetSupSingerList, and the menu then follows the input's visibility.
        _UI.ic_Barrage.onClick.AddListener(() =>
        {
            _UI.ic_BarrageInput.ClickBarrageBtn();
            if (_UI.ic_SupUI.gameObject.activeSelf)
            {
                GetSupSingerList();
            }
            _UI.ic_Menu.SetActive(_UI.ic_BarrageInput.gameObject.activeSelf);
        });

        // 視訊通話串流
        _UI.ic_CallOut.InitCallOut();
        //貨幣
        _UI.ic_Currency.Init();
        // The currency widget's diamond action opens the store object.
        _UI.ic_Currency.DiamondAct = () => { _UI.StoreObj.SetActive(true); };

        _UI.ic_Menu.SetActive(false);

        InitUpdate();
    }

    void OnShowForm()
    {

    }

    // 初始化視訊、遊戲狀態、積分、歌曲名稱、按鈕注幾、當前積分、最少投資
    private void InitUpdate()
    {
        SetFrame(_finalsControl.Data.Frame);
        BetUpdate_CurrentPoints();
        BetUpdate_InvestPoints();
        BetUpdate_SongData();
        BetUpdate_ImageRankLevel();
        VideoUpdate(1);
        SoundUpdate();
        SetBarrageEnable(_finalsControl.CanBarrage);
        // Barrage state is reapplied only when it is 1; state 0 would start the two-second hide in
        // SetBarrageState.
        if (_finalsControl.BarrageState == 1)
        {
            SetBarrageState(_finalsControl.BarrageState);
        }
    }
    //影片音效開關
    private void SoundUpdate()
    {
        bool state = _UI.ic_SoundOn.isOn;
        // Only one player can get volume 1: the live one outside advertising time and the
        // advertising one during it. Both are muted when the toggle is off.
        float vol = state && !_finalsControl.Data.IsAdvertiseTime ? 1 : 0;
        float voladv = state && _finalsControl.Data.IsAdvertiseTime ? 1 : 0;
        _UI.ic_LiveVideo.ic_MediaPlayer.SetVolume(vol);
        _UI.ic_AdvertiseVideo.ic_MediaPlayer.SetVolume(voladv);
    }
    // 改變現在畫面狀態
    public void SetFrame(FinalsFrame frame)
    {
        switch (frame)
        {
            // default(FinalsFrame) is the enum's zero value and must differ from 等待, since equal
            // case labels do not compile, so an unset frame also shows the waiting layout.
            case default(FinalsFrame):
            case FinalsFrame.等待:
                _UI.ic_BetUI.SetFrame_Wait();
                SoundUpdate();
                break;
            case FinalsFrame.獲得積分:
                _UI.ic_BetUI.SetFrame_GetPoint();
                SoundUpdate();
                break;
            case FinalsFrame.押注開始:
                _UI.ic_BetUI.SetFrame_BetStart();
                SoundUpdate();
                break;
            case FinalsFrame.押注結果:
                _UI.ic_BetUI.SetFrame_BetResponse();
                SoundUpdate();
                break;
            case FinalsFrame.押注結束:
                _UI.ic_BetUI.SetFrame_BetEnd();
                SoundUpdate();
                break;
            case FinalsFrame.押注結算:
                _UI.ic_BetUI.SetFrame_BetSummup();
                SoundUpdate();
                break;
            // Both advertising frames do the same work; VideoUpdate_Advertise reads
            // IsAdvertiseTime, not the frame, to decide whether the advertising player shows.
            // Frames not listed change nothing.
            case FinalsFrame.廣告開始:
                _UI.ic_LiveVideo.gameObject.SetActive(true);
                VideoUpdate_Advertise();
                SoundUpdate();
                break;
            case FinalsFrame.廣告結束:
                _UI.ic_LiveVideo.gameObject.SetActive(true);
                VideoUpdate_Advertise();
                SoundUpdate();
                break;
        }
    }


    // 改變視訊流狀態
    public void VideoUpdate(byte action)
    {
        // The frame is chosen from the advertising flag, not passed in. Action 1 also restarts the
        // live stream from Data.VideoUrl; other values only update visibility.
        if (_finalsControl.Data.IsAdvertiseTime)
            SetFrame(FinalsFrame.廣告開始);
        else
            SetFrame(FinalsFrame.廣告結束);

        if (action == 1)
            _UI.ic_LiveVideo.Play(_finalsControl.Data.VideoUrl);
    }
    private void VideoUpdate_Advertise()
    {
        // Acts only when the advertising player's visibility disagrees with the flag, so repeated
        // calls do not skip ahead. Entering advertising time moves to the next video, and leaving
        // it resets the player.
        if (_UI.ic_AdvertiseVideo.ic_GameObject.activeSelf != _finalsControl.Data.IsAdvertiseTime)
        {
            if (_finalsControl.Data.IsAdvertiseTime)
                _UI.ic_AdvertiseVideo.NextVideo();
            else
                _UI.ic_AdvertiseVideo.ResetVideo();

            _UI.ic_AdvertiseVideo.ic_GameObject.SetActive(_finalsControl.Data.IsAdvertiseTime);
        }
    }

    // 下注面板按鈕數值子層顯示改變
    public void BetUpdate_OptionType()
    {
        _UI.ic_BetUI.Update_OptionType();
    }
    // 改變目前積分說明文字
    public void BetUpdate_CurrentPoints()
    {
        _UI.ic_BetUI.Update_CurrentPoints();
    }
    // 改變值注積分說明文字
    public void BetUpdate_InvestPoints()
    {
        // Current points are refreshed first, then invested points.
        _UI.ic_BetUI.Update_CurrentPoints();
        _UI.ic_BetUI.Update_InvestPoints();
    }
    // 改變可否值注文字
    public void BetUpdate_CanInvest()
    {
        _UI.ic_BetUI.Update_CanInvest();
    }
    // 改變歌曲名稱文字
    public void BetUpdate_SongData()
    {
        _UI.ic_BetUI.Update_SongData();
    }
    // 改變彈幕積分按鈕上下文字
    public void BetUpdate_ImageRankLevel()
    {
        _UI.ic_BetUI.Update_ImageRankLevel();
    }

    // 更新跑馬燈訊息
    public void MarqueeUpdate(string msg)
    {
        // Null or empty messages are dropped before reaching the marquee.
        if (string.IsNullOrEmpty(msg)) return;
        _UI.ic_Marquee.AddMessage(msg);
    }
    // 播放串流
    public void PlayLiveVideo(string url)
    {
        _UI.ic_LiveVideo.Play(url);
    }

    // 開啟應援介面
    public void GetSupSingerList()
    {
        // Acts as a toggle. An open panel is closed, its cells cleared and help image 0 shown
        // again. A closed panel is not opened here; this branch only requests the singer list from
        // the server, and OpenSupUI does the showing.
        if (_UI.ic_SupUI.gameObject.activeSelf)
        {
            StopBGM();
            _UI.ic_SupUI.ic_ScrollRect.ClearCells();
            _UI.ic_SupUI.ic_SupHelpImage[0].gameObject.SetActive(true);
            _UI.ic_SupUI.ic_SupHelpImage[1].gameObject.SetActive(false);
            _UI.ic_Menu.SetActive(false);
            _UI.ic_SupUI.gameObject.SetActive(false);
        }
        else
        {
            PlayerControl.CurrentControl.Send_GetSupSingerList();
        }
    }
    /// <summary>
    /// 設置歌手選項
    /// </summary>
    public void OpenSupUI()
    {
        // The help images swap roles with GetSupSingerList: image 1 shows while the panel is open
        // and image 0 while it is closed.
        _UI.ic_Menu.SetActive(true);
        _UI.ic_SupUI.gameObject.SetActive(true);
        _UI.ic_SupUI.ic_SupHelpImage[1].gameObject.SetActive(true);
        _UI.ic_SupUI.ic_SupHelpImage[0].gameObject.SetActive(false);
        UpdateSupItems();
        UpdateSupCost();
    }
    private void UpdateSupItems()
    {
        int count = CommonObject<FinalsControl>.Object.SingerList.Count;
        // Each scroll row holds three singers, so rows are rounded up: 7 singers give (7 + 2) / 3
        // = 3 rows.
        _UI.ic_SupUI.ic_ScrollRect.totalCount = (count + 2) / 3;
    }
    // 刷新歌手排名
    public void UpdateSingerRank()
    {
        UpdateSupItems();

        // Inactive objects are included so cells hidden for being past the list end can reappear;
        // each one is rebound to the index it already holds.
        var items = _UI.ic_SupUI.ic_ScrollRect.content.GetComponentsInChildren<FinalsSupSingerObj>(true);
        for (int i = 0; i < items.Length; i++)
        {
            items[i].ScrollCellIndex(items[i].Idx);
        }
    }
    // 應援設定
    public void UpdateSupCost()
    {
        // The unit price comes from gift entry 5 in gold mode and from entry 114 otherwise.
        ushort num = FinalsControl.Instance.SupCostkind == 0 ?
           TableData.GetData<R_Gift>(5).Amount : TableData.GetData<R_Gift>(114).Amount;

        // Cost[0] and Cost[1] show the single price, and Cost[2] and Cost[3] show ten times it: a
        // price of 5 shows 5 and 50.
        for (int i = 0; i < 2; i++)
        {
            _UI.ic_SupUI.Cost[i].text = num.ToString();
            _UI.ic_SupUI.Cost[i + 2].text = (num * 10).ToString();

            _UI.ic_SupUI.ic_Speed_x1[i].text = R_String.Get(887);
            _UI.ic_SupUI.ic_Speed_x10[i].text = R_String.Get(886);
        }
        for (int i = 0; i < 4; i++)
        {
            // All four currency icons follow the payment kind.
            _UI.ic_SupUI.Icon[i].LoadSprite(FinalsControl.Instance.SupCostkind == 0 ? "com_bk_037" : "com_bk_038");
        }
        _UI.ic_SupUI.eu_063.SetActive(FinalsControl.Instance.SupRapid == true);
        // Rapid mode plays its own music; leaving it stops the music through StopBGM.
        if (FinalsControl.Instance.SupRapid == true)
        {
            AudioClipManager.Instance.PlayMusic(30);
        }
        else
        {
            StopBGM();
        }
    }

    public void StopBGM()
    {
        AudioClipManager.Instance.PlayMusic(1);
        AudioClipManager.Instance.StopBGM();
    }

    public void OpenRankListView()
    {
        _UI.ic_SupRank.RefreshData();
    }
    // 開啟儲值
    public void OpenStoreUI()
    {
        _UI.StoreObj.SetActive(true);
    }
    // 設置彈幕是否可使用
    public void SetBarrageEnable(bool isEnable)
    {
        _UI.ic_BarrageInput.SetBarrageEnable(isEnable);
    }
    // 設置彈幕狀態
    public void SetBarrageState(byte state)
    {
        _UI.ic_BarrageInput.SetBarrageState(state);
        // State 0 schedules the state indicator to hide after two seconds.
        if (state == 0)
        {
            StartCoroutine(ShowSendBarrageIcon());
        }
    }
    // 播放送出彈幕2秒
    private IEnumerator ShowSendBarrageIcon()
    {
        yield return new WaitForSeconds(2);
        _UI.ic_BarrageInput.ic_BarrageState.SetActive(false);
    }

    // 開啟視訊通話
    public void OpenCallout(string ip, string token)
    {
        _UI.ic_CallOut.gameObject.SetActive(true);
        _UI.ic_CallOut.Receive_AskCallOut(ip, token);
    }
    // 關閉視訊通話
    public void CloseCallOut()
    {
        _UI.ic_CallOut.CloseCallOut();
        // After the call closes, resumes whichever player matches the advertising flag; PauseVideo
        // picks the player the same way.
        if (_finalsControl.Data.IsAdvertiseTime)
        {
            _UI.ic_AdvertiseVideo.ic_MediaPlayer.Play();
        }
        else
        {
            _UI.ic_LiveVideo.ic_MediaPlayer.Play();
        }
    }

    public void PauseVideo()
    {
        if (_finalsControl.Data.IsAdvertiseTime)
        {
            _UI.ic_AdvertiseVideo.ic_MediaPlayer.Pause();
        }
        else
        {
            _UI.ic_LiveVideo.ic_MediaPlayer.Pause();
        }
    }

    public void CallOutWait(bool Active)
    {
        _UI.ic_CallOutWait.SetActive(Active);
    }
}
