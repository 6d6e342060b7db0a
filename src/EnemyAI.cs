/*
 * Runs one hostile character's combat, damage and death. While the player is detected, FixedUpdate
 * compares the navigation agent's remaining distance with its stopping distance and, in reach,
 * either loops punch triggers (no weapon manager) or aims and fires limited bursts (with one).
 * GetHit alerts partners, subtracts health and, when health reaches zero, runs a one-time death
 * routine. That routine counts the kill, reveals, enables or disables configured objects, advances
 * the guidance arrows, and shuts down movement, collision and this component. The rules that
 * depend on a count read the game manager's enemiesDefeated after EnemyKilled has run.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Characters.ThirdPerson;

public class EnemyAI : MonoBehaviour 
{
	public GameManager gameManager;
    /// <summary>
    /// playerDetected gates every branch of FixedUpdate; autoTargetPlayer makes Start set it and
    /// aim the character controller at the player at once.
    /// </summary>
    public bool playerDetected = false,autoTargetPlayer = false,detectedByPublic = false;
	public bool hitting = false;
    /// <summary>
    /// Seconds before each Punch trigger and again before each HitStick trigger, so a value of 3
    /// gives one full punch cycle every 6 s.
    /// </summary>
    public float reHitTime = 3f;
    /// <summary>
    /// Cleared by SetCanBeHit and set back to true 0.4 s later by the CanBeHit coroutine.
    /// </summary>
    public bool canBeHit = true;
	public GameObject bloodParticle;
	public GameObject forearm;
	public bool isDead = false;

	/// <summary>
	/// Entry i of instantiateAfter and numberOfEnemies1 configures entry i here, so those arrays
	/// must be at least as long as this one.
	/// </summary>
	public GameObject[] instantiateObject;
	/// <summary>
	/// AllEnemiesKilled fires when enemiesDefeated equals levelEnemies, NumberOfEnemies when it
	/// equals the entry's own count exactly, and ThisEnemyKilled fires on this death
	/// unconditionally. With a count of 3, only the death that makes the total exactly 3 fires the
	/// entry.
	/// </summary>
	public enum EnableAfter
	{
		AllEnemiesKilled = -1,
		ThisEnemyKilled,
		NumberOfEnemies
	}
	public EnableAfter[] instantiateAfter;
	public int[] numberOfEnemies1;
	/// <summary>
	/// Indexed in parallel with enableAfter and numberOfEnemies2, as the instantiate lists are.
	/// </summary>
	public GameObject[] enableObject;
	public EnableAfter[] enableAfter;
	public int[] numberOfEnemies2;

    /// <summary>
    /// When true, updateAfter and numberOfEnemies3 decide whether this death advances the guidance
    /// arrows.
    /// </summary>
    public bool updateArrow;
    public EnableAfter updateAfter;
    public int numberOfEnemies3;

	/// <summary>
	/// Indexed in parallel with disableAfter and numberOfEnemies4, with the same three rules as
	/// EnableAfter.
	/// </summary>
	public GameObject[] disableobject;
	public enum DisableAfter
	{
		AllEnemiesKilledDisableAfter = -1,
		ThisEnemyKilledDisableAfter,
		NumberOfEnemiesDisableAfter
	}
	public DisableAfter[] disableAfter;
	public int[] numberOfEnemies4;

	private NavMeshAgent nma;
	private Animator animator;
	private HealthManager hm;
	private WeaponManagerScript wms;
	private bool inFightingStance = false;
	public AudioClip[] getHitAudio;

	public GameObject[] partners;

	/// <summary>
	/// Animator state played on start while the player is still undetected; an empty string skips
	/// the intro.
	/// </summary>
	public string startAnim = string.Empty;
    public bool partnersAlerted = false;
    /// <summary>
    /// PlayerDetected and Both are honoured by AlertPartners. Killed and Both make GetHit alert
    /// partners on the first hit it handles.
    /// </summary>
    public enum AlertPartnersAfter
    {
        Killed, PlayerDetected, Both, None
    }
    public AlertPartnersAfter alertPartnersAfter = AlertPartnersAfter.None;
    public RagdollHelper ragdollHelper;
    private SpriteRenderer[] spriteRenderers;
    /// <summary>
    /// When false, this death is left out of the game manager's kill count.
    /// </summary>
    public bool incrementEnemiesKilled = true;
	/// <summary>
	/// Components are cached first, and autoTargetPlayer is handled before PlayStartAnim, so an
	/// auto-targeting enemy skips its intro because playerDetected is already true.
	/// </summary>
	void Start () 
	{
		nma = GetComponent<NavMeshAgent>();
		animator = GetComponent<Animator>();
		hm = GetComponent<HealthManager>();

		if(GetComponent<RagdollHelper>())
			ragdollHelper = GetComponent<RagdollHelper>();

		if (GetComponent<WeaponManagerScript> ())
			wms = GetComponent<WeaponManagerScript> ();
        
        if(autoTargetPlayer)
        {
            animator.SetBool("StartAnim", false);
            playerDetected = true;
            GetComponent<AICharacterControl>().target = gameManager.player.transform;
        }

		PlayStartAnim ();
	}

	/// <summary>
	/// Fetches the Animator itself, so this also works if called before Start has cached it.
	/// </summary>
	public void PlayStartAnim()
	{
        if (startAnim != string.Empty && !playerDetected)
        {
            animator = GetComponent<Animator>();
            animator.SetBool("StartAnim", true);
            animator.Play(startAnim);

        }
	}

    private int bulletsPerBurst = 3;
    /// <summary>
    /// Each burst allows 3 shots, one per physics step while aimed. Firing the last shot
    /// starts this timer, which restores the burst of 3 after 5 s.
    /// </summary>
    IEnumerator ResetBurstLimit()
    {
        yield return new WaitForSeconds(5f);
        bulletsPerBurst = 3;
    }
	/// <summary>
	/// Neither branch runs until playerDetected is true, so an undetected enemy only follows its
	/// navigation.
	/// </summary>
	void FixedUpdate () 
	{
		if (nma.remainingDistance <= nma.stoppingDistance && playerDetected) 
		{
			if (!wms) 
			{
				animator.SetBool ("FightStance", true);

				// inFightingStance is cleared when the player gets out of reach, so the punch loop
				// starts again on the next approach.
				if (!inFightingStance) 
				{
					StartCoroutine ("StartPunching");
					inFightingStance = true;
				}
			} 
			else 
			{
				animator.SetBool ("Aim", true);
				transform.LookAt (new Vector3 (gameManager.player.transform.position.x,
					this.transform.position.y,
					gameManager.player.transform.position.z));

				if (wms.lookingAtEnemy) 
				{ 
                    // Trace: the counter goes 3 to 2 to 1 with a shot each step. At 1 the reset
                    // timer starts, and the third shot drops it to 0. No more shots are fired
                    // until the timer restores 3.
                    if (bulletsPerBurst > 0)
                    {
                        if(bulletsPerBurst == 1)
                        {
                            StartCoroutine(ResetBurstLimit());
                        }
                        bulletsPerBurst--;
                        wms.FireButton();
                    }
				} 
			}
		} 
		else if (nma.remainingDistance > nma.stoppingDistance && playerDetected) 
		{

			// Leaving reach stops the punch loop by name. This works because StartPunching starts
			// and restarts itself by that same name.
			if (!wms) {
				animator.SetBool ("FightStance", false);
				StopCoroutine ("StartPunching");
				inFightingStance = false;
			} 
			else 
			{
				animator.SetBool ("Aim", false);
			}
		}
	}

    /// <summary>
    /// Starts a 0.4 s window during which canBeHit is false.
    /// </summary>
    public void SetCanBeHit()
    {
        canBeHit = false;
        StartCoroutine("CanBeHit");
    }
    IEnumerator CanBeHit()
    {
        yield return new WaitForSeconds(0.4f);
        canBeHit = true;
    }

	/// <summary>
	/// isDead is checked only at the start of each cycle. Each cycle starts a fresh copy by name,
	/// so StopCoroutine("StartPunching") can halt the chain.
	/// </summary>
	IEnumerator StartPunching()
	{
		if (!isDead) 
		{
			yield return new WaitForSeconds (reHitTime);
			animator.SetTrigger ("Punch");
			yield return new WaitForSeconds (reHitTime);
			animator.SetTrigger ("HitStick");
			StartCoroutine ("StartPunching");
		}
	}

	/// <summary>
	/// Every 4 s it triggers GetHit, removes 50 health while health is positive, sets Dead once
	/// health is zero or below, and then starts itself again.
	/// </summary>
	IEnumerator StartGettingHit()
	{
		yield return new WaitForSeconds (4f);
		animator.SetTrigger ("GetHit");
		if (GetComponent<HealthManager> ().health > 0) 
		{
			GetComponent<HealthManager> ().health -= 50;
		}
		if (GetComponent<HealthManager> ().health <= 0) 
		{
			animator.SetBool ("Dead", true);
		}
		StartCoroutine (StartGettingHit());
	}

	/// <summary>
	/// hitting stays true for 1.5 s and is cleared early by GetHit.
	/// </summary>
	public void SetHittingTrue()
	{
		hitting = true;
		StartCoroutine (SetHittingFalse ());
	}

	IEnumerator SetHittingFalse()
	{
		yield return new WaitForSeconds (1.5f);
		hitting = false;
	}

	/// <summary>
	/// NPC partners that are not dead are switched to their panic stance. Living enemy partners
	/// target the object tagged Player and become detected. This method does not set
	/// partnersAlerted, so it can repeat.
	/// </summary>
	public void AlertPartners()
    {
        if (alertPartnersAfter == AlertPartnersAfter.Both || alertPartnersAfter == AlertPartnersAfter.PlayerDetected)
        {
            for (int i = 0; i < partners.Length; i++)
            {
                if (partners[i].GetComponent<NPCScript>() != null)
                {
                    if (!partners[i].GetComponent<NPCScript>().isDead)
                    {
                        partners[i].GetComponent<NPCScript>().animator.SetBool("StartAnim", false);
                        partners[i].GetComponent<NPCScript>().animator.SetBool("PanicStand", true);
                    }
                }
                else if (partners[i].GetComponent<EnemyAI>() != null)
                {
                    if (!partners[i].GetComponent<EnemyAI>().isDead)
                    {
                        if (partners[i].GetComponent<AICharacterControl>())
                        {
                            partners[i].GetComponent<AICharacterControl>().target = GameObject.FindGameObjectWithTag("Player").transform;
                        }

                        partners[i].GetComponent<EnemyAI>().playerDetected = true;
                        partners[i].GetComponent<EnemyAI>().animator.SetBool("StartAnim", false);
                    }
                }
            }
        }
	}


    /// <summary>
    /// Order matters: partners are alerted, the hit reaction plays, and the player becomes the
    /// target before any damage is applied. Trace: with health 100, damage 40 leaves 60 with blood
    /// and a sound. Damage 1000 drops health to -900, which the death block clamps to 0.
    /// </summary>
    public void GetHit (int damage, bool showBlood = true, bool activateRagdoll = false, int hitReactionID = 1) 
	{
        Debug.Log(hitReactionID.ToString());
		animator.SetBool ("StartAnim", false);
        if (alertPartnersAfter == AlertPartnersAfter.Both || alertPartnersAfter == AlertPartnersAfter.Killed)
        {
            if (!partnersAlerted)
            {
                for (int i = 0; i < partners.Length; i++)
                {
                    if (partners[i].GetComponent<NPCScript>() != null)
                    {
                        if (!partners[i].GetComponent<NPCScript>().isDead)
                        {
                            partners[i].GetComponent<NPCScript>().animator.SetBool("StartAnim", false);
                            partners[i].GetComponent<NPCScript>().animator.SetBool("PanicStand", true);
                        }
                    }
                    else if (partners[i].GetComponent<EnemyAI>() != null)
                    {
                        if (!partners[i].GetComponent<EnemyAI>().isDead)
                        {
                            if (partners[i].GetComponent<AICharacterControl>())
                            {
                                partners[i].GetComponent<AICharacterControl>().target = GameObject.FindGameObjectWithTag("Player").transform;
                            }


                            partners[i].GetComponent<EnemyAI>().playerDetected = true;
                            partners[i].GetComponent<EnemyAI>().animator.SetBool("StartAnim", false);
                        }
                    }
                }
                // Marked once, so the Killed and Both settings alert partners a single time per
                // enemy.
                partnersAlerted = true;
            }
        }
		hitting = false;

		animator.SetInteger ("HitReactionId", hitReactionID);
		animator.SetTrigger ("GetHit");
		// Any hit wakes the enemy, even one that was never detected.
		if(GetComponent<AICharacterControl>())
        GetComponent<AICharacterControl> ().target = gameManager.player.gameObject.transform;
		playerDetected = true;

		// Blood and the hurt sound need health above zero before the hit, so hits on a dead body
		// make neither.
		if (hm.health > 0) 
		{
			if (showBlood) 
			{
				Instantiate (bloodParticle,
					new Vector3 (transform.position.x + 0.007f, transform.position.y + 1.37f, transform.position.z - 0.13f),
					Quaternion.identity);
			}
			hm.health -= damage;

			// Random.Range with integers excludes the upper bound, so any clip can be picked and
			// the array must not be empty.
			GetComponent<AudioSource> ().PlayOneShot (getHitAudio [Random.Range (0, getHitAudio.Length)]);
		}
		if (hm.health <= 0) 
		{
			if (activateRagdoll) 
			{
				if (ragdollHelper)
				{
					ragdollHelper.ragdolled = true;
				}
			} 
			// Stops the punch loop by name before health is pinned at 0.
			StopCoroutine ("StartPunching");
			hitting = false;
			hm.health = 0;

			// The isDead guard makes the kill count, reveals, enables and arrow updates happen
			// only on the first lethal hit.
			if (!isDead) 
			{
				isDead = true;
				gameObject.tag = "Untagged";
                if (incrementEnemiesKilled)
                {
                    // Runs before the comparisons below that read enemiesDefeated.
                    gameManager.EnemyKilled();
                }
				// These are existing objects moved 0.1 above this enemy's position and activated,
				// not new copies.
				for (int i = 0; i < instantiateObject.Length; i++) 
				{
					if (instantiateAfter [i] == EnableAfter.AllEnemiesKilled) {
						if (gameManager.enemiesDefeated == gameManager.levelEnemies) 
						{
							instantiateObject[i].transform.position = new Vector3(transform.position.x,
								transform.position.y + 0.1f,
								transform.position.z);
							instantiateObject [i].SetActive (true);
						}
					}

					else if (instantiateAfter [i] == EnableAfter.NumberOfEnemies) 
					{
						if (gameManager.enemiesDefeated == numberOfEnemies1[i]) 
						{
							instantiateObject[i].transform.position = new Vector3(transform.position.x,
								transform.position.y + 0.1f,
								transform.position.z);
							instantiateObject [i].SetActive (true);
						}
					}
					else if (instantiateAfter [i] == EnableAfter.ThisEnemyKilled) 
					{
						instantiateObject[i].transform.position = new Vector3(transform.position.x,
							transform.position.y + 0.1f,
							transform.position.z);
						instantiateObject [i].SetActive (true);
					} 
				}
				for (int i = 0; i < enableObject.Length; i++) 
				{
					if (enableAfter [i] == EnableAfter.AllEnemiesKilled) 
					{
						if (gameManager.enemiesDefeated == gameManager.levelEnemies) 
						{
							enableObject [i].SetActive (true);
						}
					}

					else if (enableAfter [i] == EnableAfter.NumberOfEnemies) 
					{
						if (gameManager.enemiesDefeated == numberOfEnemies2[i]) 
						{
							enableObject [i].SetActive (true);
						}
					}
					else if (enableAfter [i] == EnableAfter.ThisEnemyKilled) 
					{
						enableObject [i].SetActive (true);
					} 
				}
				// Both arrow kinds advance together, as in CarScript.
				if (updateArrow) 
				{
					if (updateAfter == EnableAfter.AllEnemiesKilled) 
					{
						if (gameManager.enemiesDefeated == gameManager.levelEnemies) 
						{
							if (gameManager.arrow) 
							{
								gameManager.arrow.IncrementTarget ();
							}
							if (gameManager.arrow2D) 
							{
								gameManager.arrow2D.IncrementTarget ();
							}
						}
					} 
					else if (updateAfter == EnableAfter.NumberOfEnemies) 
					{
						if (gameManager.enemiesDefeated == numberOfEnemies3) 
						{
							if (gameManager.arrow) 
							{
								gameManager.arrow.IncrementTarget ();
							}
							if (gameManager.arrow2D) 
							{
								gameManager.arrow2D.IncrementTarget ();
							}
						}
					} 
					else if (updateAfter == EnableAfter.ThisEnemyKilled) 
					{
						if (gameManager.arrow) 
						{
							gameManager.arrow.IncrementTarget ();
						}
						if (gameManager.arrow2D) 
						{
							gameManager.arrow2D.IncrementTarget ();
						}
					}
				}
			}

			// This loop sits outside the isDead guard, so it runs again on any later GetHit call
			// that finds health at zero.
			for (int i = 0; i < disableobject.Length; i++) 
			{
				if (disableAfter [i] == DisableAfter.AllEnemiesKilledDisableAfter) 
				{
					if (gameManager.enemiesDefeated == gameManager.levelEnemies) 
					{
						disableobject [i].SetActive (false);
					}
				}

				else if (disableAfter [i] == DisableAfter.NumberOfEnemiesDisableAfter) 
				{
					if (gameManager.enemiesDefeated == numberOfEnemies4[i]) 
					{
						disableobject [i].SetActive (false);
					}
				}
				else if (disableAfter [i] == DisableAfter.ThisEnemyKilledDisableAfter) 
				{
					disableobject [i].SetActive (false);
				} 
			}
			// Turns off the forearm's HitCheck component.
			forearm.GetComponent<HitCheck>().enabled = false;
			animator.SetBool ("Dead", true);

            if (GetComponent<RunCirclesNavMesh>()) 
			{
				GetComponent<RunCirclesNavMesh>().enabled = false;
			}
			if (GetComponent<AICharacterControl>())
			{
				GetComponent<AICharacterControl>().enabled = false;
			}
			if (GetComponent<ThirdPersonCharacter>()) 
			{
				GetComponent<ThirdPersonCharacter>().enabled = false;
			}
			if (GetComponent<NavMeshAgent>()) 
			{
				GetComponent<NavMeshAgent>().speed = 0;
			}
			if (GetComponent<CapsuleCollider>()) 
			{
				GetComponent<CapsuleCollider>().enabled = false;
			}
			// This is the current component, so disabling it stops FixedUpdate for the corpse.
			if (GetComponent<EnemyAI>()) 
			{
				GetComponent<EnemyAI>().enabled = false;
			}
			if (GetComponent<Rigidbody>()) 
			{
				GetComponent<Rigidbody>().isKinematic = true;
			}
			if (GetComponent<NavMeshAgent>()) 
			{
				GetComponent<NavMeshAgent>().enabled = false;
			}
			// Only children named exactly radarSprite are hidden.
			spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
			foreach (var spriteRenderer in spriteRenderers) 
			{
				if (spriteRenderer.transform.name == "radarSprite") 
				{
					spriteRenderer.transform.gameObject.SetActive (false);
				}

			}
		}

	}



	/// <summary>
	/// Meant to be called by an animation event. It flags SpecialKnockout and then deals 1000
	/// damage with no blood and no ragdoll, which kills any enemy with up to 1000 health.
	/// </summary>
	public void CallGetHitFromAnimator()
	{
		animator.SetBool("SpecialKnockout",true);
		GetHit (1000, false, false, 1);
	}



	/// <summary>
	/// Each ragdoll variant turns on ragdolling and applies a velocity change to the hips body
	/// along its local axes. This one applies (0, 40, 0), the second (0, 10, -10) and the third (0,
	/// 30, -15). All three do nothing without a RagdollHelper.
	/// </summary>
	public void EnableRagdoll1()
	{
		if (ragdollHelper) 
		{
			ragdollHelper.ragdolled = true;
			transform.FindChild ("mixamorig:Hips").GetComponent<Rigidbody> ().AddRelativeForce(0, 40, 0, ForceMode.VelocityChange);

		}
	}

	public void EnableRagdoll2()
	{
		if (ragdollHelper) 
		{
			ragdollHelper.ragdolled = true;
			transform.FindChild ("mixamorig:Hips").GetComponent<Rigidbody> ().AddRelativeForce(0, 10, -10, ForceMode.VelocityChange);
		}
	}

	public void EnableRagdoll3()
	{
		if (ragdollHelper) 
		{
			ragdollHelper.ragdolled = true;
			transform.FindChild ("mixamorig:Hips").GetComponent<Rigidbody> ().AddRelativeForce(0, 30, -15, ForceMode.VelocityChange);
		}
	}




	void OnMouseDown()
	{
		gameManager.player.transform.LookAt (this.transform);
	}

	/// <summary>
	/// A player car moving faster than 1 unit per second kills outright, with blood and ragdoll.
	/// </summary>
	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.CompareTag ("PlayerCar")) 
		{
			if (col.gameObject.GetComponent<Rigidbody> () != null) 
			{
				if (col.gameObject.GetComponent<Rigidbody> ().velocity.magnitude > 1f) 
				{
					GetHit (1000, true, true);
				}
			}
		}
	}

	/// <summary>
	/// GetComponentsInChildren includes this object, so the root's own joint, colliders and
	/// Rigidbody are destroyed too. Each destruction takes effect at the end of the frame.
	/// </summary>
	public void RemoveRagdoll()
	{
		Rigidbody[] bodies = transform.GetComponentsInChildren<Rigidbody> ();
		foreach(Rigidbody r in bodies)
		{
			Debug.Log (r.gameObject.name);
			
			if (r.gameObject.GetComponent<CharacterJoint> ()) 
			{
				Destroy (r.gameObject.GetComponent<CharacterJoint> ());
			}
			if (r.gameObject.GetComponent<BoxCollider> ()) 
			{
				Destroy (r.gameObject.GetComponent<BoxCollider> ());
			}
			if (r.gameObject.GetComponent<CapsuleCollider> ()) 
			{
				Destroy (r.gameObject.GetComponent<CapsuleCollider> ());
			}
			Destroy (r);

		}

	}
	/// <summary>
	/// Root-motion toggles for animation events.
	/// </summary>
	public void RootMotionTrue()
	{
		animator.applyRootMotion = true;
	}
	public void RootMotionFalse()
	{
		animator.applyRootMotion = false;
	}
}
