// 固定字串與字串表
public class CStr
{
    // 縣市 (索引即 CityID，0 為未選擇)
    public static string[] CityName =
    {
        "",
        "Area 1",
        "Area 2",
        "Area 3",
        "Area 4",
        "Area 5",
        "Area 6",
        "Area 7",
        "Area 8",
        "Area 9",
        "Area 10",
        "Area 11",
        "Area 12",
        "Area 13",
        "Area 14",
        "Area 15",
        "Area 16",
        "Area 17",
        "Area 18",
        "Area 19",
        "Area 20",
        "Area 21",
        "Area 22",
    };

    // 星座 (索引即 PlayerData.GetStar 的結果，0 為未設定)
    public static string[] StarName =
    {
        "",
        "水瓶座",
        "雙魚座",
        "牡羊座",
        "金牛座",
        "雙子座",
        "巨蟹座",
        "獅子座",
        "處女座",
        "天秤座",
        "天蠍座",
        "射手座",
        "摩羯座",
    };

    // 角色建立結果 (CreateCharacterResult)
    public static string[] CreateRoleResults =
    {
        "Character saved",
        "Please choose a gender",
    };

    // 登入結果 (Login_1，0 為成功)
    public static string[] LoginResult =
    {
        "",
        "Facebook login expired, please log in again",
        "Login failed (2)",
        "Login failed (3)",
        "Login failed (4)",
        "Login failed (5)",
    };

    // 帳號、密碼長度不足
    public static string[] STR_AC_PW_ERROR =
    {
        "Account needs at least 4 characters",
        "Password needs at least 4 characters",
    };

    // 斷線原因 (NETWORK_DISCONNECT)
    public static string[] NETWORK_BROKENMSG_001 =
    {
        "",
        "Logged in from another device",
        "This account is locked",
        "The server is full",
        "Server address changed",
        "Too many characters",
        "Not qualified",
    };

    // 檔案更新完成，重新啟動
    public static string HDSTR_0023 = "Files updated, please restart the game";

    // LINE 分享網址 ({0} 標題，{1} 內容)
    public static string LineShareLink = "line://msg/text/{0}%0D%0A{1}";

    // 禮物/獎勵圖示 (依種類)
    public static string[] GiftIcon =
    {
        "gift_icon_0",
        "gift_icon_1",
        "gift_icon_2",
        "gift_icon_3",
    };

    // 獎勵名稱 (依種類)
    public static string[] RewardKind =
    {
        "Gold",
        "Diamond",
        "Star point",
        "Item",
    };

    // 儲值加贈標籤圖示 (0 為首儲)
    public static string[] DoublePic =
    {
        "double_pic_0",
        "double_pic_1",
        "double_pic_2",
        "double_pic_3",
    };

    // 商城任務：{ 圖示, 按鈕文字 R_String, 說明文字 R_String }
    public static string[][] MidMission =
    {
        new string[] { "mid_mission_0", "260", "261" },
        new string[] { "mid_mission_1", "262", "263" },
        new string[] { "mid_mission_2", "264", "265" },
    };
}
