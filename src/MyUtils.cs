/*
 * Static helpers shared by the scenes: a mouse raycast into the world, file URL building, and
 * scene changes that remember the scene being left.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MyUtils : MonoBehaviour
{
    public static RaycastHit MouseToWorldHit()
    {
        RaycastHit hit;
        Vector3 mousePos = Input.mousePosition;
        Vector3 pos = new Vector3(mousePos.x, mousePos.y, 0f);
        Ray ray = Camera.main.ScreenPointToRay(pos);
        // When nothing is hit, hit stays at its default with a null collider, so callers can test
        // the collider.
        Physics.Raycast(ray, out hit, Mathf.Infinity);
        return hit;
    }

    public static string MakePath(string filePath)
    {
        return "file://" + filePath;
    }

    public static void ChangeScene(string sceneName)
    {
        // This is recorded before loading, while the active scene is still the one being left.
        Persistent.lastScene = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene(sceneName);
    }
}
