using UnityEngine;

/// <summary>
/// The player's reach trigger: holds the enemy inside it for the takedowns.
/// </summary>
public class SpecialAttackZoneScript : MonoBehaviour
{
    public GameObject currentTarget;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Enemy"))
        {
            currentTarget = col.gameObject;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject == currentTarget)
        {
            currentTarget = null;
        }
    }
}
