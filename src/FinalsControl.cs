/*
 * A lazily created singleton holds the finals screen's state and passes server updates on to
 * FinalsUI. Each update method first stores incoming values in FinalsData or its own fields, then
 * forwards them only when the UI exists and, for most of them, reports IsReady, so values that
 * arrive early are kept for the UI to read later. BetUpdate_State also starts the opening sequence
 * when no UI is held. OpenUI_Coroutine waits for the big map, hides it, shows this UI and then
 * checks the phone binding, and CloseUI_Coroutine undoes those steps in reverse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FinalsControl
{
    private static FinalsControl _instance;
    private FinalsData _data = new FinalsData();

    public FinalsUI UI;
    public byte RankLevel;
    private SingerSongData _songdata = new SingerSongData();
    private List<SupSingerData> _singerList = new List<SupSingerData>();

    public bool SupRapid;
    public byte SupCostkind;
    public FinalsSupRank SupRank;
    private List<SupSingerData> _supRankList = new List<SupSingerData>();

    private bool _canBarrage;
    private byte _barrageState;
    private bool _uiOpening;

    public static FinalsControl Instance
    {
        get
        {
            // The first read creates the instance and every later read returns that same object.
            return _instance ?? (_instance = new FinalsControl());
        }
    }

    public FinalsData Data
    {
        get
        {
            return _data;
        }
    }

    public SingerSongData SongData
    {
        get
        {
            return _songdata;
        }
    }

    public List<SupSingerData> SingerList
    {
        get
        {
            return _singerList;
        }
    }

    public List<SupSingerData> SupRankList
    {
        get
        {
            return _supRankList;
        }
    }

    #region	UI
    /// 開啟UI
    public void OpenUI()
    {
        // The UI reference is fetched from UIStation only when the held one fails the bool test,
        // and is then kept for later calls.
        if (!UI)
            UI = UIStation.Class<FinalsUI>();
        UI.Show();
    }

    public void OpenUI_Coroutine()
    {
        App.Behaviour.StartCoroutine(OpenUI_CallLoading());
    }

    private IEnumerator OpenUI_CallLoading()
    {
        // The loading screen stays up and the marquee stays hidden for the whole wait.
        CommonObject<Loading>.Object.Show(LoadingKind.ReadData, true);
        MessageDialog.UI.ic_MarqueeText.SetActive(false);
        // The loops that follow wait one frame at a time until BigMapUI exists, then is ready,
        // then is visible, in that order, because each later check calls into the map object.
        yield return null;

        while (!UIStation.Exist<BigMapUI>()) yield return null;
        while (!UIStation.Class<BigMapUI>().IsReady) yield return null;
        while (!UIStation.Class<BigMapUI>().Visible) yield return null;
        // The map is both ordered hidden and deactivated, and CloseUI_CallLoading reactivates it
        // and calls ShowOrder to reverse this.
        UIStation.Class<BigMapUI>().HideOrder();
        UIStation.Class<BigMapUI>().gameObject.SetActive(false);
        yield return null;

        OpenUI();
        // The flag is cleared right after OpenUI assigns UI, so from here BetUpdate_State finds a
        // UI and starts no second opening.
        _uiOpening = false;
        while (!UI.IsReady) yield return null;
        // The loading screen is removed only once the finals UI reports ready.
        CommonObject<Loading>.Object.Show(LoadingKind.ReadData, false);
        yield return null;

        // The phone check runs last, and its result is ignored here.
        VerifyPhoneIsTied();
    }

    /// 關閉UI
    public void CloseUI()
    {
        if (UI)
            UI.Hide();
    }

    public void CloseUI_Coroutine()
    {
        // BGM stops at once, a frame before the coroutine hides the UI.
        if (UI)
            UI.StopBGM();
        App.Behaviour.StartCoroutine(CloseUI_CallLoading());
    }

    private IEnumerator CloseUI_CallLoading()
    {
        CommonObject<Loading>.Object.Show(LoadingKind.ReadData, true);
        yield return null;

        CloseUI();
        yield return null;

        MessageDialog.UI.ic_MarqueeText.SetActive(true);
        yield return null;

        // The big map comes back only after this UI is hidden, and its board is refreshed before
        // the loading screen goes away.
        UIStation.Class<BigMapUI>().gameObject.SetActive(true);
        UIStation.Class<BigMapUI>().ShowOrder();
        UIStation.Class<BigMapUI>().bigmap.RefreshBoard();
        CommonObject<Loading>.Object.Show(LoadingKind.ReadData, false);
    }

    /// 驗證手機號碼是否已經綁定
    public bool VerifyPhoneIsTied()
    {
        // When the phone is not bound, dialog 511 is shown and its callback opens the phone login
        // UI; the flag is returned either way.
        bool result = PlayerControl.CurrentControl.PlayerData.PhoneIsTied;
        if (result == false)
        {
            MessageDialog.Show(511, delegate { CommonObject<PhoneLogin>.Object.OpenUI(); });
        }
        return result;
    }
    #endregion

    #region	影片
    public void VideoUpdate(byte video_active, string video_url)
    {
        // A video_active of 0 only marks advertising time and leaves the previous VideoUrl in
        // place; for example, 1 with a url clears advertising time and stores that url.
        if (video_active == 0)
        {
            _data.IsAdvertiseTime = true;
        }
        else
        {
            _data.IsAdvertiseTime = false;
            _data.VideoUrl = video_url;
        }

        if (UI && UI.IsReady)
            UI.VideoUpdate(video_active);
    }
    #endregion

    #region	彩池
    public void BetUpdate_OptionType(byte option_type)
    {
        _data.OptionType = option_type;

        if (UI && UI.IsReady)
            UI.BetUpdate_OptionType();
    }

    public void BetUpdate_CurrentPoints(uint currentPoints)
    {
        _data.CurrentPoints = currentPoints;

        if (UI && UI.IsReady)
            UI.BetUpdate_CurrentPoints();
    }

    public void BetUpdate_InvestPoints(uint invest1_points, uint invest2_points)
    {
        _data.Invest1_Points = invest1_points;
        _data.Invest2_Points = invest2_points;

        if (UI && UI.IsReady)
            UI.BetUpdate_InvestPoints();
    }

    public void BetUpdate_CanInvest(bool canInvest)
    {
        _data.CanInvest = canInvest;

        if (UI && UI.IsReady)
            UI.BetUpdate_CanInvest();
    }

    /// 歌曲資訊
    public void BetUpdate_SongData(SingerSongData SongData)
    {
        _songdata = SongData;
        if (UI && UI.IsReady)
            UI.BetUpdate_SongData();
    }

    public void BetUpdate_RankLevel(byte Lv)
    {
        RankLevel = Lv;
        if (UI && UI.IsReady)
            UI.BetUpdate_ImageRankLevel();
    }

    /// 狀態更新
    public void BetUpdate_State(FinalsFrame frame, params object[] args)
    {
        // The layout of args depends on the frame: for 獲得積分 it is points then option type, and for
        // 押注結算 it is result, choice, then points.
        switch (frame)
        {
            case FinalsFrame.等待:
                _data.Frame = frame;
                break;

            case FinalsFrame.獲得積分:
                _data.Frame = frame;
                _data.SystemPoints = Convert.ToUInt32(args[0]);
                _data.OptionType = Convert.ToByte(args[1]);
                // Both invested amounts are reset to 0 whenever a new points frame arrives.
                _data.Invest1_Points = 0;
                _data.Invest2_Points = 0;
                break;

            case FinalsFrame.押注開始:
                _data.Frame = frame;
                _data.CanInvest = true;
                break;

            case FinalsFrame.押注結束:
                _data.Frame = frame;
                _data.CanInvest = false;
                break;

            case FinalsFrame.押注結果:
                // 押注結果 leaves Frame unchanged. Result 1 shows dialog 512, result 2 shows a message
                // and disables investing, and any other value is only stored.
                _data.InvestResult = Convert.ToByte(args[0]);

                switch (_data.InvestResult)
                {
                    case 1:
                        MessageDialog.Show(512);
                        break;

                    case 2:
                        MessageDialog.Show("已停止押注");
                        _data.CanInvest = false;
                        break;
                }

                break;

            case FinalsFrame.押注結算:
                _data.Frame = frame;
                _data.SumupInvestResult = Convert.ToByte(args[0]);
                _data.SumupInvestChoice = Convert.ToByte(args[1]);
                _data.SumupGetPoints = Convert.ToUInt32(args[2]);

                break;
        }

        // Any state update arriving while the finals UI is absent opens it, unless an opening is
        // already under way. Values are already stored in _data before this point.
        if (!UI && !_uiOpening)
        {
            _uiOpening = true;
            OpenUI_Coroutine();
        }

        // SetFrame gets the frame argument, even for 押注結果, where _data.Frame keeps its earlier
        // value.
        if (UI && UI.IsReady)
            UI.SetFrame(frame);
    }

    #endregion

    #region	明星比拚

    public void Receive_OpenFinalsSup(List<SupSingerData> list)
    {
        _singerList.Clear();
        _singerList = list;

        if (UI && UI.IsReady)
            UI.OpenSupUI();
    }

    public void Receive_UpdateSupScore(List<SupSingerData> list)
    {
        if (list == null || _singerList == null)
            return;

        for (int i = 0; i < list.Count; i++)
        {
            // Each incoming entry is matched to a stored singer by CardID, and only Rank and Score
            // are copied, so the other stored fields stay unchanged.
            int _index = _singerList.FindIndex(it => it.CardID == list[i].CardID);
            _singerList[_index].Rank = list[i].Rank;
            _singerList[_index].Score = list[i].Score;
        }
        // Unlike most updates here, this one checks only that a UI exists, not IsReady.
        if (UI)
            UI.UpdateSingerRank();
    }
    public void Receive_SupRankList(List<SupSingerData> list)
    {
        _supRankList.Clear();
        _supRankList = list;

        if (UI && UI.IsReady)
            UI.OpenRankListView();
    }

    public void SetSupCost()
    {
        if (UI && UI.IsReady)
            UI.UpdateSupCost();
    }

    public void OpenStoreUI()
    {
        if (UI)
            UI.OpenStoreUI();
    }
    #endregion

    #region 尬台客

    /// <summary>
    /// The setter pushes each new value to the UI whenever one is held.
    /// </summary>
    public bool CanBarrage
    {
        get
        {
            return _canBarrage;
        }
        set
        {
            _canBarrage = value;
            if (UI)
                UI.SetBarrageEnable(_canBarrage);
        }
    }

    public byte BarrageState
    {
        get
        {
            return _barrageState;
        }
    }

    public void Receive_Barrage_State(byte state)
    {
        // States above 2 are ignored, so the stored state stays within 0 to 2.
        if (state > 2)
            return;

        _barrageState = state;
        if (UI)
            UI.SetBarrageState(_barrageState);
    }

    public void Receive_Barrage_Result(byte result)
    {
        // Results 0, 1, 2 and 3 show dialogs 521, 522, 524 and 523, and any other value shows
        // nothing.
        switch (result)
        {
            case 0:
                MessageDialog.Show(521);
                break;

            case 1:
                MessageDialog.Show(522);
                break;

            case 2:
                MessageDialog.Show(524);
                break;

            case 3:
                MessageDialog.Show(523);
                break;
        }
    }
    #endregion

    #region	Call out

    /// <summary>
    /// 顯示撥打電話畫面
    /// </summary>
    /// <param name="ip">客服電話</param>
    /// <param name="token">撥打token</param>
    public void Receive_CallOut(string ip, string token)
    {
        // A null or empty ip or token is logged and nothing is opened.
        if (string.IsNullOrEmpty(ip) || string.IsNullOrEmpty(token))
        {
            Debug.Log("ip token is null");
            return;
        }
        // The UI is fetched through UIStation, not through the held UI field, and no IsReady check
        // is made.
        UIStation.Class<FinalsUI>().OpenCallout(ip, token);
    }

    #endregion

    #region 跑馬燈
    public void MarqueeUpdate(string message)
    {
        // The message is not stored, so one that arrives before the UI is ready is lost.
        if (UI && UI.IsReady)
            UI.MarqueeUpdate(message);
    }
    #endregion

}
