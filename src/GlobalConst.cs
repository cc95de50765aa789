/*
 * Gathers the game's shared settings in one class with no methods: build and server numbers,
 * screen size, Unity layer ids, unit conversions, colors, sprite and text lookup tables, sound ids
 * and protocol bytes. Const members are copied into each use site at compile time, so code in
 * another assembly must be rebuilt to see a changed value. Static readonly members are read at run
 * time, and Color and array values need that form. A few colors are instance fields, reachable
 * only through a GlobalConst object. Several arrays are parallel tables that share one kind index,
 * with slot 0 empty or default.
 */
using UnityEngine;

public class GlobalConst
{
    /// <summary>
    /// Static readonly rather than const, so other assemblies read the current string at run time
    /// instead of a copy fixed when they were compiled.
    /// </summary>
    public static readonly string URL_AT_WEB = "http://at.game.example/index.asp";
    public static readonly string URL_WEB_LOGIN = "http://www.portal.example/weblogin/at/open.aspx";
    public static readonly string Game_ID = "269";                     //遊戲ID
    public static readonly string CompanySecurityKey = "YOUR_SECURITY_KEY";              //驗證KEY
    public static readonly string DBName = "EVLALIO";                    //資料庫名稱
    public static readonly string GameType = "009";                     //遊戲種類

    public const int TAIWAN_VERSION = 1;                             //台灣配布
    public const byte SERVER_VERSION_NUM = 152;                           //1.2.0 新登入機制   //MB版本號
    public const int GAME_CURRENT_VERSION = 1;                             //配布指數(每次上版加一)

    //網路
    public const int SERVER_IP_PORT = 1536;
    public const string GAME_TITLE = "QueenChamber";

    /// <summary>
    /// Reference resolution in portrait: height over width is 1136 / 640 = 1.775.
    /// </summary>
    public const int GAME_SCREEN_WIDTH = 640;
    public const int GAME_SCREEN_HEIGHT = 1136;
    /// <summary>
    /// One distance per Unity layer index, 32 entries from 0 to 31. Nonzero values sit at indices 8
    /// to 13 (50 up to 2000), 21 and 30, and index 30 matches LAYER_ID_GAMEUNIT. Readonly fixes
    /// only the array reference, so writes to an element still go through and every reader sees
    /// them.
    /// </summary>
    static public readonly float[] LAYER_DISTANCE = new float[]{
                    0, 0, 0, 0, 0, 0, 0, 0,
                    50, 100, 150, 200, 300, 2000,
                    0, 0, 0, 0, 0, 0, 0, 50,
                    0, 0, 0, 0, 0, 0, 0, 0,
                    50, 0};


    //公司名稱 相關路徑純字母
    public const string PROJECT_COMPANY_NAME = "LorleTix";
    public const string PROJECT_PRODUCT_NAME = "希望之星";
    public const string APP_BUNDLE_ID = "com.lorletix.StarOfHope";
    public const string USER_KEYSTORE = "star-of-hope.keystore";
    public const string USER_KEY_ALIAS = "star-of-hope";

    public const int CONTROLPLAYER_MAX = 1;   //遊戲中控制的角色數
    public const int EntranceTicketsSignANDROID = 2801; // 第一次天數TicketsSign　有可能改變
    public const int EntranceTicketsSignIOS = 2802; // 第一次天數TicketsSign　有可能改變
    //API
    public const string MoneyURL = "https://payment.game.example/googleaddpoint.aspx";      //我的錢幣 呼叫www
    public const string EVLALIO_FB_URL = "https://www.facebook.com/examplefanpage/info";
    public const string EVLALIO_DownLoad_URL = "http://download.portal.example/";
    public const string GameURL = "https://play.google.com/store/apps/details?id=com.lorletix.StarOfHope";
    // 0 全平台 1 EN 2 ALL
    public const int SelectPlatform = 2;
    /// <summary>
    /// Seconds as a float; times MILLISECONDS_PER_SECOND this is 5000 ms.
    /// </summary>
    public const float CONNECT_WAIT_SECOND = 5f;

    public const string RESOURSES_START_BG = "Background/LOADING_base_01";

