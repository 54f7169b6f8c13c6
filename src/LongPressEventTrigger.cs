using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Raises onLongPress when a pointer stays down on this object past the hold time.
/// </summary>
public class LongPressEventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public float durationThreshold = 1.0f;
    public UnityEvent onLongPress = new UnityEvent();

    private bool isPointerDown;
    private float timePressStarted;

    void Update()
    {
        if (isPointerDown && Time.time - timePressStarted > durationThreshold)
        {
            isPointerDown = false;
            onLongPress.Invoke();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        timePressStarted = Time.time;
        isPointerDown = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPointerDown = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isPointerDown = false;
    }
}
