/*
 * Raises the event system's drag threshold with screen density and never lowers it below its
 * current value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class DragThresholdUtil : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnEnable () {
		SceneManager.sceneLoaded += OnLevelFinishedLoading;
	}

	void OnDisable () {
		SceneManager.sceneLoaded -= OnLevelFinishedLoading;
	}


    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        if (EventSystem.current != null)
        {
            int dragThreshold = EventSystem.current.pixelDragThreshold;
            // With a threshold of 10, 320 dpi gives 20. At 120 dpi, 7.5 truncates to 7, and Max
            // keeps 10.
            EventSystem.current.pixelDragThreshold = Mathf.Max(dragThreshold, (int)((dragThreshold * Screen.dpi) / 160f));
        }    
    }
}