    //Layers  (only 0 – 7 built-in)
    public const byte LAYER_ID_DEFAULT = 0;
    public const byte LAYER_ID_TRANSPARENT_FX = 1;
    public const byte LAYER_ID_IGNORE_RAYCAST = 2;
    /// <summary>
    /// Value 3 has no entry; Unity's built-in layer names cover 0, 1, 2, 4 and 5.
    /// </summary>
    public const byte LAYER_ID_WATER = 4;
    public const byte LAYER_ID_UI = 5;

    /// <summary>
    /// A user layer; as a layer mask it is 1 &lt;&lt; 30 = 1,073,741,824, which still fits a
    /// positive int.
    /// </summary>
    public const byte LAYER_ID_GAMEUNIT = 30;

    //時間
    public const byte BITS_PER_BYTE = 8;        //單位：bit
    public const byte BITS_PER_USHORT = 16;       //單位：bit
    public const byte BITS_PER_UINT = 32;       //單位：bit
    public const byte BITS_PER_UINT64 = 64;       //單位：bit

    /// <summary>
    /// These byte and ushort constants promote to int when multiplied, so one day is 24 × 60 × 60 ×
    /// 1000 = 86,400,000 ms without overflow.
    /// </summary>
    public const ushort MILLISECONDS_PER_SECOND = 1000;     //單位：ms
    public const byte SECONDS_PER_MINUTE = 60;       //單位：秒
    public const byte MINUTES_PER_HOUR = 60;       //單位：分鐘
    public const byte HOUR_PER_DAY = 24;       //單位：小時
    /// <summary>
    /// A fixed 30-day month, so MONTHS_PER_YEAR × DAYS_PER_MONTH = 360 days, not a calendar year.
    /// </summary>
    public const byte DAYS_PER_MONTH = 30;       //單位：日
    public const byte MONTHS_PER_SEASON = 3;        //單位：月
    public const byte MONTHS_PER_YEAR = 12;       //單位：月
    public const byte SEASONS_PER_YEAR = 4;        //單位：月
    public const byte MINUTES_PER_QUARTER = 15;       //單位：分鐘 3/4小時  
    public const byte QUERTER_PER_HOUR = 4;        //單位：分鐘 3/4小時

    //距離
    public const byte CENTIMETER_PER_METER = 100;      //單位：公分
    public const float CENTIMETER_PER_INCH = 2.54f;    //單位：公分
    /// <summary>
    /// Converting with this: 25 server units × 4 = 100 cm, one CENTIMETER_PER_METER.
    /// </summary>
    public const byte CENTIMETERS_PER_SERVER_UNIT = 4;    //Server的一單位是4公分
    public const byte OBUNIT_PER_GRID = 16;       //每排OB移動單位數
    public const byte HEIGHTUNIT_PER_GRID = 32;       //每排高度單位數

    public const byte PER_PERCENT = 100;
    public const byte DISCOUNT_PERCENT = 10;
    public const int NUM_OF_SCENE_OBJECT_TYPE = 6;
    public const int MAX_NUM_OF_SAME_OBJECT = 10;
    /// <summary>
    /// Equals NUM_OF_SCENE_OBJECT_TYPE × MAX_NUM_OF_SAME_OBJECT = 6 × 10, so changing either of
    /// those without this one leaves the three out of step.
    /// </summary>
    public const int MAX_NUM_OF_SCENE_OBJECT = 60;
    //九宮格
    public readonly Color ColorOrange = new Color(255f / 255f, 159f / 255f, 88f / 255f, 1);
    /// <summary>
    /// These six colors are instance fields, not static, so they exist only on a GlobalConst
    /// object. Each channel is written as a 0–255 value over 255, e.g. 159 / 255 ≈ 0.624.
    /// </summary>
    public readonly Color ColorYellow = new Color(255f / 255f, 240f / 255f, 0f / 255f, 1);
    public readonly Color ColorLightGreen = new Color(212f / 255f, 255f / 255f, 39f / 255f, 1);
    public readonly Color ColorLightBlue = new Color(103f / 255f, 150f / 255f, 255f / 255f, 1);
    public readonly Color ColorLightPurple = new Color(187f / 255f, 142f / 255f, 255f / 255f, 1);
    public readonly Color ColorPink = new Color(255f / 255f, 168f / 255f, 252f / 255f, 1);
    /// <summary>
    /// Unity's three-argument Color constructor sets alpha to 1.
    /// </summary>
    public static readonly Color SelectionColor = new Color(0.13333334f, 0.69411767f, 0.0627451f);
    public static readonly Color ColorWhite = new Color(1, 1, 1, 1);
    public static readonly Color ColorRed = new Color(1, 45f / 255f, 45f / 255f, 1);
    public static readonly Color ColorInsideRange = new Color(28f / 255f, 255f / 255f, 235f / 255f, 1);
    /// <summary>
    /// Color.red is (1, 0, 0, 1), unlike ColorRed above, whose green and blue are 45 / 255.
    /// </summary>
    public static readonly Color ColorOutOfRange = Color.red;

