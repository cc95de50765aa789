/*
 * Raises onPress once when the pointer goes down, then every frame while it is held past
 * pressThreshold seconds, and stops on release or when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class PointerPressEventTrigger : UIBehaviour
    , IPointerDownHandler
    , IPointerUpHandler
    , IPointerExitHandler
{
    private bool _isPointerDown;
    private float _timePointerPress;
    /// <summary>
    /// Seconds of holding before onPress repeats each frame.
    /// </summary>
    public float pressThreshold = 0.25f;

    public UnityEvent onPress = new UnityEvent();

    private void Update()
    {
        if (_isPointerDown)
            if (Time.time - _timePointerPress >= pressThreshold)
                onPress.Invoke();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        onPress.Invoke();
        // This timestamp starts the hold delay; leaving the control also stops the repeat.
        _timePointerPress = Time.time;
        _isPointerDown = true;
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
