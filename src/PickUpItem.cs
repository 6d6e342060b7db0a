/*
 * Shows InteractButton while a collider tagged ActiveTag stays in this trigger and hides it on
 * exit; public methods toggle listed objects or fade out and start level completion.
 */
using UnityEngine;

public class PickUpItem : MonoBehaviour {

	public string ActiveTag = "Player";
	public GameObject InteractButton;
	public GameObject[] activeObjects;
	public GameObject[] deactiveObjects;
	private UIController UICont;

	// Use this for initialization
	void Start ()
	{
		 // Requires a scene object named UIController carrying that component; LevelComplete reads
		 // this reference.
		 UICont = GameObject.Find("UIController").GetComponent<UIController>();
	}

	public void Activate()
	{
		for (int i = 0; i < activeObjects.Length; i++)
		{
			activeObjects[i].SetActive(true);
		}
	}

	public void LevelComplete()
	{
		UICont.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
		// The GM coroutine is started by name, receiving 3f as its argument.
		UICont.GM.StartCoroutine("LevelComplete",3f);
	}

	public void DeActivate()
	{
		for (int i = 0; i < deactiveObjects.Length; i++)
		{
			deactiveObjects[i].SetActive(false);
		}
	}

	void OnTriggerStay(Collider col)
	{
		if(col.gameObject.CompareTag(ActiveTag))
		{
			InteractButton.SetActive(true);
		}
	}

	void OnTriggerExit(Collider col)
	{
		if(col.gameObject.CompareTag(ActiveTag))
		{
			InteractButton.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
