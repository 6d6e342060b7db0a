/*
 * An empty component: Start and Update both have empty bodies.
 */
using UnityEngine;

public class UIController_Intense : MonoBehaviour
{



    void Start()
    {

    }
    void Update()
    {

    }
}
