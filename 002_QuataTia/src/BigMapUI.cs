/// <summary>
/// 大地圖畫面，畫面物件為 UI_BigMap
/// </summary>
public class BigMapUI : UIController
{
    public UI_BigMap bigmap;
    public bool MapReady;   //UI_BigMap.Init 已完成

    protected override void Create()
    {
        bigmap = PrefabObject.GetComponent<UI_BigMap>();
        bigmap.Init();
        MapReady = true;
    }

    public void HideOrder()
    {
        bigmap.HideOrder();
    }

    public void ShowOrder()
    {
        bigmap.ShowOrder();
    }

    public void SetVolume(bool on)
    {
        bigmap.SetVolume(on ? 1 : 0);
    }
}
