/*
 * Activates every object in characterColliders in the living room, playground, gym, stage and
 * bathroom scenes and deactivates them in any other scene, once at Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class CharacterColliders : MonoBehaviour {

    public GameObject []characterColliders;
    // Use this for initialization
    void Start () {

        // The scene name is read only once, at Start.
        string sceneName = SceneManager.GetActiveScene ().name;
        if(sceneName == Constants.LIVINGROOM || sceneName == Constants.PLAYGROUNDROOM 
            || sceneName == Constants.GYMROOM || sceneName == Constants.STAGEROOM || sceneName == Constants.BATHROOM)
        {
            foreach(GameObject go in characterColliders)
            {
                go.SetActive (true);
            }
        }
        else
        {
            foreach(GameObject go in characterColliders)
            {
                go.SetActive (false);
            }
        }
    }
}
