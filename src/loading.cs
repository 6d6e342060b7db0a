/*
 * Runs a timed splash: it plays the fade, shows an interstitial ad after 4 seconds, fades again at
 * 16, then shows the main menu at 18 and hides itself.
 */
using UnityEngine;
using System.Collections;

public class loading : MonoBehaviour {

	public GameObject Mainmenu;
	public GameObject fadePanel;

	// Use this for initialization
	void Start () {
		StartCoroutine (st ());
		fadePanel.GetComponent<PlayUIAnim> ().PlayAnim ();
		// Resets time in case a pause carried over.
		Time.timeScale = 1f;
	}

	IEnumerator st(){
		yield return new WaitForSeconds (4);
		ConsoliAds.Instance.ShowInterstitial (0);
		yield return new WaitForSeconds (12);
		fadePanel.GetComponent<PlayUIAnim> ().PlayAnim ();
		yield return new WaitForSeconds (2);
		Mainmenu.SetActive (true);
		gameObject.SetActive (false);
	}
	// Update is called once per frame
	void Update () {
	
	}
}
