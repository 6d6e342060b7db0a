using UnityEngine;

/// <summary>
/// The player's gun: shoots along its facing and hits the enemy or civilian there.
/// </summary>
public class PlayerWeaponScript : MonoBehaviour
{
    public float range = 30f;

    public int damage = 25;

    public void Fire()
    {
        RaycastHit hit;
        if (Physics.Linecast(transform.position, transform.position + transform.forward * range, out hit))
        {
            if (hit.collider.GetComponent<EnemyAI>())
            {
                hit.collider.GetComponent<EnemyAI>().GetHit(damage);
            }
            else if (hit.collider.GetComponent<NPCScript>())
            {
                hit.collider.GetComponent<NPCScript>().GetHit(damage);
            }
        }
    }
}
