/// <summary>
/// 翻牌遊戲關卡表
/// </summary>
public class R_CardGame
{
    public ushort ID;
    public string StageName;
    public ushort Cost;
    public string StageRoll;
    public ushort StageTime;
    public byte StartPanel;
    public byte endPanel;
    public ushort DaySignID;
    public ushort DaySignData;
    public ushort ScoreD;
    public ushort ScoreC;
    public ushort ScoreB;
    public ushort ScoreA;
}
