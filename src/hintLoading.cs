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
	
    public IEnumerator ShowHints()
    {

        if (isLinear)
        {
            hintsIndex++;
        }
        else
        {
            hintsIndex = Random.Range(0, hints.Length);

        }

        // Scaled waits stall at timeScale 0, so paused screens wait in real time instead.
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
        else
        {
            // In linear mode one cycle shows no new hint, then the next increment wraps back to
            // hint 0.
            hintsIndex = -1;
        }

       

        StartCoroutine("ShowHints");

    }
	
	
}
