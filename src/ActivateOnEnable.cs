/*
 * Waits for the end of the first frame, then plays the assigned EasyTween's open/close animation
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActivateOnEnable : MonoBehaviour {
public EasyTween EasyTweenStart;
	// Use this for initialization
	IEnumerator Start () {
        yield return new WaitForEndOfFrame();
        EasyTweenStart.OpenCloseObjectAnimation();
	}
	

}
