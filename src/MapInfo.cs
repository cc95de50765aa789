/*
 * Makes one drag gesture on a map tile scroll a main ScrollRect and a set of linked ScrollRects
 * together. It turns a tap that was not part of a drag into a SendMessage call on BuildObj. At
 * drag start it also hands its scroll rects to the UI_BigMap and hides that view's UPMenu.
 * OnScroll is set while dragging and cleared at drag end, and it is what stops a drag from also
 * counting as a click.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

public class MapInfo : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
                                    , IPointerClickHandler
{
    [Header("地圖佈局")]
    public UI_BigMap MapUI;
    public string Msg;
    public GameObject BuildObj;
    public ScrollRect MainObj;
    public ScrollRect[] LinkObj;
    Vector2 BeginPoint;
    bool OnScroll;
    /// <summary>
    /// Threshold for the gap between the delta saved at drag start and the current delta; below it,
    /// OnDrag forwards nothing and leaves OnScroll unchanged.
    /// </summary>
    float Distance = 2f;

    void Awake()
    {
    }

    #region IBeginDragHandler implementation

    public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        BeginPoint = eventData.delta;

        if (MainObj != null)
        {
            MainObj.OnBeginDrag(eventData);
        }

        for (int i = 0; i < LinkObj.Length; i++)
        {
            LinkObj[i].OnBeginDrag(eventData);
        }

        // Registers this tile's scroll rects on the map UI at every drag start, so the map view
        // works with whichever tile is being dragged; MainObj is assigned even when it is null.
        MapUI.MainScroll = MainObj;
        MapUI.HorizontalScrollRect = LinkObj;
        MapUI.UPMenu.SetActive(false);
    }

    #endregion

    #region IDragHandler implementation

    public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (Vector2.Distance(BeginPoint, eventData.delta) < Distance)
        {
            return;
        }

        if (MainObj != null)
        {
            MainObj.OnDrag(eventData);
        }

        for (int i = 0; i < LinkObj.Length; i++)
        {
            LinkObj[i].OnBeginDrag(eventData);
        }

        OnScroll = true;
    }

    #endregion

    #region IEndDragHandler implementation

    public void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (MainObj != null)
        {
            MainObj.OnEndDrag(eventData);
        }

        for (int i = 0; i < LinkObj.Length; i++)
        {
            LinkObj[i].OnBeginDrag(eventData);
        }

        OnScroll = false;
    }

    #endregion

    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData eventData)
    {
        if (BuildObj == null)
        {
            return;
        }

        // A click that arrives while OnScroll is still set is ignored, so ending a drag does not
        // trigger the building action.
        if (!OnScroll)
        {
            // Msg names a method on BuildObj's components, which SendMessage looks up and calls by
            // name.
            BuildObj.SendMessage(Msg);

        }
    }
    #endregion
}
