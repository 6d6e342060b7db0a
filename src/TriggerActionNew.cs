/*
 * Plays a scripted scene when a Player-tagged collider enters this trigger. OnTriggerEnter starts
 * the fade panel tween, switches off its own box collider and starts Active. After an optional
 * 3-second wait, Active pauses the player, shows or tweens the listed objects, hides or tweens the
 * others and plays an animation on Looking. Active also sets islooking, which Update turns into a
 * single LookAt toward Looking. UpdatePointText steps through PointText, typing each entry through
 * an AutoType child of PointUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerActionNew : MonoBehaviour
{
    public GameObject[] ActiveObjects;
    public GameObject[] De_ActiveObjects;
    public GameObject PointUI;
    public string[] PointText;
    /// <summary>
    /// Starts at 0, so the first UpdatePointText call plays entry 1.
    /// </summary>
    int text_Index;
    public bool ShouldDelay;
    public Transform Looking;
    UIController uicontroller;
    public bool islooking;
    void Start()
    {
        uicontroller = GameObject.Find("UIController").GetComponent<UIController>();
    }
    void Update()
    {
        // Turns the player to face Looking once after Active has run; the locks keep that facing.
        if (islooking)
        {
           uicontroller.GM.player.transform.LookAt(Looking.transform.position);
           islooking = false;
        }
    }

    public void UpdatePointText()
    {
        uicontroller.GetComponent<AudioSource>().PlayOneShot(uicontroller.buttonPress);
        // Stops any typing still running before a new entry starts.
        PointUI.transform.FindChild("PointText").GetComponent<AutoType>().StopCoroutine("PlayText");
        // With 3 entries, calls move the index to 1, then to 2 and hide Next; later calls only
        // play the sound and stop typing.
        if (text_Index < PointText.Length - 1)
        {
            text_Index++;
            PointUI.transform.FindChild("PointText").GetComponent<AutoType>().StartCoroutine("PlayText", PointText[text_Index]);
            if (text_Index == PointText.Length - 1)
            {
                PointUI.transform.FindChild("Next").gameObject.SetActive(false);
            }
        }
    }

    public IEnumerator Active(float time)
    {

        yield return new WaitForSeconds(time);


        // Update still runs while Time.timeScale is 0, so the turn happens on the next frame.
        islooking = true;
        uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();

        // Melee levels freeze only the player motor; other levels stop global time.
        if (uicontroller.GM.levelType == GameManager.LevelType.MelleCombat)
        {
            uicontroller.GM.player.GetComponent<Invector.vThirdPersonMotor>().timeScale = 0;
        }
        else
        {

            Time.timeScale = 0;
        }


        for (int i = 0; i < ActiveObjects.Length; i++)
        {

            // Objects with an EasyTween get its animation call instead of SetActive.
            if (ActiveObjects[i].GetComponent<EasyTween>())
            {
                ActiveObjects[i].GetComponent<EasyTween>().OpenCloseObjectAnimation();
            }
            else
            {
                ActiveObjects[i].SetActive(true);

            }



        }
        for (int i = 0; i < De_ActiveObjects.Length; i++)
        {
            if (De_ActiveObjects[i].GetComponent<EasyTween>())
            {
                De_ActiveObjects[i].GetComponent<EasyTween>().OpenCloseObjectAnimation();
            }
            else
            {
                De_ActiveObjects[i].SetActive(false);

            }

        }

       Looking.gameObject.GetComponent<Animator>().Play("noway");
        uicontroller.GM.PlayerMovment(0);
        uicontroller.GM.PlayerLook(false);




    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {

            uicontroller.FadePanel.GetComponent<EasyTween>().OpenCloseObjectAnimation();
            // Keeps later entries from starting the scene again.
            gameObject.GetComponent<BoxCollider>().enabled = false;
            if (ShouldDelay)
            {
                StartCoroutine("Active", 3f);
            }
            else
            {
                StartCoroutine("Active", 0);
            }


        }
    }
}
