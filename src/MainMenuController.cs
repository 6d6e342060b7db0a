/*
 * Runs the main menu. On start it reads the unlocked level count and graphics setting from
 * PlayerPrefs, plays the intro animations, and makes the first LevelsUnlocked level buttons
 * clickable. Button handlers play a click sound and start coroutines that swap the main menu and
 * level-select panels behind the fade panel's tween. LoadingLevel shows the loading screen, an
 * interstitial ad and hints before loading a scene by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour 
{
    /// <summary>
    /// Defaults to 1. Start enables allLevels[0] up to LevelsUnlocked - 1, so allLevels needs at
    /// least that many entries.
    /// </summary>
    public int LevelsUnlocked;
    public AudioClip Button_Sound;
    public GameObject[] MMItems;
    public GameObject MMPanel;
    public GameObject[] LSItems;
    public GameObject LSPanel;
    public GameObject FadePanel;
    public GameObject[] allLevels;
    public GameObject loading;
    public GameObject NG_Splash;
    public GameObject SettingsPanel;
    public Button lowQ;
    public Button highQ;
    /// <summary>
    /// 1 means high and 0 means low; any other stored value leaves both quality buttons unchanged.
    /// </summary>
    public int graphicsQuality;
    public void PrivacyPolicy()
    {
        Application.OpenURL("http://studio.example/privacy.html");
    }
    /// <summary>
    /// Shows the main-menu banner each time this object is enabled.
    /// </summary>
    void OnEnable()
    {
        ConsoliAds.Instance.ShowBanner(ConsoliAds.scene.MAINMENU);

    }
	void Start () 
	{
		Time.timeScale = 1;
		LevelsUnlocked = PlayerPrefs.GetInt ("LevelsUnlocked", 1);
        graphicsQuality = PlayerPrefs.GetInt("Graphics", 1);
        // HighQ and LowQ write the setting back and disable the button for the current choice, so
        // it cannot be picked twice.
        if (graphicsQuality == 1)
        {
            HighQ();
        }
        else if (graphicsQuality == 0)
        {
            LowQ();
        }
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
        for (int i = 0; i < MMItems.Length; i++) 
		{
			// Each item's PlayAnim is delayed by that item's own delay, which staggers the
			// entrance.
			MMItems [i].GetComponent<PlayUIAnim> ().Invoke ("PlayAnim", MMItems [i].GetComponent<PlayUIAnim> ().delay);
		}

		for (int i = 0; i < LevelsUnlocked; i++) 
		{
			allLevels [i].GetComponent<Button> ().interactable = true;
		}
	}




	public void PlayButton()
	{
		gameObject.GetComponent<AudioSource> ().PlayOneShot (Button_Sound);
		StartCoroutine ("MMToLS");
	}

	public void More()
	{
		gameObject.GetComponent<AudioSource> ().PlayOneShot (Button_Sound);
		Application.OpenURL ("https://play.google.com/store/apps/dev?id=DEVELOPER_ID&hl=en");
	}

	public void Rate()
	{
		gameObject.GetComponent<AudioSource> ().PlayOneShot (Button_Sound);
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.game&hl=en");
	}

	/// <summary>
	/// Timeline: items animate and the fade runs, then after 1 s the loading panel shows for 3 s.
	/// An interstitial ad follows, then the panels swap and the level-select items animate, for
	/// about 4 s in all.
	/// </summary>
	public IEnumerator MMToLS()
	{
		for (int i = 0; i < MMItems.Length; i++) 
		{
			MMItems [i].GetComponent<PlayUIAnim> ().Invoke ("PlayAnim", MMItems [i].GetComponent<PlayUIAnim> ().delay);
		}
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		yield return new WaitForSeconds (1f);
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		loading.SetActive(true);
		yield return new WaitForSeconds (3f);
		loading.SetActive(false);
        ConsoliAds.Instance.ShowInterstitial(ConsoliAds.scene.MAINMENU);
        FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		LSPanel.SetActive (true);
		MMPanel.SetActive (false);
		for (int i = 0; i < LSItems.Length; i++) 
		{
			LSItems [i].GetComponent<PlayUIAnim> ().Invoke ("PlayAnim", LSItems [i].GetComponent<PlayUIAnim> ().delay);
		}
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
	}


	public void BackToMM()
	{
		gameObject.GetComponent<AudioSource> ().PlayOneShot (Button_Sound);
		StartCoroutine ("LSToMM");
	}

	/// <summary>
	/// Shorter than MMToLS: there is no loading panel or ad, only a 1 s fade before the panels swap
	/// back.
	/// </summary>
	public IEnumerator LSToMM()
	{
		for (int i = 0; i < LSItems.Length; i++) 
		{
			LSItems [i].GetComponent<PlayUIAnim> ().Invoke ("PlayAnim", LSItems [i].GetComponent<PlayUIAnim> ().delay);
		}
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		yield return new WaitForSeconds (1f);

		LSPanel.SetActive (false);
		MMPanel.SetActive (true);
		for (int i = 0; i < MMItems.Length; i++) 
		{
			MMItems [i].GetComponent<PlayUIAnim> ().Invoke ("PlayAnim", MMItems [i].GetComponent<PlayUIAnim> ().delay);
		}
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
	}



	/// <summary>
	/// Started by name with one argument.
	/// </summary>
	public void LoadLevel(int levelno)
	{
		StartCoroutine ("LoadingLevel", levelno);
	}

	/// <summary>
	/// About 19 s pass between the click and the scene load: 1 s of fade, 3 s of loading, then 15 s
	/// of hints after the ad and banner calls.
	/// </summary>
	public IEnumerator LoadingLevel(int levelno)
	{

		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		yield return new WaitForSeconds (1f);
		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		loading.SetActive(true);
		yield return new WaitForSeconds (3f);
        ConsoliAds.Instance.ShowInterstitial(ConsoliAds.scene.LEVEL);   
        ConsoliAds.Instance.HideBanner ();
		// The hints component must sit on a direct child named hints under the loading object.
		loading.transform.FindChild ("hints").GetComponent<hintLoading> ().StartCoroutine ("ShowHints");
        yield return new WaitForSeconds(15f);
		SceneManager.LoadScene (levelno);
	}



	public void Settings()
	{
		SettingsPanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
	}
    /// <summary>
    /// Stores 0 under the Graphics key and disables the low button while enabling the high one.
    /// </summary>
    public void LowQ()
    {
        PlayerPrefs.SetInt("Graphics",0);
        lowQ.interactable = false;
        highQ.interactable = true;
    }
    public void HighQ()
    {
        PlayerPrefs.SetInt("Graphics", 1);
        lowQ.interactable = true;
        highQ.interactable = false;
    }

}