    public static readonly Color HotBtnNormalColorTone = new Color(1f, 1f, 1f, 1f);
    public static readonly Color HotBtnGloomyColorTone = new Color(0.33f, 0.33f, 0.33f, 1f);

    /// <summary>
    /// Single-bit masks: entry i has only bit i set, for i from 0 to 7, so flags | Maskbits[3]
    /// turns on bit 3 (value 8).
    /// </summary>
    public static readonly byte[] Maskbits = { 0x01, 0x02, 0x04, 0x08, 0x10, 0x20, 0x40, 0x80 };
    /// <summary>
    /// Each entry is the bitwise complement of the same Maskbits entry, so flags &amp;
    /// UnMaskbits[3] clears bit 3 and keeps the other seven.
    /// </summary>
    public static readonly byte[] UnMaskbits = { 0xFE, 0xFD, 0xFB, 0xF7, 0xEf, 0xDF, 0xBF, 0x7F };
    public static readonly int[] GiftSendSound = { 7, 7, 7, 7, 8, 9, 10, 11, 12 };

    /// <summary>
    /// MissionKindName, DescLinkName, MKindWordColor and MKindBackColor each hold seven entries
    /// read by the same kind index 0 to 6, and index 0 holds 0 or white. Kinds 3 and 4 share
    /// values, as do kinds 5 and 6, except in DescLinkName, where kinds 3 to 6 all share one value.
    /// </summary>
    public static readonly ushort[] MissionKindName = { 0, 422, 423, 424, 424, 425, 425 };
    public static readonly ushort[] DescLinkName = { 0, 426, 430, 431, 431, 431, 431 };
    /// <summary>
    /// Channels below use 0–255 over 255, e.g. 158 / 255 ≈ 0.62 for red in kind 1.
    /// </summary>
    public static readonly Color[] MKindWordColor = { Color.white, new Color(158f / 255f, 1f, 208f / 255f, 1), new Color(1f, 240f / 255f, 150f / 255f, 1),
                                                           new Color(255f / 255f, 182f / 255f, 192f / 255f, 1), new Color(255f / 255f, 182f / 255f, 192f / 255f, 1),  
                                                           new Color(255f / 255f, 202f / 255f, 152f / 255f, 1), new Color(255f / 255f, 202f / 255f, 152f / 255f, 1) };
    public static readonly Color[] MKindBackColor = { Color.white, new Color(158f / 255f, 1f, 208f / 255f, 1), new Color(1f, 240f / 255f, 150f / 255f, 1),
                                                            new Color(1, 114f / 255f, 164f / 255f, 1), new Color(1, 114f / 255f, 164f / 255f, 1),
                                                            new Color(1, 177f / 255f, 77f / 255f, 1), new Color(1, 177f / 255f, 77f / 255f, 1)};

    /// <summary>
    /// Index 0 is null, so valid styles are 1 to 6, and reading index 0 yields no sprite name.
    /// </summary>
    public static readonly string[] DollStyleSprite = {null, "com_type_01", "com_type_02", "com_type_03", "com_type_04", "com_type_05", 
                                                            "com_type_06"};
    /// <summary>
    /// Same layout: null at 0 and sticker names at 1 to 10, eleven entries in all.
    /// </summary>
    public static readonly string[] StickerSprite = {null, "sticker_01_01", "sticker_01_02", "sticker_01_03", "sticker_01_04", "sticker_01_05", 
                                                          "sticker_01_06", "sticker_01_07", "sticker_01_08", "sticker_01_09","sticker_01_10" };

    public const float TIME_LEAVE_BATTLE = 6;    //離開戰鬥的時間
    public const float TIME_IDLE_RELAX = 6;    //閒置放鬆的時間

    public const float GRAVITY = 9.8f;     //標準重力常數

