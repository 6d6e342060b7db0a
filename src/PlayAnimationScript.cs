/*
 * Each time the object is enabled, plays stateName on its Animator if present, otherwise on its
 * Animation.
 */
using UnityEngine;

public class PlayAnimationScript : MonoBehaviour {

	public Animator animator;
	public Animation animation;
	public string stateName;

	// Use this for initialization
	void Start ()
{

}
	
	// Update is called once per frame
	void Update ()
	{

	}

	void OnEnable ()
	{
		// An Inspector-assigned field is kept unless the matching component exists here.
		if (GetComponent<Animator>()) {
			animator  = GetComponent<Animator>();
		}
		else if (GetComponent<Animation>()) {
			animation = GetComponent<Animation>();
		}

		if(animator) {
			animator.Play(stateName);
		}
		else if(animation) {
			animation.Play(stateName);
		}
	}
}
