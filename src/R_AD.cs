/// <summary>
/// 廣告表（登入與賽事廣告頁）
/// </summary>
public class R_AD
{
    public byte ID;
    public Options Platform;
    public Options Show;
    public ushort DaySign;
    public Options Click;
    public string SpriteName;
    public string Url;

    /// <summary>
    /// Platform, Show and Click share this enum, so platform and promotion-page values sit side by
    /// side.
    /// </summary>
    public enum Options : byte
    {
        OnSwitch = 0,
        Android = 1,
        iOS = 2,
        複賽宣傳 = 3,
        複賽廣告 = 4,
        決賽宣傳 = 5,
        決賽廣告 = 6
    }
}
