/// <summary>
/// One stage's 1-based stage ID and match count, both bytes (0–255).
/// </summary>
public class SingleStageScore
{
    public byte ID;
    public byte BingoScore;

    public SingleStageScore()
    {
    }
}
