using UnityEngine;
using Invector.CharacterController;

/// <summary>
/// On an enemy's forearm: a punch that lands while the enemy is hitting hurts the player once.
/// </summary>
public class HitCheck : MonoBehaviour
{
    public EnemyAI enemyAI;

    public float damage = 10f;

    void OnTriggerEnter(Collider col)
    {
        if (enabled && enemyAI.hitting && col.gameObject.CompareTag("Player"))
        {
            col.gameObject.GetComponent<vTopDownController>().currentHealth -= damage;
            enemyAI.hitting = false;
        }
    }
}
