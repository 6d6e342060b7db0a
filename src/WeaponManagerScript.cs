using UnityEngine;
using Invector.CharacterController;

/// <summary>
/// An enemy's gun: a line from chest height along the enemy's facing, range units long.
/// </summary>
public class WeaponManagerScript : MonoBehaviour
{
    public float range = 30f;

    public float damage = 10f;

    /// <summary>
    /// True while the gun's line forward meets the player first.
    /// </summary>
    public bool lookingAtEnemy
    {
        get { return PlayerInLine() != null; }
    }

    public void FireButton()
    {
        GameObject player = PlayerInLine();
        if (player)
        {
            player.GetComponent<vTopDownController>().currentHealth -= damage;
        }
    }

    GameObject PlayerInLine()
    {
        Vector3 muzzle = transform.position + Vector3.up * 1.5f;
        RaycastHit hit;
        if (Physics.Linecast(muzzle, muzzle + transform.forward * range, out hit) && hit.collider.CompareTag("Player"))
        {
            return hit.collider.gameObject;
        }
        return null;
    }
}
