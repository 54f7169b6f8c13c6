using UnityEngine;

/// <summary>
/// On the coloring book's main camera: two fingers zoom the orthographic camera, one finger pans
/// it, as the input manager reports; ResetCamera returns to the start view.
/// </summary>
public class PinchZoom : MonoBehaviour
{
    public float zoomSpeed = 0.01f;
    public float minZoom = 1f;

    private Camera cam;
    private Vector3 startPosition;
    private float startSize;
    private Vector2 lastPanPosition;

    void Awake()
    {
        cam = GetComponent<Camera>();
        startPosition = transform.position;
        startSize = cam.orthographicSize;
    }

    void OnEnable()
    {
        ColoringBookInputManager.OnZooming += Zoom;
        ColoringBookInputManager.OnPanning += Pan;
    }

    void OnDisable()
    {
        ColoringBookInputManager.OnZooming -= Zoom;
        ColoringBookInputManager.OnPanning -= Pan;
    }

    public void PanStart()
    {
        lastPanPosition = Input.GetTouch(0).position;
    }

    void Zoom()
    {
        Touch first = Input.GetTouch(0);
        Touch second = Input.GetTouch(1);
        float before = ((first.position - first.deltaPosition) - (second.position - second.deltaPosition)).magnitude;
        float now = (first.position - second.position).magnitude;
        // Fingers moving apart zoom in; the view never goes wider than at the start.
        cam.orthographicSize = Mathf.Clamp(cam.orthographicSize - (now - before) * zoomSpeed, minZoom, startSize);
    }

    void Pan()
    {
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began)
        {
            PanStart();
            return;
        }
        transform.position += cam.ScreenToWorldPoint(lastPanPosition) - cam.ScreenToWorldPoint(touch.position);
        lastPanPosition = touch.position;
    }

    public void ResetCamera()
    {
        transform.position = startPosition;
        cam.orthographicSize = startSize;
    }
}
