/*
 * Holds the logged-in player's profile, currencies, level and app-install flags. Update fills it
 * in one pass from a PlayerLoginData result. Some getters derive their values instead of returning
 * a field: name and phone are hidden until the phone is tied, the alias falls back to the Facebook
 * name, and city, star sign, max experience and title image come from lookup tables by stored ID.
 * Facebook ID and name are read live from FacebookClient on each access. Collections such as mail
 * lists, the item bag and the sign tables are created with the object and kept for its lifetime.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerData
{
    /// <summary>
    /// The card ID has only a getter, so Update is the only way it changes.
    /// </summary>
    private uint _CardID;
    private string _Name;
    private byte _Gender;
    private byte _CityID;
    private string _AliasName;
    private string _PhoneNumber;
    private byte _Age;

    private R_Date _Birth = new R_Date();
    private byte _Star;
    private uint _Meili;
    private uint _Fans;
    private uint _Tracks;
    private uint _Gifts;
    private uint _CardGamePassword;

    private uint _Diamond;
    private ulong _Gold;
    private uint _StarPoint;
    private ulong _StarBankNote;

    private ushort _Lv;
    private uint _Exp;
    private ushort _TitleID;
    private string _Introduction;
    private bool _IsApplied;

    private byte _SignUpSstate;
    private ushort _DollID;
    private Texture2D _PersonalImage;

    private string _FacebookUserID;
    private string _FacebookUserName;

    private bool _PhoneIsTied;

    private byte _LoginWay;

    private byte _DownloadAppValue;
    private byte _HasAppValue;

    public bool IsBuyOpen;

    public byte DepositBonus;

    public bool IsDoorOpen;
    public byte ServerNo;
    public byte ServerFlow;


    public List<MailItem> MailList = new List<MailItem>();
    public List<MailNoticeItem> MailNoticeList = new List<MailNoticeItem>();

    /// <summary>
    /// The sign tables are built with fixed capacities passed to their constructors.
    /// </summary>
    public StaticSign DollSign = new StaticSign(125);
    public ItemBag ItemBag = new ItemBag();
    public StaticSign StaticSign = new StaticSign(500);
    public StaticSignCount StaticSignCount = new StaticSignCount(4000);

    public byte LoginWay
    {
        get { return _LoginWay; }
        set { _LoginWay = value; }
    }

    public uint CardID
    {
        get { return _CardID; }
    }
    public string Name
    {
        get
        {
            // Until the phone is tied, the stored name is kept but reported as empty.
            if (PhoneIsTied)
            {
                return _Name;
            }
            else
            {
                return string.Empty;
            }
        }
        set { _Name = value; }
    }
    public byte Gender
    {
        get { return _Gender; }
        set { _Gender = value; }
    }
    public byte CityID
    {
        get { return _CityID; }
        set { _CityID = value; }
    }
    public string CityName
    {
        get { return CStr.CityName[_CityID]; }
    }
    public string AliasName
    {
        // A null or empty alias falls back to the Facebook user name from FacebookClient.
        get { return string.IsNullOrEmpty(_AliasName) ? FacebookUserName : _AliasName; }
        set { _AliasName = value; }
    }
    public string PhoneNumber
    {
        get
        {
            if (PhoneIsTied)
            {
                return _PhoneNumber;
            }
            else
            {
                return string.Empty;
            }
        }
        set { _PhoneNumber = value; }
    }
    public byte Age
    {
        get { return _Age; }
        set { _Age = value; }
    }
    public R_Date Birth
    {
        // The getter hands out the same R_Date instance that Update writes into field by field, so
        // callers holding it see later updates.
        get { return _Birth; }
    }
    public byte Star
    {
        get { return _Star; }
        set { _Star = value; }
    }
    public string StarName
    {
        get { return CStr.StarName[_Star]; }
    }
    public uint Meili
    {
        set { _Meili = value; }
        get { return _Meili; }
    }
    public uint Fans
    {
        set { _Fans = value; }
        get { return _Fans; }
    }
    public uint Tracks
    {
        set { _Tracks = value; }
        get { return _Tracks; }
    }
    public uint Gifts
    {
        set { _Gifts = value; }
        get { return _Gifts; }
    }
    public uint CardGamePassword
    {
        get { return _CardGamePassword; }
        set { _CardGamePassword = value; }
    }
    public ushort Lv
    {
        get { return _Lv; }
        set { _Lv = value; }
    }
    public uint Exp
    {
        get { return _Exp; }
        set { _Exp = value; }
    }
    public uint MaxExp
    {
        // Computed on each read from the level table for the current level, not stored.
        get { return R_Lv.GetExp(_Lv); }
    }
    public ushort TitleID
    {
        get { return _TitleID; }
        set { _TitleID = value; }
    }
    public string TitleImage
    {
        get { return R_Title.GetImage(_TitleID); }
    }
    public string Introduction
    {
        get { return _Introduction; }
        set { _Introduction = value; }
    }
    public bool PhoneIsTied
    {
        get { return _PhoneIsTied; }
        set { _PhoneIsTied = value; }
    }
    public Texture2D PersonalImage
    {
        set { _PersonalImage = value; }
        get { return _PersonalImage; }
    }

    /// <summary>
    /// Reports the first of bits 0, 1, 2 that is set in the raw byte as 1, 2 or 3; with none set it
    /// returns 3. Example: raw 6 (bits 1 and 2) gives 2. The setter stores the raw byte unchanged.
    /// </summary>
    public byte DownloadAppValue
    {
        get
        {
            int tempCount = 3;
            byte[] tempBit = { 0, 1, 2 };
            byte[] tempReturn = { 1, 2, 3 };
            for (int i = 0; i < tempCount; i++)
            {
                if (CommonFunction.GetBit(_DownloadAppValue, tempBit[i]))
                {
                    return tempReturn[i];
                }
            }
            return 3;
        }
        set
        {
            _DownloadAppValue = value;
        }
    }

    public byte HasAppValue
    {
        get
        {
            // The raw byte is read as an InstallStateType. The two states for each app (get and
            // once-get) collapse to 1, 2 or 3, and any other value gives 0. The setter stores the
            // raw byte unchanged.
            switch ((InstallStateType)_HasAppValue)
            {
                case InstallStateType.GetA_App_Android:
                case InstallStateType.OnceGetA_App_Android:
                    return 1;
                case InstallStateType.GetB_App_Android:
                case InstallStateType.OnceGetB_App_Android:
                    return 2;
                case InstallStateType.GetC_App_Android:
                case InstallStateType.OnceGetC_App_Android:
                    return 3;
                default: return 0;
            }
        }
        set
        {
            _HasAppValue = value;
        }
    }

    public string FacebookUserID
    {
        // Not backed by the private field: each read goes to FacebookClient.
        get { return FacebookClient.UserId; }
    }
    public string FacebookUserName
    {
        get { return FacebookClient.UserName; }
    }

    public void Update(PlayerLoginData result)
    {
        _LoginWay = result.LoginWay;

        _CardID = result.CardID;
        _Name = result.Name;
        _Gender = result.Gender;
        _CityID = result.CityID;
        _AliasName = result.AliasName;
        _PhoneNumber = result.PhoneNumber;
        _Age = result.Age;
        _Birth.Year = result.Birth.Year;
        _Birth.Month = result.Birth.Month;
        _Birth.Day = result.Birth.Day;
        _Star = result.Star;
        _Meili = result.Meili;
        _Fans = result.Fans;
        _Tracks = result.Tracks;
        _Gifts = result.Gifts;
        _Diamond = result.Diamond;
        _Gold = result.Gold;
        _StarPoint = result.StarPoint;
        _StarBankNote = result.StarBankNote;
        _Lv = result.Lv;
        _Exp = result.Exp;
        _TitleID = result.TitleID;
        _Introduction = result.Introduction;
        _PhoneIsTied = result.PhoneIsTied;
        _DownloadAppValue = result.DownloadAppValue;
        _HasAppValue = result.HasAppValue;
        // Shares the card ID with ImageManageExtension so its image handling is keyed to this
        // player after login.
        ImageManageExtension.PlayerCardID = _CardID;
    }

    public static byte GetStar(byte month, byte day)
    {
        if (1 <= month && month <= 12 && 1 <= day && day <= 31)
        {
            // Packs the date as month*100 + day so the sign ranges become plain integer intervals.
            // Example: March 25 is 325, which lies in [321, 420) and gives 3. December 25 (1225)
            // and January 10 (110) both fall in the wrapped range and give 12. Out-of-range months
            // or days give 0.
            int tDate = month * 100 + day;
            if (121 <= tDate && tDate < 220) return 1;
            else if (220 <= tDate && tDate < 321) return 2;
            else if (321 <= tDate && tDate < 420) return 3;
            else if (420 <= tDate && tDate < 521) return 4;
            else if (521 <= tDate && tDate < 622) return 5;
            else if (622 <= tDate && tDate < 723) return 6;
            else if (723 <= tDate && tDate < 823) return 7;
            else if (823 <= tDate && tDate < 923) return 8;
            else if (923 <= tDate && tDate < 1024) return 9;
            else if (1024 <= tDate && tDate < 1122) return 10;
            else if (1122 <= tDate && tDate < 1221) return 11;
            else if ((1221 <= tDate && tDate <= 1231) || (101 <= tDate && tDate < 121)) return 12;
        }
        return 0;
    }

    public uint Diamond
    {
        get { return _Diamond; }
        set { _Diamond = value; }
    }

    public ulong Gold
    {
        get { return _Gold; }
        set { _Gold = value; }
    }

    public uint StarPoint
    {
        get { return _StarPoint; }
        set { _StarPoint = value; }
    }

    public ulong StarBankNote
    {
        get { return _StarBankNote; }
        set { _StarBankNote = value; }
    }

    public uint LoginNum
    {
        // The login count is read from slot 1 of the counting sign table, not from its own field.
        get { return StaticSignCount.GetCount(1); }
    }

    public bool IsApplied
    {
        get { return _IsApplied; }
        set { _IsApplied = value; }
    }

    public byte SignUpState
    {
        get { return _SignUpSstate; }
        set { _SignUpSstate = value; }
    }

    public ushort DollID
    {
        get { return _DollID; }
        set
        {
            // Zero is coerced to 1, so the stored doll ID is never 0 once set through this
            // property.
            if (value == 0)
                value = 1;
            _DollID = value;
        }
    }
}
