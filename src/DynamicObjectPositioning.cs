/*
 * Moves an object once in Awake so its x lines up with the left edge, the right edge or the center
 * of the main camera's view at the object's own depth, shifted by an offset taken from the
 * object's width. The width comes from the component named by objectType, the offset from
 * offsetSize and the anchor from edge; y and z are kept.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicObjectPositioning : MonoBehaviour
{
    private Vector3 leftBorder, rightBorder, center;
    private Vector3 newXPosition;

    private Vector3 objectSize;

    private float distance;

    private float offset;

    public ObjectType objectType; //Object type
    public Edge edge; //Object edge initially
    public OffsetSize offsetSize;
    public float customOffset;
    //Enums for edge and offset size
    public enum Edge { original, leftEdge, rightEdge, centerLeft, centerRight }
    /// <summary>
    /// Offsets are fractions or multiples of the measured width; custom uses customOffset with its
    /// sign flipped.
    /// </summary>
    public enum OffsetSize { center, thirdSize, halfSize, twoThirdsSize, fullSize, doubleSize, custom }
    public enum ObjectType { Collider, Image, Sprite, Rect }

    void Awake()
    {
        JustDoIt();
    }

    private void JustDoIt()
    {
        //distance from camera
        distance = gameObject.transform.position.z - Camera.main.transform.position.z;

        // Viewport y is 0 here, but only the x of these points is used.
        Vector3 leftConverter = new Vector3(0, 0, distance);
        leftBorder = Camera.main.ViewportToWorldPoint(leftConverter);

        Vector3 rightConverter = new Vector3(1, 0, distance);
        rightBorder = Camera.main.ViewportToWorldPoint(rightConverter);

        Vector3 centerConverter = new Vector3(0.5f, 0, distance);
        center = Camera.main.ViewportToWorldPoint(centerConverter);
        //Setting object size for needed component
        switch (objectType)
        {
            case ObjectType.Collider:
                {
                    objectSize = gameObject.GetComponent<BoxCollider>().bounds.size;
                    break;
                }
            case ObjectType.Image:
                {
                    // Image width comes from the sprite's own bounds, not from its RectTransform,
                    // so on-screen stretching is ignored.
                    objectSize = gameObject.GetComponent<Image>().sprite.bounds.size;
                    break;
                }
            case ObjectType.Sprite:
                {
                    objectSize = gameObject.GetComponent<SpriteRenderer>().bounds.size;
                    break;
                }
            case ObjectType.Rect:
                {
                    // sizeDelta is a Vector2 and becomes a Vector3 with z 0.
                    objectSize = gameObject.GetComponent<RectTransform>().sizeDelta;
                    break;
                }
            default:
                break;
        }

        //Calculating offset based on enum
        if (offsetSize == OffsetSize.halfSize)
        {
            offset = objectSize.x / 2f;
        }
        else if (offsetSize == OffsetSize.thirdSize)
        {
            offset = objectSize.x / 3f;
        }
        else if (offsetSize == OffsetSize.twoThirdsSize)
        {
            offset = objectSize.x * 2f / 3f;
        }
        else if (offsetSize == OffsetSize.fullSize)
        {
            offset = objectSize.x;
        }
        else if (offsetSize == OffsetSize.doubleSize)
        {
            offset = objectSize.x * 2f;
        }
        else if (offsetSize == OffsetSize.center)
        {
            offset = 0;
        }
        else if (offsetSize == OffsetSize.custom)
        {
            offset = -customOffset;
        }


        // leftEdge adds the offset and rightEdge subtracts it, so both move the object inward;
        // centerLeft and centerRight move it away from the center.
        if (edge == Edge.leftEdge)
        {
            newXPosition = new Vector3(leftBorder.x + offset, gameObject.transform.position.y, gameObject.transform.position.z);
        }
        else if (edge == Edge.rightEdge)
        {
            newXPosition = new Vector3(rightBorder.x - offset, gameObject.transform.position.y, gameObject.transform.position.z);
        }
        else if (edge == Edge.centerLeft)
        {
            newXPosition = new Vector3(center.x - offset, gameObject.transform.position.y, gameObject.transform.position.z);
        }
        else if (edge == Edge.centerRight)
        {
            newXPosition = new Vector3(center.x + offset, gameObject.transform.position.y, gameObject.transform.position.z);
        }
        else if (edge == Edge.original)
        {
            newXPosition = gameObject.transform.position;
        }
        gameObject.transform.position = newXPosition;
    }
}
//just a note *sets an object at the edge of the screen in accordance with the assumed size offset
