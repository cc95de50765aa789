//遊戲伺服器資料
public class GameServerData
{
    //名稱
    public string Name;
    //IP
    public string IP;
    //狀態
    public byte state;
}

//玩家登入資料
public class PlayerLoginData
{
    //登入方式(1:手機;2:Facebook)
    public byte LoginWay;
    //身份證號碼
    public uint CardID;
    //昵稱
    public string Name;
    //性別
    public byte Gender;
    //城市代號
    public byte CityID;
    //真實姓名
    public string AliasName;
    //手機號碼
    public string PhoneNumber;
    //年齡
    public byte Age;
    //星級
    public byte Star;
    //魅力
    public uint Meili;
    //FANS
    public uint Fans;
    //關注
    public uint Tracks;
    //收禮數量
    public uint Gifts;
    //鑽石
    public uint Diamond;
    //金幣
    public ulong Gold;
    //星點
    public uint StarPoint;
    //星幣
    public ulong StarBankNote;
    //等级
    public ushort Lv;
    //經驗
    public uint Exp;
    //稱號
    public ushort TitleID;
    //生日
    public R_Date Birth = new R_Date();
    //个人介绍
    public string Introduction;
    //手机是否绑定
    public bool PhoneIsTied;
    //是否下载过app
    public byte DownloadAppValue;
    //是否有app
    public byte HasAppValue;
}
