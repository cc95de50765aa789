/*
 * Fires a long-press event using per-frame polling. OnPointerDown records the start time and arms
 * the trigger. Update invokes onLongPress once the press has lasted longer than durationThreshold.
 * _longPressTriggered prevents repeats until the next press. Pointer up or exit disarms the
 * trigger, so a short tap or a drag off the element never fires it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// 按住超過 durationThreshold 秒時觸發一次 onLongPress，放開或移出就取消
/// </summary>
public class LongPressEventTrigger : UIBehaviour
    , IPointerDownHandler
    , IPointerUpHandler
    , IPointerExitHandler
{
    public float durationThreshold = 1.0f;

    public UnityEvent onLongPress = new UnityEvent();

    private bool _isPointerDown;
    private bool _longPressTriggered;
    private float _timePressStarted;

    private void Update()
    {
        if (_isPointerDown && !_longPressTriggered)
        {
            // The comparison is strictly greater and uses scaled Time.time: a press at t=2.0 with
            // a threshold of 1.0 fires on the first frame after t=3.0, and never fires while
            // timeScale is 0.
            if (Time.time - _timePressStarted > durationThreshold)
            {
                _longPressTriggered = true;
                onLongPress.Invoke();
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _timePressStarted = Time.time;
        _isPointerDown = true;
        _longPressTriggered = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _isPointerDown = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        _isPointerDown = false;
    }
}
