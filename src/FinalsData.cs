/// <summary>
/// 決賽押注的狀態資料，由 FinalsControl 持有
/// </summary>
public class FinalsData
{
    public FinalsFrame Frame;
    public bool IsAdvertiseTime;
    public string VideoUrl;
    public byte OptionType;
    /// <summary>
    /// The point totals are unsigned, so subtracting past zero wraps around instead of going
    /// negative.
    /// </summary>
    public uint SystemPoints;
    public uint CurrentPoints;
    public uint Invest1_Points;
    public uint Invest2_Points;
    public bool CanInvest;
    /// <summary>
    /// The meanings of these byte result and choice codes are not defined in this class.
    /// </summary>
    public byte InvestResult;
    public byte SumupInvestResult;
    public byte SumupInvestChoice;
    public uint SumupGetPoints;
}
