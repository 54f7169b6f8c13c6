using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pet's speech balloon: shows a line of text for a few seconds, then hides.
/// </summary>
public class DialogueBalloon : MonoBehaviour
{
    public static DialogueBalloon instance;

    public GameObject balloon;
    public Text textDialogue;
    public float showTime = 3f;

    void Awake()
    {
        instance = this;
        balloon.SetActive(false);
    }

    public void ShowDialogue(string text)
    {
        StopAllCoroutines();
        StartCoroutine(ShowDialogueCoroutine(text));
    }

    IEnumerator ShowDialogueCoroutine(string text)
    {
        textDialogue.text = text;
        balloon.SetActive(true);
        yield return new WaitForSeconds(showTime);
        balloon.SetActive(false);
    }
}
