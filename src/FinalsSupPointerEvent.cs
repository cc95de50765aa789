/*
 * Forwards drag events to a scroll rect and turns pointer input into named messages for a singer
 * object. A drag marks the item as scrolling. While it is scrolling, click, long-press and release
 * messages are not sent, so scrolling the list does not also select or hold an item.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FinalsSupPointerEvent : MonoBehaviour,  IBeginDragHandler, IEndDragHandler,IDragHandler,IPointerClickHandler,IPointerDownHandler, IPointerUpHandler
{
    public FinalsSup SupUI;
	public LoopVerticalScrollRect MainObj;
    public GameObject SupSingerObj;
    private Vector2 BeginPoint;
    private bool OnScroll;
    /// <summary>
    /// Threshold in UI units between the drag's first delta and the current frame's delta.
    /// </summary>
    private float Distance = 1f;


    private void Awake()
    {
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // This stores the movement delta of the first drag event, not a position.
        BeginPoint = eventData.delta;

        if(MainObj != null)
        {
            MainObj.OnBeginDrag(eventData);
        }
	    // The panel's scroll-rect reference is pointed at the list being dragged.
	    SupUI.ic_ScrollRect = MainObj;

        // SendMessage calls a method by name with the default options, so the receiver needs an
        // isOnUp method. Here it ends any long press once a drag starts.
        SupSingerObj.SendMessage("isOnUp");
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Frames whose delta differs from the first by less than one unit are ignored and do not
        // count as scrolling.
        if (Vector2.Distance(BeginPoint, eventData.delta) < Distance)
        {
            return;
        }

        if (MainObj != null)
        {
            MainObj.OnDrag(eventData);
        }

        OnScroll = true;

        SupSingerObj.SendMessage("isOnUp");
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if(MainObj != null)
        {
            MainObj.OnEndDrag(eventData);
        }

        OnScroll = false;

        SupSingerObj.SendMessage("isOnUp");
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(SupSingerObj == null)
        {
            return;
        }

        // Clicks are ignored while a drag is in progress.
        if(OnScroll == false)
        {
            SupSingerObj.SendMessage("ClickOn");
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (SupSingerObj == null)
        {
            return;
        }

        if (OnScroll == false)
        {
            SupSingerObj.SendMessage("LongPress");
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (SupSingerObj == null)
        {
            return;
        }

        if (OnScroll == false)
        {
            SupSingerObj.SendMessage("isOnUp");
        }
    }
}
