using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types a text into the Text on this object letter by letter, in real time so it runs while the
/// tutorial has time frozen.
/// </summary>
public class AutoType : MonoBehaviour
{
    public float letterPause = 0.05f;

    public IEnumerator PlayText(string message)
    {
        Text text = GetComponent<Text>();
        text.text = "";
        foreach (char letter in message)
        {
            text.text += letter;
            yield return new WaitForSecondsRealtime(letterPause);
        }
    }
}
