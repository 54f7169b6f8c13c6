using UnityEngine;

/// <summary>
/// One piece of a picture puzzle: it follows the finger while dragged and snaps into its own cell
/// when dropped near it.
/// </summary>
public class PuzzlePiece : MonoBehaviour
{
    public float snapDistance = 0.5f;

    private Vector3 originalPosition;
    private Vector3 dragOffset;

    public void SetOriginalPosition()
    {
        originalPosition = transform.position;
    }

    public void ResetPosition()
    {
        transform.position = originalPosition;
    }

    public bool IsHome()
    {
        return Vector2.Distance(transform.position, originalPosition) < 0.01f;
    }

    Vector3 PointerPosition()
    {
        Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        point.z = transform.position.z;
        return point;
    }

    void OnMouseDown()
    {
        dragOffset = transform.position - PointerPosition();
    }

    void OnMouseDrag()
    {
        transform.position = PointerPosition() + dragOffset;
    }

    void OnMouseUp()
    {
        if (Vector2.Distance(transform.position, originalPosition) < snapDistance)
        {
            transform.position = originalPosition;
        }
        PuzzleGameManager.instance.CheckSolved();
    }
}
