/// <summary>
/// 信件附帶的獎勵
/// </summary>
public class MailBonus
{
    public byte RewardType;
    public ushort ID;
    public uint Amount;
}
