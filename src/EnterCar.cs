using UnityEngine;

/// <summary>
/// On a car door: shows the enter button while the player is at the door.
/// </summary>
public class EnterCar : MonoBehaviour
{
    public UIController uicontroller;

    void Start()
    {
        if (!uicontroller)
        {
            uicontroller = GameObject.Find("UIController").GetComponent<UIController>();
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            uicontroller.EnterCarDoor_UI.SetActive(true);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            uicontroller.EnterCarDoor_UI.SetActive(false);
        }
    }
}
