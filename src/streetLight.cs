/*
 * Turns this object's Light on while a Player-tagged collider is inside the trigger and off when
 * it leaves.
 */
using UnityEngine;

public class streetLight : MonoBehaviour
{



    void Start()
    {

    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            gameObject.GetComponent<Light>().enabled = true;
        }
    }
    void OnTriggerExit(Collider col)
    {

        if (col.gameObject.CompareTag("Player"))
        {

            gameObject.GetComponent<Light>().enabled = false;
        }


    }
}
