/// <summary>
/// 酒吧任務表
/// </summary>
public class R_BarMission
{
    public byte No;
    public byte Kind;
    public byte Act;
    public ushort Mark;
    public ushort MarkNum;
    public ushort EndMark;
    public string PicName;
    public string Desc;
    public string Reward;
    public byte RewardKind;
    public ushort RewardNum;
}