    /// <summary>
    /// Both caps fit an int, whose maximum is 2,147,483,647.
    /// </summary>
    public const int MAX_GOLD = 10000000;
    public const int MAX_DIAMOND = 200000000;

    /// <summary>
    /// Each uint color below has 0xFF as its top byte. Names with nine digits spell the low three
    /// bytes in decimal, e.g. Color_Ye135114000 is 0x87, 0x72, 0x00 = 135, 114, 0.
    /// </summary>
    public const uint Color_Black = 0xFF000000;
    public const uint Color_NearBlack = 0xFF28170D;
    public const uint Color_Bk059054011 = 0xFF3B360B;
    public const uint Color_Br102041000 = 0xFF662900;
    public const uint Color_Ye135114000 = 0xFF877200;
    public const uint Color_GrayWhite = 0xFFE3E3E3;
    public const uint Color_Ye239192090 = 0xFFEFC05A;
    public const uint Color_White = 0xFFFFF9E8;

    public const uint Color_Red = 0xFFFF0000;
    public const uint Color_Redlight = 0xFFF39999;
    public const uint Color_Green = 0xFF00FF00;
    public const uint Color_Blue = 0xFF0000FF;

    public const uint Color_DarkGreen = 0xFF006400;
    public const uint Color_ForestGreen = 0xFF228B22;
    public const uint Color_Gr000055044 = 0xFF00372C;
    public const uint Color_GreenOut = 0xFF030D21;
    public const uint Color_Gr027067022 = 0xFF1B4316;
    public const uint Color_GreenIn = 0xFFB3F181;
    public const uint Color_LightGreen = 0xFFB2EC0A;
    /// <summary>
    /// Names of this form repeat the full hex value, top byte included.
    /// </summary>
    public const uint Color_G0xFFC3E65A = 0xFFC3E65A;
    public const uint Color_GreenName = 0xFF81FD87;
    public const uint Color_GreenEnough = 0xFF95E591;
    public const uint Color_Gress = 0xFF6EC6A7;
    public const uint Color_Gr232255204 = 0xFFE8FFCC;
    public const uint Color_GooseYellow = 0xFFEFFCA7;
    public const uint Color_Goldenrod = 0xFFDAA520;

    public const uint Color_RedOut = 0xFF3D061C;
    public const uint Color_Rd126009000 = 0xFF7E0900;
    public const uint Color_RedIn = 0xFFFA8C8C;
    public const uint Color_Ye255240077 = 0xFFFFF04D;

    public const uint Color_Ye255243185 = 0xFFFFF3B9;
    public const uint Color_Golden = 0xFFFFF799;
    public const uint Color_Ye255247154 = 0xFFFFF79A;
    public const uint Color_Gold = 0xFFFFD700;

    public const uint Color_Yellow = 0xFFFFFF00;
    public const uint Color_Yw255255155 = 0xFFFFFF9B;
    public const uint Color_PaleYellow = 0xFFF7FD9D;
    public const uint Color_EggYellow = 0xFFFFCC00;

    public const uint Color_Yellow_01 = 0xFFFFC05E;

    public const uint Color_Yw255214091 = 0xFFFFD65B;
    public const uint Color_Yw255220169 = 0xFFFFDCA9;
    public const uint Color_ThinYellow = 0xFFFFE7AE;

    public const uint Color_Yw255239191 = 0xFFFFEFBF;
    public const uint Color_O0xFFF59628 = 0xFFF59628;
    public const uint Color_Yw255242219 = 0xFFFFF2DB;

    public const uint Color_DarkOrange = 0xFFF38F00;

    public const uint Color_OrangeOut = 0xFF470505;
    public const uint Color_OrangeIn = 0xFFE4BB6D;
    public const uint Color_CoinYellow = 0xFFFFF89D;

    public const uint Color_GrayBlue = 0xFF666666;
    public const uint Color_BlueOut = 0xFF011229;
    public const uint Color_BlueIn = 0xFF6DB3E9;
    public const uint Color_Blue2 = 0xFF5EB0E5;
    public const uint Color_WarterBlue = 0xFF98E2DF;
    public const uint Color_BlueName = 0xFF6CE2FF;
    public const uint Color_Bl213255243 = 0xFFD5FFF3;

    public const uint Color_Saddlebrown = 0xFF8B4513;
    public const uint Color_Chocolate = 0xFFD2691E;

