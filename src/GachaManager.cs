/*
 * Drives a capsule-machine screen. It holds the machine and prize tables read from TableData,
 * tracks the shown machine through index, fills the GashaponUI view for it, checks and sends pull
 * requests, and stages the reveal of the items a pull returns. SetData reads GachaList[index],
 * caches its sale status in ShowUnGet and sets the countdown that the ITimerProcess callbacks tick
 * while Open has this object registered with TimerScaleManager. After SetGetItem stores the drawn
 * item numbers, the flags ShowTime, ShowGift and ShowEnd and three timestamps form a small state
 * machine. GashaponUI.Update polls it each frame to step through ShowGeift and ShowGetItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GachaManager : ITimerProcess
{
    private GashaponUI _UI;
    private static GachaManager _instance; 
    /// <summary>
    /// Indexed by PriceKind - 1, like the three arrays below; the entry is appended to the price in
    /// the confirmation text built in Check_Status.
    /// </summary>
    string[] MachineString = new string[3] {"金幣", "鑽石", "星點"};
    /// <summary>
    /// Sprite name for the machine image, loaded in SetData.
    /// </summary>
    string[] MachineKind = new string[3] {"T_007", "T_019", "T_017"};
    /// <summary>
    /// Sprite name for the currency icon on both price buttons.
    /// </summary>
    string[] PriceKind = new string[3] {"com_bk_037", "com_bk_038", "com_bk_085"};
    /// <summary>
    /// Hex colour put inside a rich-text color tag around the prices. PriceKind 1, 2 and 3 pick
    /// entries 0, 1 and 2, so any other PriceKind throws IndexOutOfRangeException here and in the
    /// arrays above.
    /// </summary>
    string[] ColorKind = new string[3] {"FFF096FF", "78F0FFFF", "FF7287FF"};
    private PlayerData _player;
    /// <summary>
    /// Machine record last shown by SetData; ActiveRunning reads its times.
    /// </summary>
    private R_Gacha data;
    /// <summary>
    /// Scratch record for the prize loop in SetData; _item plays the same role in ShowGetItem.
    /// </summary>
    private R_GachaContent item;
    private R_GachaContent _item;
    /// <summary>
    /// Position of the shown machine in GachaList; Btn_L and Btn_R keep it within 0 to GachaNum -
    /// 1.
    /// </summary>
    public int index;
    /// <summary>
    /// Drawn item numbers, each a 1-based position in ItemList, so number 5 is read as ItemList[4].
    /// SetGetItem replaces this array with the one it is given.
    /// </summary>
    private ushort[] GetItemNo = new ushort[11];
    /// <summary>
    /// Time at which the draw animation ends and GashaponUI.Update calls ShowGeift.
    /// </summary>
    public System.DateTime _GetTime = System.DateTime.MinValue;
    /// <summary>
    /// Time at which the prize panel moves on from ShowGeift to ShowGetItem.
    /// </summary>
    public System.DateTime _GiftTime = System.DateTime.MinValue;
    /// <summary>
    /// Time after which GashaponUI.Update clicks BtnPanel by itself during a multi-item reveal;
    /// MinValue means at once.
    /// </summary>
    public System.DateTime _AutoClick = System.DateTime.MinValue;
    /// <summary>
    /// Number of items in the last pull, as given to SetGetItem.
    /// </summary>
    public byte GetNum;
    /// <summary>
    /// Count of drawn items revealed so far; it equals GetNum once all are shown or skipped.
    /// </summary>
    public byte GiftNum;
    /// <summary>
    /// True from SetGetItem until ShowGetItem or BtnReceive clears it; while set, navigation, new
    /// pulls and GoBack are ignored.
    /// </summary>
    public bool ShowTime;
    /// <summary>
    /// True between ShowGeift and the next ShowGetItem.
    /// </summary>
    public bool ShowGift;
    /// <summary>
    /// Set when the last single reveal of a multi-item pull is shown, so Update can move on to the
    /// full grid.
    /// </summary>
    public bool ShowEnd;
    /// <summary>
    /// Cached ActiveStatus value of the shown machine, written by SetData; Check_Status refuses
    /// pulls when it is Close or NotOpen.
    /// </summary>
    private int ShowUnGet = 1;
    /// <summary>
    /// SetData's switch handles 0, 1 and 2 directly, and Close (3) through its default case.
    /// </summary>
    private enum ActiveStatus : int
    {
        NotLimitTime = 0, //無限期商品
        Running = 1, //進行中
        NotOpen = 2, //尚未開始
        Close = 3 //已結束
    }

    /// <summary>
    /// Machine records in table order; index points into this list.
    /// </summary>
    private List<R_Gacha> R_GachaList = new List<R_Gacha>();
    /// <summary>
    /// Every prize record. A machine owns the inclusive range StarItemID..EndItemID, read at
    /// positions ID - 1.
    /// </summary>
    private List<R_GachaContent> R_ItemList = new List<R_GachaContent>();
    /// <summary>
    /// Prizes of the shown machine for the full-list panel, filled by SetG_List and cleared by
    /// GashaponUI.GoBack.
    /// </summary>
    public List<R_GachaContent> R_List = new List<R_GachaContent>();
    
    /// <summary>
    /// Private, so instances come only through Instance; the tables are read once here.
    /// </summary>
    private GachaManager()
    {
        Init();
    }

    /// <summary>
    /// Creates the shared instance on first access.
    /// </summary>
    public static GachaManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GachaManager();
            }
            return _instance;
        }
    }

    private void Init()
    {
        R_GachaList = TableData.GetList<R_Gacha>();
        R_ItemList = TableData.GetList<R_GachaContent>();
    }

    /// <summary>
    /// Notifies the server, caches the GashaponUI controller on the first call, and registers for
    /// timer callbacks so the countdown ticks while the screen is open.
    /// </summary>
    public void Open()
    {
        PlayerControl.CurrentControl.Send_OpenGacha();
        if (!_UI)
        {
            _UI = UIStation.Class<GashaponUI>();
        }
        UnitySingletonPersistent<TimerScaleManager>.Instance.AddProcess(this);
    }

    /// <summary>
    /// Reverses Open: notifies the server and stops the timer callbacks; _UI stays cached.
    /// </summary>
    public void Close()
    {
        PlayerControl.CurrentControl.Send_CloseGacha();
        UnitySingletonPersistent<TimerScaleManager>.Instance.RemoveProcess(this);
    }

    /// <summary>
    /// Orders machines by PriceKind ascending, in the shape List.Sort expects.
    /// </summary>
    public int SortIndex(R_Gacha a, R_Gacha b)
    {
        return a.PriceKind.CompareTo(b.PriceKind);
    }

    public int GachaNum
    {
        get { return R_GachaList.Count; }
    }
    
    public List<R_Gacha> GachaList
    {
        get { return R_GachaList; }
    }

    public int ContenNum
    {
        get { return R_ItemList.Count; }
    }

    public List<R_GachaContent> ItemList
    {
        get { return R_ItemList; }
    }

    /// <summary>
    /// Titles the list panel with the machine name, copies its prize range into R_List and asks the
    /// server for the machine's info. With StarItemID 3 and EndItemID 5 it adds ItemList[2], [3]
    /// and [4].
    /// </summary>
    public void SetG_List()
    {
        _UI._View.UIName.text = GachaList[index].Name;
        R_List.Clear();
        for (int j = R_GachaList[index].StarItemID; j <= R_GachaList[index].EndItemID; j++)
        {
            R_List.Add(R_ItemList[j-1]);
        }
        PlayerControl.CurrentControl.Send_GetGachaInfo(GachaList[index].No);
    }

    /// <summary>
    /// Redraws the machine panel for GachaList[index]: status, images, prices, remaining amount, up
    /// to seven featured prizes and the countdown. It must run before Check_Status for the shown
    /// machine, because Check_Status uses the status cached here.
    /// </summary>
    public void SetData()
    {
        data = GachaList[index];
        ShowUnGet = ActiveRunning();

        _UI._View.Name.text = data.Name;
        ImageManageExtension.LoadSprite(_UI._View.AD, data.PicName);
        ImageManageExtension.LoadSprite(_UI._View.Machine, MachineKind[data.PriceKind - 1]);
        ImageManageExtension.LoadSprite(_UI._View.CostOne_Icon, PriceKind[data.PriceKind - 1]);
        ImageManageExtension.LoadSprite(_UI._View.CostTen_Icon, PriceKind[data.PriceKind - 1]);

        _UI._View.CostOne_Money.text = string.Format("<color=#{0}>{1}</color>", ColorKind[data.PriceKind - 1], data.Price.ToString());
        // Arrow buttons are hidden at the ends of the list; with three machines, index 0 shows
        // only the right arrow and index 2 only the left.
        _UI._View.Btn_L.gameObject.SetActive(index == 0 ? false : true);
        _UI._View.Btn_R.gameObject.SetActive(index == GachaNum - 1 ? false : true);

        // The ten-pull price is ten times the single price, so 150 becomes 1500.
        int Price = data.Price * 10;
        _UI._View.CostTen_Money.text = string.Format("<color=#{0}>{1}</color>", ColorKind[data.PriceKind - 1], Price.ToString());
        _UI._View.Amount.text = string.Format(R_String.Get(622), data.Amount);

        // Clears all seven featured slots first, so slots this machine doesn't use stay hidden.
        for (int i = 0; i < 7; i++)
        {
            _UI._View.G_Items[i].gameObject.SetActive(false);
        }

        for (int j = data.StarItemID; j <= data.EndItemID; j++)
        {
            item = ItemList[j-1];
            // FlagshipIdx 0 means not featured, 1 to 7 pick slot FlagshipIdx - 1, and larger
            // values are skipped.
            if (item.FlagshipIdx > 7)
                continue;
            if (item.FlagshipIdx != 0)
            {
                _UI._View.G_Items[item.FlagshipIdx - 1].gameObject.SetActive(true);
                // Kind 3 with ItemNo up to 3500 uses the doll image; everything else uses the
                // plain picture, and the unused image is hidden.
                if (item.Kind == 3 && item.ItemNo <= 3500)
                {
                    _UI._View.G_ItemPic[item.FlagshipIdx - 1].gameObject.SetActive(false);
                    _UI._View.G_ItemDoll[item.FlagshipIdx - 1].gameObject.SetActive(true);
                    ImageManageExtension.LoadSprite(_UI._View.G_ItemDoll[item.FlagshipIdx - 1], item.PicName);
                }
                else
                {
                    _UI._View.G_ItemDoll[item.FlagshipIdx - 1].gameObject.SetActive(false);
                    _UI._View.G_ItemPic[item.FlagshipIdx - 1].gameObject.SetActive(true);
                    ImageManageExtension.LoadSprite(_UI._View.G_ItemPic[item.FlagshipIdx - 1], item.PicName);
                }
                _UI._View.G_ItemText[item.FlagshipIdx - 1].text = string.Format(R_String.Get(623), item.TotalNumber);
            }
        }

        // Running counts down to EndTime and NotOpen to StartTime, both as whole seconds from the
        // local clock at this moment, and OnSecond ticks them. A zero total stops the ticking, so
        // unlimited and closed machines show fixed text instead.
        switch (ShowUnGet)
        {
            case 1:
                _TotalSecond = (int)(data.EndTime - DateTime.Now).TotalSeconds;
                ColdText = "剩餘時間：";
                _UI._View.ColdTime.color = Color.white;
                break;
            case 2:
                _TotalSecond = (int)(data.StartTime - DateTime.Now).TotalSeconds;
                ColdText = "即將開始：";
                _UI._View.ColdTime.color = Color.gray;
                break;
            case 0:
                _TotalSecond = 0;
                ColdText = string.Empty;
                _UI._View.ColdTime.text = string.Empty;
                break;
            default:
                _TotalSecond = 0;
                ColdText = string.Empty;
                _UI._View.ColdTime.text = R_String.Get(627);
                _UI._View.ColdTime.color = Color.red;
                break;
        }
    }

    /// <summary>
    /// Steps to the next machine unless a pull is animating or this is the last one.
    /// </summary>
    public void Btn_R()
    {
        if (ShowTime) return;

        if (index < GachaNum - 1)
        {
            index++;
            SetData();
        }
    }

    /// <summary>
    /// Steps to the previous machine unless a pull is animating or this is the first one.
    /// </summary>
    public void Btn_L()
    {
        if (ShowTime) return;
        
        if (index > 0)
        {
            index--;
            SetData();
        }
    }

    /// <summary>
    /// Checks and sends a pull. res picks the request: 0 is one pull with a confirm dialog, 1 one
    /// pull without, 2 ten pulls with a confirm dialog, 3 ten pulls without. Checks run in this
    /// order: machine closed, not yet open, sold out, too few left, not enough of the machine's
    /// currency. Each failure shows a message and stops.
    /// </summary>
    public void Check_Status(byte res)
    {
        if (ShowTime) return;
        // Stops the idle machine animation and light as soon as a pull is tried.
        _UI._View.eu_039.enabled = false;
        _UI._View.Light_eu_040.SetActive(false);

        if (ShowUnGet == (int)ActiveStatus.Close)
        {
            MessageDialog.Show(334);
            return;
        }
        if (ShowUnGet == (int)ActiveStatus.NotOpen)
        {
            MessageDialog.Show(339);
            return;
        }
        if (GachaList[index].Amount == 0)
        {
            MessageDialog.Show(333);
            return;
        }

        _player = PlayerControl.CurrentControl.PlayerData;
        byte _Num = 1;
        byte _PriceKind = GachaList[index].PriceKind;
        ushort _Price = GachaList[index].Price;
        if (res > 1)
        {
            _Num = 10;
            if (GachaList[index].Amount < 1)
            {
                MessageDialog.Show(332);
                return;
            }
        }
        // Total cost; price 150 with res 2 gives 1500.
        _Price = (ushort)(GachaList[index].Price * _Num);

        if (GachaList[index].Amount < _Num)
        {
            MessageDialog.Show(332);
            return;
        }

        // Each shortage dialog's callback opens the screen for getting that currency; for gold,
        // the total price is passed to the exchange screen.
        if (_PriceKind == 1 && _player.Gold < _Price)
        {
            MessageDialog.Show(112, null, () =>
            {
                ExchangeUI _exchange = UIStation.Class<ExchangeUI>();
                _exchange.SetShow(_Price);
            });
            return;
        }
        if (_PriceKind == 2 && _player.Diamond < _Price)
        {
            MessageDialog.Show(331, null, () =>
            {
                UIStation.Class<ShopTicketUI>().Show();
            });
            return;
        }
        if (_PriceKind == 3 && _player.StarPoint < _Price)
        {
            MessageDialog.Show(340, null, () =>
            {
                UIStation.Class<JalnoNorUI>().Show();
            });
            return;
        }

        // The confirm dialog's single argument: the total cost followed by the currency name for
        // PriceKind.
        string[] _RankArr = new string[1] { string.Format("{0}{1}", _Price, MachineString[_PriceKind - 1]) };
        switch (res)
        {
            case 0:
                MessageDialog.Show(335, (byte)_RankArr.Length, _RankArr, null, () =>
                {
                    PlayerControl.CurrentControl.Send_OpenGaacha(GachaList[index].No, 1);
                });
                return;
            case 1:
                PlayerControl.CurrentControl.Send_OpenGaacha(GachaList[index].No, 1);
                break;
            case 2:
                MessageDialog.Show(336, (byte)_RankArr.Length, _RankArr, null, () =>
                {
                    PlayerControl.CurrentControl.Send_OpenGaacha(GachaList[index].No, 10);
                });
                return;
            case 3:
                PlayerControl.CurrentControl.Send_OpenGaacha(GachaList[index].No, 10);
                break;
        }
    }

    /// <summary>
    /// Starts the reveal of a pull's result. It stores the count and item numbers, ends the draw
    /// animation 1.6 s from now for one item or 3.2 s otherwise, resets the reveal counters, hides
    /// earlier result panels and plays the matching sound. GashaponUI.Update calls ShowGeift once
    /// _GetTime passes.
    /// </summary>
    public void SetGetItem(byte Num, ushort[] itemNoArr)
    {
        GetNum = Num;
        GetItemNo = itemNoArr;
        if (Num == 1)
        {
            _GetTime = System.DateTime.Now.AddSeconds(1.6);
        }
        else
        {
            _GetTime = System.DateTime.Now.AddSeconds(3.2);
        }

        ShowTime = true;
        ShowGift = false;
        GiftNum = 0;

        _UI._View.G_Get.SetActive(false);
        _UI._View.GetOne.SetActive(false);
        _UI._View.GetTen.SetActive(false);
        _UI._View.BtnSkip.gameObject.SetActive(false);
        _UI._View.Light_eu_040.SetActive(false);
        _UI._View.eu_039.enabled = true;

        if (Num == 1)
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundGacha);
        }
        else
        {
            AudioClipManager.Instance.PlaySound(GlobalConst.soundGacha2);
        }
    }

    /// <summary>
    /// Shows the prize panel with light and sound and sets it to move on to ShowGetItem in 2 s. The
    /// skip button appears while items remain unrevealed.
    /// </summary>
    public void ShowGeift()
    {
        _UI._View.eu_039.enabled = false;
        _UI._View.G_Get.SetActive(true);
        ShowGift = true;
        _GiftTime = System.DateTime.Now.AddSeconds(2.0);
        _UI._View.Light_eu_040.SetActive(true);
        AudioClipManager.Instance.PlaySound(GlobalConst.soundAward2);

        if (GetNum != GiftNum)
        {
            _UI._View.BtnSkip.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shows results in one of three ways. A single pull shows its one item. A larger pull with
    /// items left shows item GiftNum alone, advances GiftNum, sets ShowEnd after the last one and
    /// sets _AutoClick 2.5 s ahead so Update returns to ShowGeift for the next item. Once GiftNum
    /// equals GetNum, all items show in the ten-slot grid. With GetNum 10, items 0 to 9 thus appear
    /// one by one, then the grid.
    /// </summary>
    public void ShowGetItem()
    {
        ShowTime = false;
        ShowGift = false;
        ShowEnd = false;
        _AutoClick = System.DateTime.MinValue;

        _UI._View.BtnSkip.gameObject.SetActive(false);
        _UI._View.BtnOne_Repeat.gameObject.SetActive(true);
        _UI._View.BtnOne_Receive.gameObject.SetActive(true);
        _UI._View.Light_eu_040.SetActive(false);
        AudioClipManager.Instance.PlaySound(GlobalConst.soundAward);

        // Items not yet in the player's DollSign set get the new badge.
        StaticSign _sign = PlayerControl.CurrentControl.PlayerData.DollSign;
        if (GetNum == 1)
        {
            _UI._View.GetOne.SetActive(true);
            _UI._View.GetTen.SetActive(false);

            _item = ItemList[GetItemNo[0] - 1];
            _UI._View.O_New.gameObject.SetActive(false);
            // A nonzero ItemNo up to 3500 shows as a doll with two lights; others show as a plain
            // picture.
            if (_item.ItemNo != 0 && _item.ItemNo <= 3500)
            {
                _UI._View.O_Pic.gameObject.SetActive(false);
                _UI._View.O_Light[0].gameObject.SetActive(true);
                _UI._View.O_Light[1].gameObject.SetActive(true);
                _UI._View.O_Doll.gameObject.SetActive(true);
                ImageManageExtension.LoadSprite(_UI._View.O_Doll, _item.PicName);
                if (!_sign.HasSign(_item.ItemNo))
                {
                    _UI._View.O_New.gameObject.SetActive(true);
                }
            }
            else
            {
                _UI._View.O_Doll.gameObject.SetActive(false);
                _UI._View.O_Light[0].gameObject.SetActive(false);
                _UI._View.O_Light[1].gameObject.SetActive(false);
                _UI._View.O_Pic.gameObject.SetActive(true);
                ImageManageExtension.LoadSprite(_UI._View.O_Pic, _item.PicName);
            }
            _UI._View.O_Name.text = _item.ItemName;
        }
        else if (GetNum != GiftNum)
        {
            _UI._View.GetOne.SetActive(true);
            _UI._View.GetTen.SetActive(false);

            _item = ItemList[GetItemNo[GiftNum] - 1];
            _UI._View.O_New.gameObject.SetActive(false);
            if (_item.ItemNo != 0 && _item.ItemNo <= 3500)
            {
                _UI._View.O_Pic.gameObject.SetActive(false);
                _UI._View.O_Light[0].gameObject.SetActive(true);
                _UI._View.O_Light[1].gameObject.SetActive(true);
                _UI._View.O_Doll.gameObject.SetActive(true);
                ImageManageExtension.LoadSprite(_UI._View.O_Doll, _item.PicName);
                if (!_sign.HasSign(_item.ItemNo))
                {
                    _UI._View.O_New.gameObject.SetActive(true);
                }
            }
            else
            {
                _UI._View.O_Doll.gameObject.SetActive(false);
                _UI._View.O_Light[0].gameObject.SetActive(false);
                _UI._View.O_Light[1].gameObject.SetActive(false);
                _UI._View.O_Pic.gameObject.SetActive(true);
                ImageManageExtension.LoadSprite(_UI._View.O_Pic, _item.PicName);
            }
            _UI._View.O_Name.text = _item.ItemName;

            GiftNum++;

            if (GetNum == GiftNum)
            {
                ShowEnd = true;
            }
            _AutoClick = System.DateTime.Now.AddSeconds(2.5);
            _UI._View.BtnSkip.gameObject.SetActive(true);
            _UI._View.BtnOne_Repeat.gameObject.SetActive(false);
            _UI._View.BtnOne_Receive.gameObject.SetActive(false);
        }
        else
        {
            _UI._View.GetOne.SetActive(false);
            _UI._View.GetTen.SetActive(true);
            // Slot i shows GetItemNo[i]; the view has eleven slots.
            for (int i = 0; i < GetNum; i++)
            {
                _item = ItemList[GetItemNo[i] - 1];
                _UI._View.T_New[i].gameObject.SetActive(false);
                if (_item.ItemNo != 0 && _item.ItemNo <= 3500)
                {
                    _UI._View.T_Pic[i].gameObject.SetActive(false);
                    _UI._View.T_Doll[i].gameObject.SetActive(true);
                    ImageManageExtension.LoadSprite(_UI._View.T_Doll[i], _item.PicName);
                    if (!_sign.HasSign(_item.ItemNo))
                    {
                        _UI._View.T_New[i].gameObject.SetActive(true);
                    }
                }
                else
                {
                    _UI._View.T_Doll[i].gameObject.SetActive(false);
                    _UI._View.T_Pic[i].gameObject.SetActive(true);
                    ImageManageExtension.LoadSprite(_UI._View.T_Pic[i], _item.PicName);
                }
                _UI._View.T_Name[i].text = _item.ItemName;
            }
            GiftNum = GetNum;
        }
    }

    /// <summary>
    /// Classifies the shown machine against server time. LimitTimeIsOpen 0 means no time limit;
    /// otherwise it is NotOpen before StartTime, Close after EndTime and Running in between. data
    /// must be set first, as SetData does.
    /// </summary>
    private int ActiveRunning()
    {
        DateTime now = PlayerControl.CurrentControl.ServerTime;

        if (data.LimitTimeIsOpen == 0)
        {
            return (int)ActiveStatus.NotLimitTime;
        }

        if (data.StartTime > now)
        {
            return (int)ActiveStatus.NotOpen;//尚未開始
        }

        if (data.EndTime < now)
        {
            return (int)ActiveStatus.Close;//已結束
        }

        return (int)ActiveStatus.Running;
    }

    #region interface

    /// <summary>
    /// Draws the first countdown text. The seconds are split into days, hours, minutes and seconds,
    /// so 90061 gives 1 day, 1 hour, 1 minute, 1 second, each padded to two digits after ColdText.
    /// </summary>
    void ITimerProcess.OnStart()
    {
        if (_TotalSecond == 0) return;

        _day = _TotalSecond / 86400;
        _hour = _TotalSecond / 3600 % 24;
        _min = _TotalSecond % 3600 / 60;
        _sec = _TotalSecond % 60;
        _UI._View.ColdTime.text = string.Format("{0}{1:00}天{2:00}時{3:00}分{4:00}秒", ColdText, _day, _hour, _min, _sec);
    }

    /// <summary>
    /// Ticks the countdown down one second and redraws it; it stops once _TotalSecond reaches zero.
    /// </summary>
    void ITimerProcess.OnSecond()
    {
        if (_TotalSecond == 0) return;

        _TotalSecond--;
        _day = _TotalSecond / 86400;
        _hour = _TotalSecond / 3600 % 24;
        _min = _TotalSecond % 3600 / 60;
        _sec = _TotalSecond % 60;
        _UI._View.ColdTime.text = string.Format("{0}{1:00}天{2:00}時{3:00}分{4:00}秒", ColdText, _day, _hour, _min, _sec);
    }

    /// <summary>
    /// Seconds left in the countdown; zero disables both timer callbacks.
    /// </summary>
    private int _TotalSecond = 0;
    private int _day = 0;
    private int _hour = 0;
    private int _min = 0;
    private int _sec = 0;
    /// <summary>
    /// Label placed before the countdown, chosen by status in SetData.
    /// </summary>
    private string ColdText;
    #endregion
}
