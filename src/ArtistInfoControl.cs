/// <summary>
/// Holds one ArtistInfo, created with the control and exposed through get-only Data, beside four
/// artist action methods.
/// </summary>
public class ArtistInfoControl
{
    private ArtistInfo _data = new ArtistInfo();
    public ArtistInfo Data { get { return _data; } }

    public void TerminateContract()
    {
        // 解約
    }

    public void Train()
    {
        // 訓練
    }

    public void TakeNotice()
    {
        // 花時間趕通告
    }

    public void Recruit()
    {
        // 招募
    }
}
