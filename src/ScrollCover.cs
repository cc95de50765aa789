/*
 * Passes begin-drag, drag and end-drag events received on this object to whichever loop scroll
 * rects are assigned, so dragging here scrolls them. Either one may be null and is then skipped;
 * if both are set, both move.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollCover : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public LoopVerticalScrollRect VerticalScroll;
    public LoopHorizontalScrollRect HorizontalScroll;
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (VerticalScroll != null)
        {
            VerticalScroll.OnBeginDrag(eventData);
        }
        if (HorizontalScroll != null)
        {
            HorizontalScroll.OnBeginDrag(eventData);
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (VerticalScroll != null)
        {
            VerticalScroll.OnDrag(eventData);
        }
        if (HorizontalScroll != null)
        {
            HorizontalScroll.OnDrag(eventData);
        }
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if (VerticalScroll != null)
        {
            VerticalScroll.OnEndDrag(eventData);
        }
        if (HorizontalScroll != null)
        {
            HorizontalScroll.OnEndDrag(eventData);
        }
    }
}
