/*
 * Runs a character that panics when aimed at, flees to a safe point after being hit, and sets off
 * level events when it dies. Start caches the sibling components. GetHit is the central entry
 * point, reached from CallGetHitFromAnimator, from a fast car collision, or from outside callers.
 * It alerts the listed partners once, restarts a five-second timer that ends in RunToSafePoint,
 * lowers health, and on the first lethal hit runs the spawn, enable, arrow and disable rules
 * against the manager's defeated-enemy tally before shutting down movement, collision and this
 * script. FixedUpdate finishes a flight by handing off to an enemy found at the destination.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class NPCScript : MonoBehaviour {
	public bool canBeTargeted = true;

	public GameManager gameManager;
	public bool isTargeted = false;
	/// <summary>
	/// Candidate flee destinations; RunToSafePoint indexes this array, so it needs at least one
	/// entry.
	/// </summary>
	public Transform[] safePoints;
	public Animator animator;
	/// <summary>
	/// Index of the last randomly chosen safe point; -1 lets the first pick accept any index.
	/// </summary>
	public int currentSafePoint = -1;
	private NavMeshAgent nma;
	private HealthManager hm;
	private AICharacterControl aicc;

	private SpriteRenderer[] spriteRenderers;
	public GameObject bloodParticle;

	public bool isDead;

	public bool isRunToSafe;

	public bool canBeHit = true;

	/// <summary>
	/// Parallel spawn rules: instantiateAfter and numberOfEnemies1 are read at the same index as
	/// each entry here, so they must be at least as long.
	/// </summary>
	public GameObject[] instantiateObject;
	public EnableAfter[] instantiateAfter;
	public int[] numberOfEnemies1;
	/// <summary>
	/// AllEnemiesKilled fires when enemiesDefeated equals levelEnemies, and NumberOfEnemies when it
	/// equals the paired count. The test is equality, so a rule fires only if this character dies
	/// exactly at that tally. ThisEnemyKilled fires on this death unconditionally.
	/// </summary>
	public enum EnableAfter {AllEnemiesKilled = -1, ThisEnemyKilled = 0, NumberOfEnemies = 1};
	//GameObject refernce of objects to be enabled on death
	public GameObject[] enableObject;
	public EnableAfter[] enableAfter;
	public int[] numberOfEnemies2;
	//GameObject refernce of objects to be disabled on death
	public GameObject[] disableobject;
	public DisableAfter[] disableAfter;
	public int[] numberOfEnemies4;
	/// <summary>
	/// Uses the same -1/0/1 meanings as EnableAfter, applied to the disable rules.
	/// </summary>
	public enum DisableAfter {AllEnemiesKilledDisableAfter = -1, ThisEnemyKilledDisableAfter = 0, NumberOfEnemiesDisableAfter = 1};

	/// <summary>
	/// When set, updateAfter and numberOfEnemies3 decide whether this death advances the navigation
	/// arrows, using the EnableAfter test.
	/// </summary>
	public bool updateArrow;
	public EnableAfter updateAfter;
	public int numberOfEnemies3;

	public AudioClip[] getHitAudio;

	/// <summary>
	/// A non-empty state name is played at Start with StartAnim set; any hit later clears
	/// StartAnim.
	/// </summary>
	public string startAnim = string.Empty;

	/// <summary>
	/// Alerted once, on the first hit. NPCScript partners stop fleeing and stand in panic. Any
	/// other partner must carry AICharacterControl and EnemyAI, which are pointed at the player.
	/// </summary>
	public GameObject[] partners;
	public bool partnersAlerted;

	public bool levelFailIfKilled;

	public bool incrementEnemiesKilled;

	public RagdollHelper ragdollHelper;

	// Use this for initialization
	void Start () {
		// Each lookup is guarded, so a missing component leaves the field as it was; animator and
		// ragdollHelper keep any Inspector value.
		if(GetComponent<Animator>()){
			animator = GetComponent<Animator>();
		}
		if(GetComponent<NavMeshAgent>()){
			nma = GetComponent<NavMeshAgent>();
		}
		if(GetComponent<AICharacterControl>()){
			aicc = GetComponent<AICharacterControl>();
		}
		if(GetComponent<HealthManager>()){
			hm = GetComponent<HealthManager>();
		}
		if(GetComponent<RagdollHelper>()){
			ragdollHelper = GetComponent<RagdollHelper>();
		}
		
		if(startAnim != string.Empty){
			animator.SetBool("StartAnim", true);
			animator.Play(startAnim);
		}
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// isRunToSafe is set only by runToSafe. Clearing it first makes the handoff below run once
		// per flight.
		if(isRunToSafe && Vector3.Distance(transform.position, GetComponent<AICharacterControl>().target.transform.position) < 1){
			isRunToSafe = false;
			// A destination carrying EnemyAI is turned on the player and this character's target
			// is cleared; a plain safe point leaves the target set.
			if(GetComponent<AICharacterControl>().target.GetComponent<EnemyAI>() != null){
				GetComponent<AICharacterControl>().target.GetComponent<EnemyAI>().playerDetected = true;
				GetComponent<AICharacterControl>().target.GetComponent<AICharacterControl>().target = gameManager.player.transform;
				GetComponent<AICharacterControl>().target = null;
			}
		}
	}

	/// <summary>
	/// Paired with StopPanicAfraid: both keep isTargeted and the PanicAfraid animator bool in step.
	/// OutOfAim is the stop path.
	/// </summary>
	public void StartPanicAfraid(){
		isTargeted = true;
		animator.SetBool("PanicAfraid", true);
	}

	public void StopPanicAfraid(){
		isTargeted = false;
		animator.SetBool("PanicAfraid", false); 
	}

	public void OutOfAim(){
		StopPanicAfraid();
	}

	/// <summary>
	/// Started and stopped by name, so each hit in GetHit restarts a full five-second delay before
	/// fleeing.
	/// </summary>
	IEnumerator runToSafe(){
		yield return new WaitForSeconds(5);
		isRunToSafe = true;
		RunToSafePoint();
	}

	/// <summary>
	/// With several safe points, it draws until it differs from the last choice. For example, with
	/// three points and currentSafePoint 1, Random.Range(0, 3) repeats until it returns 0 or 2.
	/// With a single point it always uses index 0 and leaves currentSafePoint unchanged. The
	/// character also becomes untargetable and slows to agent speed 1.
	/// </summary>
	public void RunToSafePoint(){
		canBeTargeted = false;
		animator.SetBool("PanicStand", false);
		OutOfAim();
		int sp;
		if(safePoints.Length > 1){
			do {
				sp = Random.Range(0, safePoints.Length);
			} while (sp == currentSafePoint);
			currentSafePoint = sp;
		} else {
			sp = 0;
		}
		animator.SetBool("PanicStand", false);
		animator.SetBool("PanicAfraid", false);
		aicc.SetTarget(safePoints[sp]);
		nma.speed = 1;
	}

	/// <summary>
	/// Clears canBeHit for 0.4 seconds through the CanBeHit coroutine.
	/// </summary>
	public void SetCanBeHit(){
		canBeHit = false;
		StartCoroutine("CanBeHit");
	}

	IEnumerator CanBeHit(){
		yield return new WaitForSeconds(0.4f);
		canBeHit = true;
	}

	//Function to reduce NPC's health on hit
	public void GetHit(int damage, bool showBlood = true, bool activateRagdoll = false){
		if(!partnersAlerted){
			for (int i = 0; i < partners.Length; i++){
				if(partners[i].GetComponent<NPCScript>() != null){
					partners[i].GetComponent<NPCScript>().StopCoroutine("runToSafe");
					partners[i].GetComponent<NPCScript>().isRunToSafe = false;
					partners[i].GetComponent<NPCScript>().animator.SetBool("StartAnim", false);
					partners[i].GetComponent<NPCScript>().animator.SetBool("PanicStand", true);
				} else {
					partners[i].GetComponent<AICharacterControl>().target = gameManager.player.transform;
					partners[i].GetComponent<EnemyAI>().playerDetected = true;
				}
			}
			partnersAlerted = true;
		}

		// A dead NPC neither flees nor panics again.
		if(!isDead){
			StopCoroutine("runToSafe");
			isRunToSafe = false;
			StartCoroutine("runToSafe");

			animator.SetBool("StartAnim", false);
			animator.SetBool("PanicStand", true);
		}
		// The GetHit trigger fires on every call, including on an already dead character.
		animator.SetTrigger("GetHit");
		if(hm.health > 0){
			if(showBlood){
				// Blood spawns at fixed offsets from the root, roughly at chest height.
				Instantiate(bloodParticle, new Vector3(transform.position.x + 0.007f, transform.position.y + 1.37f, transform.position.z - 0.13f), Quaternion.identity);
			}
			hm.health -= damage;

			if(getHitAudio.Length > 0){
				GetComponent<AudioSource>().PlayOneShot(getHitAudio[Random.Range(0, getHitAudio.Length)]);
			}
		}
		// For example, health 30 with damage 1000 leaves -970 and enters here once. Later hits
		// skip both the subtraction and this block.
		if(hm.health <= 0 && !isDead){
			if(levelFailIfKilled){
				gameManager.StartCoroutine("LevelFailed", 1f);
			}
			if(incrementEnemiesKilled){
				// EnemyKilled runs before the rule checks below, so any change it makes to the
				// manager's tally is visible to them.
				gameManager.EnemyKilled();
			}
			
			if(activateRagdoll && ragdollHelper){
				ragdollHelper.ragdolled = true;
			}

			StopCoroutine("runToSafe");
			isDead = true;
			// Dropping the tag makes CompareTag checks against the old tag fail for this object.
			gameObject.tag = "Untagged";
			//instantiate
			for(int g = 0; g < instantiateObject.Length; g++){
				if(instantiateAfter[g] == EnableAfter.AllEnemiesKilled){
					if(gameManager.enemiesDefeated == gameManager.levelEnemies){
						// Copies appear 0.1 units above this character. SetActive(true) activates
						// them even if the source object was inactive.
						GameObject spawned = Instantiate(instantiateObject[g].gameObject);
						spawned.transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
						spawned.SetActive(true);
					}
				} else if(instantiateAfter[g] == EnableAfter.NumberOfEnemies){
					if(gameManager.enemiesDefeated == numberOfEnemies1[g]){
						GameObject spawned = Instantiate(instantiateObject[g].gameObject);
						spawned.transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
						spawned.SetActive(true);
					}
				} else if(instantiateAfter[g] == EnableAfter.ThisEnemyKilled){
					GameObject spawned = Instantiate(instantiateObject[g].gameObject);
					spawned.transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
					spawned.SetActive(true);
				}
			}
			//enable
			for(int i = 0; i < enableObject.Length; i++){
				if(enableAfter[i] == EnableAfter.AllEnemiesKilled){
					if(gameManager.enemiesDefeated == gameManager.levelEnemies){
						enableObject[i].SetActive(true);
					}
				} else if(enableAfter[i] == EnableAfter.NumberOfEnemies){
					if(gameManager.enemiesDefeated == numberOfEnemies2[i]){
						enableObject[i].SetActive(true);
					}
				} else if(enableAfter[i] == EnableAfter.ThisEnemyKilled){
					enableObject[i].SetActive(true);
				}
			}
			//Arrows: both kinds advance together, as in CarScript.
			if(updateArrow){
				if(updateAfter == EnableAfter.AllEnemiesKilled){
					if(gameManager.enemiesDefeated == gameManager.levelEnemies){
						if(gameManager.arrow){
							gameManager.arrow.IncrementTarget();
						}
						if(gameManager.arrow2D){
							gameManager.arrow2D.IncrementTarget();
						}
					}
				} else if(updateAfter == EnableAfter.NumberOfEnemies){
					if(gameManager.enemiesDefeated == numberOfEnemies3){
						if(gameManager.arrow){
							gameManager.arrow.IncrementTarget();
						}
						if(gameManager.arrow2D){
							gameManager.arrow2D.IncrementTarget();
						}
					}
				} else if(updateAfter == EnableAfter.ThisEnemyKilled){
					if(gameManager.arrow){
						gameManager.arrow.IncrementTarget();
					}
					if(gameManager.arrow2D){
						gameManager.arrow2D.IncrementTarget();
					}
				}
			}
			//Disable
			for(int z = 0; z < disableobject.Length; z++){
				if(disableAfter[z] == DisableAfter.AllEnemiesKilledDisableAfter){
					if(gameManager.enemiesDefeated == gameManager.levelEnemies){
						disableobject[z].SetActive(false);
					}
				} else if(disableAfter[z] == DisableAfter.NumberOfEnemiesDisableAfter){
					if(gameManager.enemiesDefeated == numberOfEnemies4[z]){
						disableobject[z].SetActive(false);
					}
				} else if(disableAfter[z] == DisableAfter.ThisEnemyKilledDisableAfter){
					disableobject[z].SetActive(false);
				}
			}
			animator.SetBool("Dead", true);
			

			if(GetComponent<RunCirclesNavMesh>()){
				GetComponent<RunCirclesNavMesh>().enabled = false;
			}
			if(GetComponent<AICharacterControl>()){
				GetComponent<AICharacterControl>().enabled = false;
			}
			if(GetComponent<NavMeshAgent>()){
				GetComponent<NavMeshAgent>().speed = 0;
			}
			if(GetComponent<CapsuleCollider>()){
				GetComponent<CapsuleCollider>().enabled = false;
			}
			// This disables this very component, which stops FixedUpdate; GetHit can still be
			// called directly.
			if(GetComponent<NPCScript>()){
				GetComponent<NPCScript>().enabled = false;
			}
			if(GetComponent<NavMeshAgent>()){
				GetComponent<NavMeshAgent>().enabled = false;
			}
			if(GetComponent<Rigidbody>()){
				GetComponent<Rigidbody>().isKinematic = true;
			}
			// Only child sprites named radarSprite are hidden.
			spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer spriteRenderer in spriteRenderers){
				if(spriteRenderer.transform.name == "radarSprite"){
					spriteRenderer.transform.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// A 1000-point hit without blood or ragdoll; it kills whenever remaining health is at most
	/// 1000.
	/// </summary>
	public void CallGetHitFromAnimator(){
		GetHit(1000, false, false);
	}

	void OnCollisionEnter(Collision col){
		if(col.gameObject.CompareTag("PlayerCar")){
			if(col.gameObject.GetComponent<Rigidbody>()){
				// Only a PlayerCar-tagged body moving faster than 1 unit per second counts; slower
				// contact does nothing.
				if(col.gameObject.GetComponent<Rigidbody>().velocity.magnitude > 1f){
					GetHit(1000, true, true);
				}
			}
		}
	}
}
