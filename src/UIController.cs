/*
 * Runs the in-game interface and level flow: an opening title and tutorial sequence, pause and
 * resume, the complete and failed panels with level unlocking, scene loading, the swap to the
 * shooter player, and the steering toggle. Every player and level-type action goes through the
 * GameManager found in Start. Pausing sets the global Time.timeScale to 0, so the loading
 * coroutines wait in real time, while the start and swap coroutines wait in scaled time and stall
 * during a pause.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;

public class UIController : MonoBehaviour {

	/// <summary>
	/// Static, so every UIController shares it and it outlives scene loads; Start sets it back to
	/// true and ChangeDriveInput flips it.
	/// </summary>
	public static bool isSteering = true;
	public GameObject controls;
	public GameObject InGameUI;
	public GameObject vehicleControls;
	public GameObject MelleControls;
	public GameObject IntenseShooterControles;
	public GameObject steerUI_Car;
	public GameObject buttonUI_Car;
	public GameObject LevelCompletePanel;
	public GameObject LevelFailedPanel;
	public GameObject PausePanel;
	public GameObject levelTitle;
	public GameObject Tutorial_Intro_Panel;
	public GameObject LevelEnd_Panel;
	public GameObject FadePanel;
	public GameObject cash_text_UI;
	public GameObject people_text_UI;
	public GameObject cars_text_UI;
	public GameObject EnterCarDoor_UI;
	public GameObject ExitCarDoor_UI;
	//other UI
	public AudioClip buttonPress;

	public GameObject loading;


	[HideInInspector]
	public GameManager GM;


	void Start ()
	{
		
		// Time.timeScale is global and keeps its value across scene loads, so a scene loaded from
		// the pause panel would otherwise start at 0.
		Time.timeScale = 1;
		isSteering = true;
		StartCoroutine ("StartingShashka");
		// Needs an object named GameManager with a GameManager component; every method that
		// touches GM relies on this lookup.
		GM = GameObject.Find ("GameManager").GetComponent<GameManager> ();
	}

	public void TimeResume(){
		Time.timeScale = 1;
	}

	public void WalkRun ()
	{
		GM.player.GetComponent<Invector.CharacterController.vTopDownController> ().WalkRun ();
	}

	/// <summary>
	/// The fade and the level-type change happen at once, but the player swap waits three seconds
	/// in SwtchActive.
	/// </summary>
	public void SwitchPlayer (){

		FadePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		GM.levelType = GameManager.LevelType.ThirdPersonShooter;
		StartCoroutine (SwtchActive());

	}
	public IEnumerator SwtchActive (){
		
		// Scaled wait, so a pause during the fade also holds back the swap.
		yield return new  WaitForSeconds (3f);

		FadePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();

		GM.IntenseActive ();

		// Unparenting first means the shooter player stops following its parent's transform before
		// it is shown.
		GM.IntensePlayer.transform.parent = null;
		GM.IntensePlayer.SetActive (true);
		MelleControls.SetActive (false);
		GM.player.SetActive (false);
		GM.player_Cam.SetActive (false);
		IntenseShooterControles.SetActive (true);
	}


	//  level status 

	public IEnumerator StartingShashka (){	
		levelTitle.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		// The title shows for 5 scaled seconds, then 2 real seconds pass before the fade and the
		// tutorial panel start.
		yield return new WaitForSeconds (5f);
		levelTitle.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		yield return new WaitForSecondsRealtime (2f);

		FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		Tutorial_Intro_Panel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
	}

	public void SpecialAttackManager(){
		GM.player.GetComponent<PlayerScript> ().SpecialAttack ();
	}



	public void PauseGame() {
		
		controls.SetActive (false);
		Time.timeScale = 0;
		// The car camera's listener is muted only if that object is in the scene.
		if(GameObject.Find ("CarCamera") != null){
			GameObject.Find ("CarCamera").GetComponent<AudioListener>().enabled = false;}
		GetComponent<AudioSource> ().PlayOneShot (buttonPress);
		PausePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		if (GM.levelType == GameManager.LevelType.MelleCombat) {
			// Melee levels also zero the motor's own timeScale field, and ResumeGame sets it back
			// to 1.
			GM.player.GetComponent<Invector.vThirdPersonMotor> ().timeScale = 0;
		}
		ConsoliAds.Instance.ShowInterstitial (3);
	}

	public void ResumeGame() {
		
		controls.SetActive (true);
		Time.timeScale = 1;
		if(GameObject.Find ("CarCamera") != null){
			GameObject.Find ("CarCamera").GetComponent<AudioListener>().enabled = true;}
		GetComponent<AudioSource> ().PlayOneShot (buttonPress);
		PausePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();

		if (GM.levelType == GameManager.LevelType.MelleCombat) {			
			GM.player.GetComponent<Invector.vThirdPersonMotor> ().timeScale = 1;
		}
	}


//	level complete
	public void LevelComplete() {
		
		InGameUI.SetActive (false);
		LevelCompletePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();

		// Raises the unlock only when the current build index is at least the stored value and
		// below 9: stored 3 and scene 3 complete store 4, replaying scene 2 keeps 4, and scene 9
		// stores nothing.
		if ((PlayerPrefs.GetInt ("LevelsUnlocked") <= Application.loadedLevel) && (Application.loadedLevel < 9)) {
			
			PlayerPrefs.SetInt ("LevelsUnlocked", Application.loadedLevel + 1);
		}
		ConsoliAds.Instance.ShowInterstitial (4);
	}

	//level failed
	public void LevelFailed() {
		
		InGameUI.SetActive (false);
		LevelFailedPanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		ConsoliAds.Instance.ShowInterstitial (5);
	}



	//scene manager
	public void LoadNextLevel() {
		
		GetComponent<AudioSource> ().PlayOneShot (buttonPress);
		// Build index 9 is handled as the last level, so it goes back to scene 0 instead of
		// loading index 10.
		if ( Application.loadedLevel == 9) {
			StartCoroutine ("GameFinishLoading");
		} else {
			StartCoroutine("Loading");
		}

	}
	public IEnumerator Loading(){

		// Real-time waits keep loading going when timeScale is 0; the next scene loads after about
		// 11 seconds.
		yield return new WaitForSecondsRealtime(1f);
		loading.SetActive (true);
		loading.transform.FindChild ("hints").GetComponent<hintLoading> ().StartCoroutine ("ShowHints");
		yield return new WaitForSecondsRealtime(10f);
		SceneManager.LoadScene(Application.loadedLevel + 1);
	}
	public IEnumerator GameFinishLoading(){

		// Unscaled animation lets the fade play even while the game is paused.
		FadePanel.GetComponent<EasyTween> ().SetUnscaledTimeAnimation (true);
		FadePanel.GetComponent<EasyTween> ().SetAnimatioDuration(1.0f);
		FadePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		yield return new WaitForSecondsRealtime(1f);
		FadePanel.GetComponent<EasyTween> ().OpenCloseObjectAnimation ();
		loading.SetActive (true);
		loading.transform.FindChild ("hints").GetComponent<hintLoading> ().StartCoroutine ("ShowHints");
		yield return new WaitForSecondsRealtime(5f);
		SceneManager.LoadScene(0);
	}

	public void Restart() {
		GetComponent<AudioSource> ().PlayOneShot (buttonPress);
		// Reloads the current build index.
		SceneManager.LoadScene(Application.loadedLevel);


	}

	public void GoToMainMenu() {
		GetComponent<AudioSource> ().PlayOneShot (buttonPress);
		SceneManager.LoadScene(0);
	}




	//other features


	public void ChangeDriveInput (){
		// Only one of the steering and button car controls is active at a time, matching
		// isSteering.
		if (isSteering == true) {
			isSteering = false;
			steerUI_Car.SetActive (false);
			buttonUI_Car.SetActive (true);
		} else {
			isSteering = true;
			steerUI_Car.SetActive (true);
			buttonUI_Car.SetActive (false);
		}
	}

}
