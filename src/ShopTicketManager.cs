/*
 * Filters the game info table down to entries whose ticket window contains the server time, and
 * offers the player the first one not yet claimed in the current quarter of the day. It also lists
 * open in-app shop items and tracks the roulette cooldown. Construction loads both lists, sorts
 * the shop items by ShowIndex and subscribes to server time updates and IAP success and fail
 * events. Each GSTimeUpdate rebuilds the ticket list and then rechecks it. Claiming goes through
 * GetTicket, and RcvTicket reruns CheckTicket, so unclaimed tickets are offered one after another.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;


public class ShopTicketManager : IGameListener
{
    static private ShopTicketManager _instance;
    /// <summary>
    /// Set by GetTicket and cleared by RcvTicket.
    /// </summary>
    private R_GameInfomation NowTicket;
    private DateTime GTime;
    private DateTime NextRoul;
    private List<R_GameInfomation> R_GameInfomationList = new List<R_GameInfomation>();

    private List<R_ShopItem> R_ShopItemList = new List<R_ShopItem>();
    private List<R_GameInfomation> Ticket = new List<R_GameInfomation>();

    private int rewardIdx = 0;

    private const ushort Message_132 = 132;
    private const ushort Message_134 = 134;
    private const ushort Message_135 = 135;

    /// <summary>
    /// Stays true until a CheckTicket call gets past the ticket step without returning early. The
    /// advertise UI then opens once.
    /// </summary>
    private bool LoginCheck = true;

    #region[Single & Init]
    /// <summary>
    /// The constructor is private, so Init runs once, on the first Instance access.
    /// </summary>
    private ShopTicketManager()
	{
		Init();
	}

    static public ShopTicketManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ShopTicketManager();
            }
            return _instance;
        }
    }
    private void Init()
    {
        R_GameInfomationList = TableData.GetList<R_GameInfomation>();//取得遊戲配置表 
        // If IAP.m_Self is null at that moment, the shop list stays empty, because Init does not
        // run again.
        if (IAP.m_Self != null)
        {
            for (int i = 0; i < IAP.m_Self.m_IAPDataList.Count; i++)
            {
                if (IAP.m_Self.m_IAPDataList[i].m_IsOpen == true)
                {
                    R_ShopItemList.Add(IAP.m_Self.m_IAPDataList[i].m_ItemData);                    
                }
            }
        }
        // Sorts by ascending ShowIndex. List.Sort is not stable, so items with equal ShowIndex may
        // come out in any order.
        R_ShopItemList.Sort(SortIndex);
        ListReflash();
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.GSTimeUpdate);
        IAP.SuccessEvent += Success;
        IAP.FailEvent += Fail;
    }
    public int SortIndex(R_ShopItem a, R_ShopItem b)
    {
        return a.ShowIndex.CompareTo(b.ShowIndex);
    }
    public void ListReflash()
    {
        GTime = PlayerControl.CurrentControl.ServerTime;
        Ticket.Clear();
        for (int i = 0; i < R_GameInfomationList.Count; i++)
        {
            DateTime dtS;
            #region[Ticket]
            #region[檢查入口卷開始時間]
            // TicketTimeS is turned into text and read as an eight-digit year-month-day value.
            // Entries that fail to parse are skipped, and TicketTimeSHH hours are added, so 12
            // means noon of that day.
            if (!DateTime.TryParseExact(R_GameInfomationList[i].TicketTimeS.ToString(), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out dtS))
            {
                continue;
            }
            dtS = dtS.AddHours(R_GameInfomationList[i].TicketTimeSHH);
            // Both ends of the window are inclusive. An entry is kept only if its start is not
            // after the server time and its end is not before it.
            if (dtS > GTime)
            {
                continue;
            }
            #endregion

            #region[檢查入口授予結束時間]
            DateTime dtE;
            if (!DateTime.TryParseExact(R_GameInfomationList[i].TicketTimeE.ToString(), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out dtE))
            {
                continue;
            }
            dtE = dtE.AddHours(R_GameInfomationList[i].TicketTimeEHH);
            if (dtE < GTime)
            {
                continue;
            }
            #endregion
            #endregion

            Ticket.Add(R_GameInfomationList[i]);
        }
    }
    public void CheckTicket()
    {
        // When ShowNotOnTimeMsg equals R_AD.Options.Android, the whole ticket step is skipped and
        // only the login advertise step runs.
        if (MapManager.Instance.ShowNotOnTimeMsg != R_AD.Options.Android)
        {
            // Offers the first unclaimed ticket in list order. It either opens TicketUI or
            // advances the existing one, then returns, which also skips the advertise step.
            for (int i = 0; i < TicketKindNum; i++)
            {
                if (!HasGetTicket(i))
                {
                    if (!UIStation.Exist<TicketUI>())
                    {
                        UIStation.Class<TicketUI>().ShowData(i);
                    }
                    else
                    {
                        UIStation.Class<TicketUI>().NextActivity(i);
                    }
                    UIStation.Class<BigMapUI>().HideOrder();
                    return;
                }
            }
            // No unclaimed ticket is left, so any visible TicketUI is hidden.
            if (UIStation.Exist<TicketUI>())
            {
                if (UIStation.Class<TicketUI>().Visible)
                {
                    UIStation.Class<TicketUI>().Hide();
                }
            }
        }
        // 登入 CheckTicket 時, 這一輪所有入場卷檢查完 呼叫廣告
        if (LoginCheck == true)
        {
            LoginCheck = false;
            CommonObject<AdvertiseControl>.Object.OpenUI();
        }
    }
    #endregion

    public int TicketKindNum
    {
        get
        {
            return Ticket.Count;
        }
    }
    public int ShopNum
    {
        get
        {
            return R_ShopItemList.Count;
        }
    }
    public List<R_ShopItem> _shopItem { get { return R_ShopItemList; } }
    public List<R_GameInfomation> TicketList { get { return Ticket; } } 
    public R_RouletteData[] GetRouletteReward()
    {
        return TableData.GetList<R_RouletteData>().ToArray();
    }
    public byte GetRouletteCold()        
    {
        return R_Lv.GetCold(PlayerControl.CurrentControl.PlayerData.Lv);
    }
    public void SETRoulTime(DateTime dt)
    {
        // getColdTime measures the cooldown against this moment, which is cold hours for the
        // current level after dt.
        NextRoul = dt.AddHours(R_Lv.GetCold(PlayerControl.CurrentControl.PlayerData.Lv));
    }
    public int getColdTime
    {
        get
        {
            if (NextRoul > PlayerControl.CurrentControl.ServerTime)
            {
                TimeSpan dt = NextRoul - PlayerControl.CurrentControl.ServerTime;
                // Caps the remaining time at the level's cold hours in seconds. With a cold value
                // of 2 and NextRoul three hours ahead, it returns 7200 rather than 10800.
                return dt.TotalSeconds > 3600 * GetRouletteCold() ? 3600 * GetRouletteCold() : (int)dt.TotalSeconds;
            }
            return 0;
        }
    }
    public int rewardIndex
    {
        get
        {
            return rewardIdx;
        }
        set
        {
            rewardIdx = value;
        }
    }
    
    #region[Tivket]    
    /// <summary>
    /// Splits the day at 6, 12 and 18 o'clock and checks a different sign mark in each part, so one
    /// ticket can be claimed four times a day. A time of exactly 6:00 matches the first branch, and
    /// 13:30 checks TicketMarkC3. Idx must be below TicketKindNum.
    /// </summary>
    public bool HasGetTicket(int Idx)
    {
        DateTime dt = PlayerControl.CurrentControl.ServerTime;        
        DateTime tStar = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);
        DateTime tNoon = new DateTime(dt.Year, dt.Month, dt.Day, 6, 0, 0);
        DateTime tPM = new DateTime(dt.Year, dt.Month, dt.Day, 12, 0, 0);
        DateTime tEve = new DateTime(dt.Year, dt.Month, dt.Day, 18, 0, 0);
        if (dt >= tStar && dt <= tNoon)
        {
            return PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(Ticket[Idx].TicketMarkC);
        }
        else if (dt >= tNoon && dt <= tPM)
        {
            return PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(Ticket[Idx].TicketMarkC2);
        }
        else if (dt >= tPM && dt <= tEve)
        {
            return PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(Ticket[Idx].TicketMarkC3);
        }
        else
        {
            return PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(Ticket[Idx].TicketMarkC4);
        }        
    }
    /// <summary>
    /// Only sends the request by Index. RcvTicket later clears NowTicket and reruns CheckTicket.
    /// </summary>
    public void GetTicket(R_GameInfomation idata)
    {
        NowTicket = idata;
        PlayerControl.CurrentControl.Send_GetTicket(NowTicket.Index);
    }
    public void RcvTicket()
    {
        MessageDialog.ShowFloatText(Message_132);
        NowTicket = null;
        CheckTicket();
    }
    #endregion
    #region[ShopItem]
    /// <summary>
    /// The outcome arrives through the SuccessEvent and FailEvent handlers subscribed in Init.
    /// </summary>
    public void BuyShopItem(string itemMsg)
    {
        IAP.m_Self.PurchaseProduct(itemMsg);        
    }
    private void Success()
    {
        MessageDialog.ShowFloatText(Message_134);
    }
    private void Fail()
    {
        MessageDialog.ShowFloatText(IAP.ErrMsg);
    }
    #endregion
    #region[Message]
    void IGameListener.OnMessage(int observer)
    {
        switch (observer)
        {
            case (int)ClientObserver.GSTimeUpdate:
                // The refresh runs before the check so that HasGetTicket indexes the current
                // Ticket list.
                ListReflash();
                CheckTicket();
                break;
        }
    }
    #endregion
}
