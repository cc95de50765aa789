/// <summary>
/// 大地圖畫面，畫面物件為 UI_BigMap
/// </summary>
public class BigMapUI : UIController, IGameListener
{
    public UI_BigMap bigmap;
    public bool MapReady;   //UI_BigMap.Init 已完成

    /// <summary>
    /// Runs once the prefab exists. It initialises the map view, wires the hide and top-screen show
    /// callbacks, and subscribes to gift-light and notice messages; only then does it set MapReady.
    /// </summary>
    protected override void Create()
    {
        bigmap = PrefabObject.GetComponent<UI_BigMap>();
        bigmap.Init();
        bigmap.HideAction = bigmap.HideOrder;
        UIStation.Instance.DoTopUIShowEvent = bigmap.ShowOrder;
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.GetGiftLight);
        CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.Notice);
        MapReady = true;
    }

    /// <summary>
    /// Unsubscribes both messages so ClientListener stops calling a destroyed screen.
    /// </summary>
    void OnDestroy()
    {
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.GetGiftLight);
        CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.Notice);
    }

    /// <summary>
    /// Only the two registered observers reach here, so any message other than gift light is Notice
    /// and turns the reminder on.
    /// </summary>
    void IGameListener.OnMessage(int observer)
    {
        if ((int)ClientObserver.GetGiftLight == observer)
        {
            bigmap.CheckGiftLight();
        }
        else
        {
            bigmap.SetRemind(true);
        }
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
        // Maps on to full volume 1 and off to 0.
        bigmap.SetVolume(on ? 1 : 0);
    }
}
