using UnityEngine;

/// <summary>
/// A picker's drag area: dragging over it moves the handle and sends OnDrag with the point in 0–1
/// over the area; SetDragPoint places the handle at such a point.
/// </summary>
public class DragPoint : MonoBehaviour
{
    public Transform handle;

    void OnMouseDrag()
    {
        Bounds area = GetComponent<Collider>().bounds;
        Vector3 world = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 point = new Vector3(Mathf.InverseLerp(area.min.x, area.max.x, world.x), Mathf.InverseLerp(area.min.y, area.max.y, world.y), 0);
        SetDragPoint(point);
        SendMessage("OnDrag", point);
    }

    void SetDragPoint(Vector3 point)
    {
        Bounds area = GetComponent<Collider>().bounds;
        handle.position = new Vector3(Mathf.Lerp(area.min.x, area.max.x, point.x), Mathf.Lerp(area.min.y, area.max.y, point.y), handle.position.z);
    }
}
