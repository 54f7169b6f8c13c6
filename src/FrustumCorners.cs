using UnityEngine;

/// <summary>
/// Runs in the editor as well as in play mode, so the rays show while editing.
/// </summary>
[ExecuteInEditMode]
public class FrustumCorners : MonoBehaviour
{
	private GameObject nula;
	private GameObject jedan;
	private GameObject dva;
	private GameObject tri;

    void Start()
    {
		// Four empty objects that follow the main camera's mono far-plane corners every frame; a
		// reload or a new play mode finds the ones already made instead of adding four more.
		nula = GameObject.Find("FrustumCorner1") ?? new GameObject("FrustumCorner1");
		jedan = GameObject.Find("FrustumCorner2") ?? new GameObject("FrustumCorner2");
		dva = GameObject.Find("FrustumCorner3") ?? new GameObject("FrustumCorner3");
		tri = GameObject.Find("FrustumCorner4") ?? new GameObject("FrustumCorner4");
	}

    void Update()
    {
		Vector3[] corners = new Vector3[4];
		// Corners are given relative to the camera, at the far clip distance, over the full
		// viewport.
		Camera.main.CalculateFrustumCorners(new Rect(0,0,1,1), Camera.main.farClipPlane, Camera.MonoOrStereoscopicEye.Mono, corners);

		// The corners are relative to the camera, so they are turned into world points.
		nula.transform.position = Camera.main.transform.TransformPoint(corners[0]);
		jedan.transform.position = Camera.main.transform.TransformPoint(corners[1]);
		dva.transform.position = Camera.main.transform.TransformPoint(corners[2]);
		tri.transform.position = Camera.main.transform.TransformPoint(corners[3]);

		//main
		for (int i = 0; i < 4; i++)
		{
			// Turns the local corner offset into a world-space direction, so the ray runs from the
			// camera to the corner.
			var worldSpaceCorner = Camera.main.transform.TransformVector(corners[i]);
			// DrawRay lasts one frame, so it is redrawn every Update.
			Debug.DrawRay(Camera.main.transform.position, worldSpaceCorner, Color.blue);
		}

		//left
		Camera.main.CalculateFrustumCorners(new Rect(0, 0, 1, 1), Camera.main.farClipPlane, Camera.MonoOrStereoscopicEye.Left, corners);

		// Left and right eye corners are drawn in their own colours to compare stereo frusta.
		for (int i = 0; i < 4; i++)
		{
			var worldSpaceCorner = Camera.main.transform.TransformVector(corners[i]);
			Debug.DrawRay(Camera.main.transform.position, worldSpaceCorner, Color.green);
		}

		//right
		Camera.main.CalculateFrustumCorners(new Rect(0, 0, 1, 1), Camera.main.farClipPlane, Camera.MonoOrStereoscopicEye.Right, corners);

		for (int i = 0; i < 4; i++)
		{
			var worldSpaceCorner = Camera.main.transform.TransformVector(corners[i]);
			Debug.DrawRay(Camera.main.transform.position, worldSpaceCorner, Color.red);
		}
	}
}
