/*
 * Places two collider objects once at start along the left and right side planes of the main
 * camera's frustum, which Unity returns as entries 0 and 1. Each object copies only that plane's y
 * rotation and is moved outward along x by half the left object's x scale, so both sit just
 * outside the view.
 */
using UnityEngine;

public class ColliderPositioner : MonoBehaviour {

    public GameObject colLeft;
    public GameObject colRight;

    private float offset;

    private Plane[] planes;
    private Vector3 temp;


    void Start()
    {

        offset = colLeft.transform.localScale.x / 2;



        planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);

        temp = Quaternion.FromToRotation(Vector3.up, planes[0].normal).eulerAngles;

        colLeft.transform.eulerAngles = new Vector3(colLeft.transform.eulerAngles.x, temp.y, colLeft.transform.eulerAngles.z);

        colLeft.transform.position = -planes[0].normal * planes[0].distance - new Vector3(offset, 0, 0);


        temp = Quaternion.FromToRotation(Vector3.up, planes[1].normal).eulerAngles;

        colRight.transform.eulerAngles = new Vector3(colRight.transform.eulerAngles.x, temp.y, colRight.transform.eulerAngles.z);

        colRight.transform.position = -planes[1].normal * planes[1].distance - new Vector3(-offset, 0, 0);

    }

}
