using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Raises onLongPress when a pointer stays down on this object past the hold time; the release that
/// ends a long press is then no click.
/// </summary>
public class LongPressEventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public float durationThreshold = 1.0f;
    public UnityEvent onLongPress = new UnityEvent();

    private bool isPointerDown;
    private bool longPressTriggered;
    private float timePressStarted;

    void Update()
    {
        if (isPointerDown && Time.time - timePressStarted > durationThreshold)
        {
            isPointerDown = false;
            longPressTriggered = true;
            onLongPress.Invoke();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        timePressStarted = Time.time;
        isPointerDown = true;
        longPressTriggered = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPointerDown = false;
        if (longPressTriggered)
        {
            eventData.eligibleForClick = false;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isPointerDown = false;
    }
}
