using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns a horizontal swipe into a machine switch: rightward goes to the previous machine, leftward
/// to the next.
/// </summary>
public class GachaPointerEvent : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    private Vector2 BeginPoint;
    private Vector2 EndPoint;
    private float Distance = 1.0f;
    private bool Dragging = false;

    public void OnPointerDown(PointerEventData eventData)
    {
        BeginPoint = eventData.position;
        Dragging = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Positions within Distance of the pointer-down position do not count as a swipe.
        if (Vector2.Distance(BeginPoint, eventData.position) < Distance) return;
        EndPoint = eventData.position;
        Dragging = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if(Dragging == true && Mathf.Abs(EndPoint.x - BeginPoint.x) > Mathf.Abs(EndPoint.y - BeginPoint.y))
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
