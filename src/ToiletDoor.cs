using UnityEngine;

/// <summary>
/// The toilet door: a tap on the seat closes it and the pet uses the toilet; it opens again when
/// the pet comes out.
/// </summary>
public class ToiletDoor : MonoBehaviour
{
    public static ToiletDoor instance;

    public GameObject doorClosed;

    void Start()
    {
        instance = this;
    }

    public void OnButton_ToiletSeat()
    {
        doorClosed.SetActive(true);
        ToiletRoom.instance.UseToilet();
    }

    public void GetOutOfToilet()
    {
        doorClosed.SetActive(false);
    }
}
