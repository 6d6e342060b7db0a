/*
 * Shows a new hint in a UI Text every three seconds, in order or at random, with ShowHints
 * starting a fresh copy of itself at the end of each pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class hintLoading : MonoBehaviour {
    public string[] hints;
    public GameObject hint_text;

    public int hintsIndex;
    public bool isLinear;

	// Use this for initialization
	void Start () {
	}
	
    /// <summary>
    /// Nothing in this class starts the first pass.
    /// </summary>
    public IEnumerator ShowHints()
    {

        if (isLinear)
        {
            hintsIndex++;
        }
        else
        {
            // The int overload excludes the upper bound, so the index runs from 0 to hints.Length
            // - 1.
            hintsIndex = Random.Range(0, hints.Length);

        }

        // Real-time waiting keeps hints changing while the game is paused.
        if (Time.timeScale == 0)
        {
            yield return new WaitForSecondsRealtime(3f);

        }
        else
        {
            yield return new WaitForSeconds(3f);

        }

       

        if (hintsIndex < hints.Length)
        {
            hint_text.GetComponent<Text>().text = hints[hintsIndex];
        }
        else if (hints.Length > 0)
        {
            // In linear mode the hint after the last is hint 0, shown in the same cycle.
            hintsIndex = 0;
            hint_text.GetComponent<Text>().text = hints[hintsIndex];
        }

       

        StartCoroutine("ShowHints");

    }
	
	
}
