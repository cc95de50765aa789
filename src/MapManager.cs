/*
 * Builds a rotating list of board entries from table data and serves it for browsing, through a
 * singleton created on first access. The entries are bulletins and video ads whose Platform equals
 * 2. Init fills the lists, runs CheckNowKind and registers with the timer manager. Each OnSecond
 * re-runs CheckNowKind once server time reaches NextTime. That swaps the shown list by which
 * announcement's daily window holds the server time: YoutuBe announcements show local ads, other
 * kinds send a request whose answer is installed through SetVideoData. A second part counts down
 * an ad cooldown and shows it each second after SetADtime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//逹陸/伏陰?禎?
public class MapManager : ITimerProcess
{
    //?侯?
    private static MapManager _instance;

    //裘伏
    int Index;

    //喃薯伏陰
    R_Announcement NowAnnounce;
    //公揹
    List<R_Bulletin> BulletinList = new List<R_Bulletin>();
    //喃薯伏陰
    List<R_Announcement> AnnounceList = new List<R_Announcement>();

    //選噴芞伏陰
    List<R_VideoAD> R_VideoADList = new List<R_VideoAD>();

    //伏陰
    List<BoardVideoData> BoardVideoList = new List<BoardVideoData>();

    /// <summary>
    /// The list that PreVideo, NextVideo, RandomVideo, GetVideoData and ErrorVideoRemove work on;
    /// Index points into it.
    /// </summary>
    List<BoardVideoData> ShowVideoList = new List<BoardVideoData>();
    //繳隙
    private List<ImageDollData> DollList = new List<ImageDollData>();

    //俇陰薪哿扢離
    public int TopDist = 0;
    /// <summary>
    /// Server time at which OnSecond next calls CheckNowKind.
    /// </summary>
    private DateTime NextTime;

    public Action WebViewBack;

    //偋醱喃
    private MapManager()
    {
        // Init reads PlayerControl.CurrentControl.ServerTime through CheckNowKind, so the first
        // access to Instance needs the player control ready.
        Init();
    }
    public static MapManager Instance
    {
        get
        {
            if (_instance == null)
            { //ん查_instance岆瘁滅靡僅
                _instance = new MapManager();
            }

            return _instance;
        }
    }
    void Init()
    {
        int Platform = 2;// 2:android 3:IOS
        //礿尨放薪腕鏡薊
        for (int i = 0; i < TableData.GetList<R_Bulletin>().Count; i++)
        {
            if (TableData.GetList<R_Bulletin>()[i].Platform == Platform)
            {
                BulletinList.Add(TableData.GetList<R_Bulletin>()[i]);
            }
        }
        //礿帤喃嗣宒脕薊
        AnnounceList = TableData.GetList<R_Announcement>();
        // CheckNowKind walks announcements in this order and stops at the first whose start lies
        // after now, so this order decides which window is found.
        AnnounceList.Sort((x, y) => x.End_hour.CompareTo(y.End_hour));
        //礿選噴芞嗣宒脕
        for (int i = 0; i < TableData.GetList<R_VideoAD>().Count; i++)
        {
            if (TableData.GetList<R_VideoAD>()[i].Platform == Platform)
            {
                R_VideoADList.Add(TableData.GetList<R_VideoAD>()[i]);
            }
        }
        //扢離弝俴
        for (int i = 0; i < BulletinList.Count; i++)
        {
            BoardVideoData vid = new BoardVideoData();

            vid.Id = (byte)BulletinList[i].ID;
            vid.PicName = BulletinList[i].PicName;
            vid.weburl = BulletinList[i].URL;
            vid.LinkKind = BulletinList[i].LinkKind;
            ShowVideoList.Add(vid);

            vid = null;
        }
        //扢離芞伏陰弝俴
        for (int i = 0; i < R_VideoADList.Count; i++)
        {
            BoardVideoData vid = new BoardVideoData();

            vid.Id = R_VideoADList[i].Id;
            vid.YoutubeLink = R_VideoADList[i].youtube;
            // Ad entries get kind 3, while bulletin entries leave kind at its default.
            vid.kind = 3;
            vid.weburl = R_VideoADList[i].weburl;
            vid.LinkKind = R_VideoADList[i].LinkKind;
            ShowVideoList.Add(vid);

            vid = null;
        }
        // This may replace the combined list built above with the list for the current
        // announcement.
        CheckNowKind();
        UnitySingletonPersistent<TimerScaleManager>.Instance.AddProcess(this);
    }
    public void SetDollList(List<ImageDollData> dolldata)
    {
        DollList = dolldata;
    }
    public List<ImageDollData> DollData
    {
        get
        {
            return DollList;
        }
    }
    public int BulletinNum
    {
        get
        {
            return BulletinList.Count;
        }
    }
    public List<R_Bulletin> BulletinData
    {
        get
        {
            return BulletinList;
        }
    }

    //扢離伏?伏陰
    void CheckNowKind()
    {
        DateTime StartTime;

        // Example with windows A 10:00–12:00 and B 18:00–20:00. At 11:00, A is picked and NextTime
        // becomes 12:00. At 14:00, A is skipped, B breaks the loop with NextTime 18:00, and
        // bulletins are shown. At 21:00 both are skipped, B's last end has passed, and NextTime
        // becomes A's start tomorrow.
        DateTime NowTime = PlayerControl.CurrentControl.ServerTime;

        for (int i = 0; i < AnnounceList.Count; i++)
        {
           StartTime = new DateTime(NowTime.Year, NowTime.Month, NowTime.Day,
                                        AnnounceList[i].StartTime.Hour, AnnounceList[i].StartTime.Minute, AnnounceList[i].StartTime.Second);

           // Set before the checks so that a start still ahead of now stays as the next wake-up
           // when the loop breaks.
           NextTime = StartTime;
           //ㄗ?腔扢费恅掛/腔扢费桶淏耀挕=煦茼伏陰腔岆痐扯--苤眳
            if (StartTime > NowTime)
            {
                break;
            }

            DateTime EndTime = new DateTime(NowTime.Year, NowTime.Month, NowTime.Day,
                                        AnnounceList[i].EndTime.Hour, AnnounceList[i].EndTime.Minute, AnnounceList[i].EndTime.Second);

            //弇衄腔扢费桶淏耀挕/腔扢费恅掛=眕框遘腔叫峈狟陰?
            if (EndTime < NowTime)
            {
                continue;
            }
            //眕框遘腔叫峈狟陰?岆奻,菴掩釬湮
            if (NowAnnounce == AnnounceList[i])
            {
                return;
            }
            NextTime = EndTime;
            NowAnnounce = AnnounceList[i];
            SetShowData();
            return;
        }

        // Requires at least one announcement row, as last would otherwise be -1.
        int last = AnnounceList.Count - 1;
        DateTime EdTime = new DateTime(NowTime.Year, NowTime.Month, NowTime.Day,
                                          AnnounceList[last].EndTime.Hour, AnnounceList[last].EndTime.Minute, AnnounceList[last].EndTime.Second);

        if (EdTime < NowTime)
        {
            //腔扢费恅掛/腔扢费桶淏耀挕/腔扢费恅掛
            StartTime = new DateTime(NowTime.Year, NowTime.Month, NowTime.Day,
                                          AnnounceList[0].StartTime.Hour, AnnounceList[0].StartTime.Minute, AnnounceList[0].StartTime.Second);
            NextTime = StartTime.AddDays(1);
        }

        //跡宎俴部
        NowAnnounce = null;
        SetShowData();
    }

    /// <summary>
    /// 扢離伏陰
    /// </summary>
    public void SetShowData()
    {
        if(NowAnnounce==null)
        {//硞寀辦
            ShowVideoList.Clear();
            for (int i = 0; i < BulletinList.Count; i++)
            {
                BoardVideoData vid = new BoardVideoData();

                vid.Id = (byte)BulletinList[i].ID;
                vid.PicName = BulletinList[i].PicName;
                vid.weburl = BulletinList[i].URL;
                vid.LinkKind = BulletinList[i].LinkKind;
                ShowVideoList.Add(vid);

                vid = null;
            }
        }
        else
        {
            // A YoutuBe announcement fills the list from local ads tagged with the announcement's
            // kind; any other kind leaves the list as it is until SetVideoData replaces it.
            switch (NowAnnounce.Kind)
            {
                case (byte)Announce_Kind.YoutuBe://釬猁瓜
                    //腔ㄩ芞伏陰
                    //雄ㄟ薪腕鏡腔2885腔趼祑奪醴扢硞寀辦
                    ShowVideoList.Clear();
                    for (int i = 0; i < R_VideoADList.Count; i++)
                    {
                        BoardVideoData vid = new BoardVideoData();
                        vid.Id = R_VideoADList[i].Id;
                        vid.kind = NowAnnounce.Kind;
                        vid.YoutubeLink = R_VideoADList[i].youtube;
                        vid.weburl = R_VideoADList[i].weburl;
                        vid.LinkKind = R_VideoADList[i].LinkKind;
                        ShowVideoList.Add(vid);

                        vid = null;
                    }
                    break;
                default:
                    //詢隕趕?弇离鰍蜊扢费kind
                    PlayerControl.CurrentControl.Send_AskBoardVideo(NowAnnounce.Kind);
                    break;
            }
        }
    }

    /// <summary>
    /// Copies Id, kind, YoutubeLink, CardID and LinkKind into new objects; Index is not reset, and
    /// GetVideoData wraps it if the new list is shorter.
    /// </summary>
    public void SetVideoData(List<BoardVideoData> data)
    {
        BoardVideoList.Clear();
        BoardVideoList.AddRange(data);

        //訒陔陓洘扢離弝俴
        ShowVideoList.Clear();
        for (int i = 0; i < BoardVideoList.Count; i++)
        {
            BoardVideoData vid = new BoardVideoData();

            vid.Id = BoardVideoList[i].Id;
            vid.kind = BoardVideoList[i].kind;
            vid.YoutubeLink = BoardVideoList[i].YoutubeLink;
            vid.CardID = BoardVideoList[i].CardID;
            vid.LinkKind = BoardVideoList[i].LinkKind;
            ShowVideoList.Add(vid);

            vid = null;
        }

    }

    //琻鞞祥帤弝離
    public bool HasVideoData
    {
        get
        {
            return ShowVideoList.Count != 0;
        }
    }

    //奻龰挕痌伏
    public BoardVideoData PreVideo()
    {
        // Steps back with wrap-around: with 4 entries and Index 0, Index becomes 4 and then 3, the
        // last entry.
        if (Index == 0)
        {
            Index = ShowVideoList.Count;
        }

        Index--;
        return GetVideoData();
    }

    //狟龰
    public BoardVideoData NextVideo()
    {
        Index++;
        // Wraps to the first entry after the last one.
        if (Index >= ShowVideoList.Count)
        {
            Index = 0;
        }

        return GetVideoData();
    }

    public void ErrorVideoRemove()
    {
        // Index must point inside the list, as it does after GetVideoData; it is not moved, so a
        // later read wraps it by modulo if it now points past the end.
        ShowVideoList.RemoveAt(Index);
        // An emptied list is refilled with both bulletins and ads, whatever announcement is
        // active.
        if(ShowVideoList.Count==0) //殿隙俴部,菴扢?痡掩衄腆掛
        {
            //腔扢费扢離
            for (int i = 0; i < BulletinList.Count; i++)
            {
                BoardVideoData vid = new BoardVideoData();

                vid.Id = (byte)BulletinList[i].ID;
                vid.PicName = BulletinList[i].PicName;
                vid.weburl = BulletinList[i].URL;
                vid.LinkKind = BulletinList[i].LinkKind;
                ShowVideoList.Add(vid);

                vid = null;
            }
            //扢離芞伏陰
            for (int i = 0; i < R_VideoADList.Count; i++)
            {
                BoardVideoData vid = new BoardVideoData();

                vid.Id = R_VideoADList[i].Id;
                vid.YoutubeLink = R_VideoADList[i].youtube;
                vid.kind = 3;
                vid.weburl = R_VideoADList[i].weburl;
                vid.LinkKind = R_VideoADList[i].LinkKind;
                ShowVideoList.Add(vid);

                vid = null;
            }
        }
    }

    //隙芞伏陰
    public R_VideoAD GetVideoAD
    {
        get
        {
            // Range with int bounds excludes the upper bound, so any index from 0 to Count-1 can
            // come; at least one ad row is needed.
            return R_VideoADList[UnityEngine.Random.Range(0, R_VideoADList.Count)];
        }
    }


    //隙
    public BoardVideoData RandomVideo()
    {
        // Picks from ten times the count and lets GetVideoData reduce it: with 3 entries a draw of
        // 17 gives 17 % 3 = 2, and each entry has ten of the thirty values.
        Index = UnityEngine.Random.Range(0, ShowVideoList.Count * 10);
        return GetVideoData();
    }
    
    //禳
    public BoardVideoData GetVideoData()
    {
        if (ShowVideoList.Count == 0)
        {
            // An empty list yields a fresh default object, not null.
            return new BoardVideoData();
        }

        if (Index >= ShowVideoList.Count)
        {
            Index = Index % ShowVideoList.Count;
        }
        return ShowVideoList[Index];
    }


    #region 癹祘堤

    /// <summary>
    /// Server time at which the ad becomes available again.
    /// </summary>
    DateTime NextAD;


    public Text ADColdTime;
    public GameObject PlayPic;

    //CD奀潔
    private int _summonLastTime;//ㄠ30

    bool GetTime;

    //扢费艉陬腔ADCD
    public void SetADtime(DateTime iTime)
    {
        // The cooldown length in hours comes from the level table; GetTime turns on the per-second
        // countdown in OnSecond.
        NextAD = iTime.AddHours(R_Lv.GetADCold(PlayerControl.CurrentControl.PlayerData.Lv));
        GetTime = true;
        _summonLastTime = getColdTime;
    }


    public int getColdTime
    {
        get
        {
            // Seconds left until NextAD, capped at the full cooldown: with a 2-hour cooldown the
            // cap is 7200, so a NextAD 3 hours ahead still gives 7200.
            if (NextAD > PlayerControl.CurrentControl.ServerTime)
            {
                double TimeLimit = 3600*R_Lv.GetADCold(PlayerControl.CurrentControl.PlayerData.Lv);
                TimeSpan span = NextAD -   PlayerControl.CurrentControl.ServerTime;
                return span.TotalSeconds > TimeLimit ? (int)TimeLimit : (int)span.TotalSeconds;
            }
            return 0;
        }
    }
    int summonhour;
    int summonmin;
    int summonsec;


    void CountTime()
    {
        // This counter counts down on its own each second, while visibility below follows
        // getColdTime from server time, so the two can drift apart.
        if (_summonLastTime != 0)
            _summonLastTime--;

        // The UI fields are public and assigned elsewhere; without the text there is nothing to
        // draw.
        if (ADColdTime == null)
            return;

        PlayPic.SetActive(getColdTime == 0);
        ADColdTime.gameObject.SetActive(getColdTime == 0 ? false : true);

        // Example: 3725 seconds gives 1 hour, 2 minutes and 5 seconds, shown as 01:02:05.
        summonhour = _summonLastTime / 3600;
        summonmin = (_summonLastTime / 60) % 60;
        summonsec = _summonLastTime % 60;
        ADColdTime.text = String.Format("{0:00}:{1:00}:{2:00}", summonhour, summonmin, summonsec);
    }

    #endregion


    #region 准認


    /// <summary>
    /// Draws the same countdown display once, without decrementing the counter.
    /// </summary>
    void ITimerProcess.OnStart()
    {
        if(ADColdTime==null)
            return;

        PlayPic.SetActive(getColdTime == 0);
        ADColdTime.gameObject.SetActive(getColdTime == 0 ? false : true);

        summonhour = _summonLastTime / 3600;
        summonmin = (_summonLastTime / 60) % 60;
        summonsec = _summonLastTime % 60;
        ADColdTime.text = String.Format("{0:00}:{1:00}:{2:00}", summonhour, summonmin, summonsec);
    }



    void ITimerProcess.OnSecond()
    {
        // Both checks run each second: the announcement check only when NextTime has arrived, and
        // the countdown only after SetADtime.
        if(NextTime<= PlayerControl.CurrentControl.ServerTime)
        {
            CheckNowKind();
        }

        if (GetTime)
        {
            CountTime();
        }
    }


    public R_AD.Options ShowNotOnTimeMsg; //祥圎奀潔眒扢?腔DIALOG

    public R_AD.Options ShowKind;
    #endregion
}
