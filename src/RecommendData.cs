/// <summary>
/// 推薦榜單，每筆帶五位推薦人
/// </summary>
public class RecommendData
{
    public string Name;
    public byte PicID;
    public string Recommend;
    /// <summary>
    /// Starts with five slots; the public field may be replaced with another length.
    /// </summary>
    public LeaderData[] LeaderData = new LeaderData[5];
}
