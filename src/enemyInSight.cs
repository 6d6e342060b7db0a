/*
 * Keeps playerscript.enemiesInSight matching the Enemy-tagged colliders inside this trigger,
 * adding each living enemy once on entry and removing it on exit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class enemyInSight : MonoBehaviour
{
 

    public PlayerScript playerscript;
	
	
	void Start () {
		
	}
	void OnTriggerEnter(Collider col)
	{
        if(col.gameObject.CompareTag("Enemy"))
        {
            if (!playerscript.enemiesInSight.Contains(col.gameObject))
            {
                // Dead enemies are skipped; one that dies inside stays listed until it leaves.
                if (!col.gameObject.GetComponent<EnemyAI>().isDead)
                {
                    playerscript.enemiesInSight.Add(col.gameObject);
                }
               
            }



        }
        
	}
	void OnTriggerExit(Collider col)
	{
        if (col.gameObject.CompareTag("Enemy"))
        {
            if (playerscript.enemiesInSight.Contains(col.gameObject))
            {
                playerscript.enemiesInSight.Remove(col.gameObject);
            }
        }
	}
}
