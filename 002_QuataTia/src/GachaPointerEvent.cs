using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns a horizontal swipe into a machine switch: rightward goes to the previous machine, anything
/// else to the next.
/// </summary>
public class GachaPointerEvent : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    private Vector2 BeginPoint;
    private Vector2 EndPoint;
    private float Distance = 1.0f;
    private bool Dragging = false;

    public void OnPointerDown(PointerEventData eventData)
    {
        BeginPoint = eventData.delta;
        Dragging = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Deltas within Distance of the pointer-down delta do not count as a swipe.
        if (Vector2.Distance(BeginPoint, eventData.delta) < Distance) return;
        EndPoint = eventData.delta;
        Dragging = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if(Dragging == true)
        {
            if (BeginPoint.x < EndPoint.x)
            {
                GachaManager.Instance.Btn_L();
            }
            else
            {
                GachaManager.Instance.Btn_R();
            }
            Dragging = false;
        }
    }
}
