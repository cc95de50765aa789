/// <summary>
/// 比賽畫面的跑馬燈；MatchUI 建立時呼叫 SetControlComponent() 一次。
/// </summary>
public class MatchMarquee : Marquee
{
    // 不執行 Marquee.Awake：不取代 Marquee.Instance，也不啟動第二個 DoUpdate。
    void Awake()
    {
    }

    public void SetControlComponent()
    {
        SetControlComponent(null);
    }
}
