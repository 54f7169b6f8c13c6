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
        // The door closes only when the pet goes in: UseToilet refuses at 95 bath energy or more,
        // and while the pet is still in.
        if (PlayerPrefs.GetFloat(Constants.BATHROOM_ENERGY) < 95 && !ToiletRoom.instance.isInToilet)
        {
            doorClosed.SetActive(true);
        }
        ToiletRoom.instance.UseToilet();
    }

    public void GetOutOfToilet()
    {
        doorClosed.SetActive(false);
    }
}
