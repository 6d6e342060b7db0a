/*
 * Keeps a single health count on its object, starting at 100.
 */
using UnityEngine;

public class HealthManager : MonoBehaviour
{
    public int health = 100;
}
