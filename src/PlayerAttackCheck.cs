/*
 * Damages colliders whose tag is in targetTags, only for the specialMelee part while the player's
 * meleeHitting is set. ApplyDamage checks EnemyAI before NPCScript and hits only targets whose
 * canBeHit is true, calling SetCanBeHit before GetHit.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAttackCheck : MonoBehaviour {

	public enum HittingObject
	{
		rightHand,
		leftHand,
		rightFoot,
		leftFoot,
		specialMelee
	};

	public HittingObject hittingObject;
	public PlayerScript ps;
	public int damage = 50;
	public bool showBlood = true;
	public List<string> targetTags;
	public bool activateRagdoll;

	public void ApplyDamage(Collider col)
	{

		if (col.gameObject.GetComponent<EnemyAI>()) 
		{
			if(col.gameObject.GetComponent<EnemyAI>().canBeHit)
			{
				col.gameObject.GetComponent<EnemyAI>().SetCanBeHit();
				// The final 1 is passed only on the EnemyAI path; NPCScript.GetHit takes three
				// arguments.
				col.gameObject.GetComponent<EnemyAI>().GetHit(damage,showBlood,activateRagdoll,1);
				Debug.Log("Player hit");
			}

		}else if (col.gameObject.GetComponent<NPCScript>())
		{
			if(col.gameObject.GetComponent<NPCScript>().canBeHit)
			{
				col.gameObject.GetComponent<NPCScript>().SetCanBeHit();
				col.gameObject.GetComponent<NPCScript>().GetHit(damage,showBlood,activateRagdoll);
				Debug.Log("Player hit");
			}
		}


	}

	void OnTriggerEnter (Collider col)

	{
		
		if(targetTags.Contains(col.gameObject.tag))
		{
			
			Debug.Log(col.gameObject.name + " " + gameObject.name);
			
			// Other HittingObject values pass the tag check but apply no damage here.
			if(hittingObject == HittingObject.specialMelee && ps.meleeHitting)
			{
				
				ApplyDamage(col);		
			}
			
			
		}
	}
}