    public const uint Color_Gray = 0xFFA99B8E;
    public const uint Color_GrayOut = 0xFFB4B4B4;
    public const uint Color_PurpleOut = 0xFF3B013C;
    public const uint Color_PurpleIn = 0xFFD78FE9;
    public const uint Color_lightPurple = 0xFFEDE0FF;
    public const uint Color_lightBlue = 0xFF39D9F5;

    /// <summary>
    /// These names give the low three bytes in hex, e.g. Color_FFB852 is 0xFFFFB852.
    /// </summary>
    public const uint Color_FFB852 = 0xFFFFB852;
    public const uint Color_E9E97F = 0xFFE9E97F;
    public const uint Color_00FFFF = 0xFF00FFFF;
    public const uint Color_SlivGray = 0xFF7F7F7F;
    public const uint Color_FFC000 = 0xFFFFC000;

    /// <summary>
    /// ulong because 99,999,999,999 is past the uint maximum of 4,294,967,295; DIAMOND_COUNT, at
    /// 999,999,999, fits a uint.
    /// </summary>
    public const ulong COIN_COUNT = 99999999999;//金幣全滿數量
    public const uint DIAMOND_COUNT = 999999999;//鑽石全滿數量
    /// <summary>
    /// The value is one million: 25,000,000 / COIN_TO_K = 25.
    /// </summary>
    public const ulong COIN_TO_K = 1000000; //金幣數以"M"取代

    public const string adUnitId = "YOUR_ANDROID_AD_UNIT_ID";      //台灣的ID
    public const string adUnitIdIOS = "YOUR_IOS_AD_UNIT_ID";      //台灣的ID

    public const int CoinSignCount = 100;

    /// <summary>
    /// Sound ids run from 1 to 21 with no gaps, and soundCount is 22, one past the last. An array
    /// sized by soundCount and indexed by id therefore leaves slot 0 unused.
    /// </summary>
    public const int soundClick = 1;
    public const int soundMessage = 2;
    public const int soundAlert = 3;
    public const int soundRound = 4;
    public const int soundReward = 5;
    public const int soundFail = 6;
    public const int soundSend = 7;
    public const int soundMIC = 8;
    public const int soundFirework = 9;
    public const int soundDiamond = 10;
    public const int soundRacing = 11;
    public const int soundAirplane = 12;
    public const int soundCorrect = 13;
    public const int soundFailed = 14;
    public const int soundGacha = 15;
    public const int soundAward = 16;
    public const int soundGacha2 = 17;
    public const int soundAward2 = 18;
    public const int soundVoteSuccess = 19;
    public const int soundSupHelp = 20;
    public const int soundSupComplet = 21;
    public const int soundCount = 22;

    /// <summary>
    /// Protocol bytes are all distinct, with no entry for 5 or 7; as bytes, any new one must stay
    /// within 0 to 255.
    /// </summary>
    public const byte PROTOCOL_LOGIN = 1;
    public const byte PROTOCOL_SYSTEM = 2;
    public const byte PROTOCOL_PLAYER_DATA = 3;
    public const byte PROTOCOL_TV = 4;
    public const byte PROTOCOL_CONSUME = 6;
    public const byte PROTOCOL_MAIL = 8;
    public const byte PROTOCOL_PERSONAL_STAGE = 9;
    public const byte PROTOCOL_SIGNUP = 10;
    public const byte PROTOCOL_Board = 11;
    public const byte PROTOCOL_ChatRoom = 12;
    public const byte PROTOCOL_Mission = 13;
    public const byte PROTOCOL_Live = 14;
    public const byte PROTOCOL_ITEM = 15;
    public const byte PROTOCOL_GACHA = 16;
    public const byte PROTOCOL_BAR = 17;


    public const string MIDMAP_BG = "01";
    public const string MIDMAP_PATH = "02";

    public const int UICameraY_offset = -10000;

    //20151127 for vs2015 編碼
    public const int EncodingConst = 10000;

    // 聯繫我們(信箱)
    public const string SERVICE_MAIL = "Queen@game.example";

    //2016.11.30 商城鑽石轉錢禮券比例，伺服器有對應需同步修改。
    public const int DIAMOND2COIN_RATE = 1680;

    //2016.11.30 獲得月票的基礎數值
    public const int POCKETMONEY_BASE = 30;

    //2016.11.30 獲得體力加速度的基礎數值
    public const int RECOVERSPEED_BASE = 60;
}
