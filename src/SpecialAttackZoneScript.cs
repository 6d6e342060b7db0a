using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's reach trigger: holds an enemy inside it for the takedowns.
/// </summary>
public class SpecialAttackZoneScript : MonoBehaviour
{
    public GameObject currentTarget;

    List<GameObject> inside = new List<GameObject>();

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Enemy"))
        {
            inside.Add(col.gameObject);
            currentTarget = col.gameObject;
        }
    }

    void OnTriggerExit(Collider col)
    {
        // Destroyed and dead guards, which lose the Enemy tag, are no longer held.
        inside.RemoveAll(g => g == col.gameObject || !g || !g.CompareTag("Enemy"));
        if (col.gameObject == currentTarget)
        {
            // A guard still inside is held in place of the one that left.
            currentTarget = inside.Count > 0 ? inside[inside.Count - 1] : null;
        }
    }
}
