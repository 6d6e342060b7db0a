/*
 * Turns a vision volume belonging to an enemy into player detection. Trigger events and an
 * optional per-frame line cast decide when the player is seen, and AlertEnemy reacts according to
 * visionType. Front or rear vision on an Enemy-tagged parent stops its patrol, sends it at the
 * player at its starting agent speed, and alerts its partners. Camera vision, and RunOnSight
 * through EnemyRun, start the level-failed coroutine and show caughtText. Every alert that acts
 * ends by deactivating this detector object, and a dead parent deactivates it too.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class PlayerDetected : MonoBehaviour {
	public GameObject parentEnemyObject;
	public GameObject[] enemiesAll;
	/* {
		FrontVision = Raycast is checked from a fixed position from front and visible radius.
		RearVision = Raycast is checked from a fixed position from back and invisble radius.
		Camera = Alert player as soon as camera detects
		RunOnSight = Enemy stops patrolling and runs towards the player.
	} */
	public enum VisionType {FrontVision, RearVision, Camera, RunOnSight};
	public VisionType visionType;
	public GameObject caughtText;
	public Transform runOnSightTarget;

	private PlayerScript playerScript;

	public bool castLine;

	public RaycastHit hit;

	Transform player;

	/// <summary>
	/// Captured in Start so that an alert returns the agent to the speed it began with.
	/// </summary>
	private float initialNMASpeed;

	// Use this for initialization
	void Start () {
		// Start needs a NavMeshAgent on the parent and a GameObject named GameManager whose player
		// has a PlayerScript.
		initialNMASpeed = parentEnemyObject.GetComponent<NavMeshAgent>().speed;
		playerScript = GameObject.Find("GameManager").GetComponent<GameManager>().player.GetComponent<PlayerScript>();
	}
	
	// Update is called once per frame
	void Update () {
		if(castLine){
			// The cast runs from 1.5 units above the enemy's root to 0.6 above the player's. It
			// alerts only when the first collider hit is tagged Player, so anything in between
			// blocks sight.
			if(Physics.Linecast(new Vector3(parentEnemyObject.transform.position.x, parentEnemyObject.transform.position.y + 1.5f, parentEnemyObject.transform.position.z), new Vector3(playerScript.gameObject.transform.position.x, playerScript.gameObject.transform.position.y + 0.6f, playerScript.gameObject.transform.position.z), out hit)){
				if(hit.collider.CompareTag("Player")){
					player = hit.collider.transform;
					AlertEnemy();
				}
			}
		}
	}

	/// <summary>
	/// Fails the level after 2 seconds and, if the parent has AICharacterControl, sends it to
	/// runOnSightTarget at speed 1.
	/// </summary>
	public void EnemyRun(){
		GameObject.Find("GameManager").GetComponent<GameManager>().StartCoroutine("LevelFailed", 2f);
		caughtText.SetActive(true);
		Debug.Log(parentEnemyObject.name + "RunOnSight");
		if(parentEnemyObject.GetComponent<AICharacterControl>()){
			parentEnemyObject.GetComponent<Animator>().SetBool("StartAnim", false);
			parentEnemyObject.GetComponent<AICharacterControl>().target = runOnSightTarget;
			parentEnemyObject.GetComponent<NavMeshAgent>().speed = 1f;
			gameObject.SetActive(false);
		} else {
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Relies on player having been set by the caller; every caller in this class sets it just
	/// before calling.
	/// </summary>
	public void AlertEnemy(){
		if(parentEnemyObject.GetComponent<EnemyAI>().isDead){
			gameObject.SetActive(false);
			return;
		}

		if(visionType == VisionType.FrontVision || visionType == VisionType.RearVision){
			// Front or rear vision on a parent not tagged Enemy behaves like RunOnSight.
			if(parentEnemyObject.tag == "Enemy"){
				Debug.Log("agaya");
				if(parentEnemyObject.GetComponent<RunCirclesNavMesh>() && parentEnemyObject.GetComponent<RunCirclesNavMesh>().enabled){
					parentEnemyObject.GetComponent<NavMeshAgent>().stoppingDistance = parentEnemyObject.GetComponent<RunCirclesNavMesh>().nmaStoppingDistance;
					parentEnemyObject.GetComponent<RunCirclesNavMesh>().enabled = false;
				}
				parentEnemyObject.GetComponent<Animator>().SetBool("StartAnim", false);
				parentEnemyObject.GetComponent<AICharacterControl>().target = player;
				parentEnemyObject.GetComponent<EnemyAI>().playerDetected = true;
				parentEnemyObject.GetComponent<EnemyAI>().AlertPartners();
				parentEnemyObject.GetComponent<NavMeshAgent>().speed = initialNMASpeed;
				gameObject.SetActive(false);
			} else {
				EnemyRun();
			}
		} else if(visionType == VisionType.Camera){
			// The camera gives a 1-second delay, shorter than EnemyRun's 2 seconds.
			GameObject.Find("GameManager").GetComponent<GameManager>().StartCoroutine("LevelFailed", 1f);
			caughtText.SetActive(true);
			Debug.Log(parentEnemyObject.name);
			if(parentEnemyObject.GetComponent<AICharacterControl>()){
				if(parentEnemyObject.GetComponent<RunCirclesNavMesh>() && parentEnemyObject.GetComponent<RunCirclesNavMesh>().enabled){
					parentEnemyObject.GetComponent<NavMeshAgent>().stoppingDistance = parentEnemyObject.GetComponent<RunCirclesNavMesh>().nmaStoppingDistance;
					parentEnemyObject.GetComponent<RunCirclesNavMesh>().enabled = false;
				}
				parentEnemyObject.GetComponent<Animator>().SetBool("StartAnim", false);
				parentEnemyObject.GetComponent<AICharacterControl>().target = player;
				parentEnemyObject.GetComponent<EnemyAI>().playerDetected = true;
				parentEnemyObject.GetComponent<EnemyAI>().AlertPartners();
				parentEnemyObject.GetComponent<NavMeshAgent>().speed = initialNMASpeed;
				gameObject.SetActive(false);
			} else {
				gameObject.SetActive(false);
			}
		} else if(visionType == VisionType.RunOnSight){
			// A crouching player is ignored by RunOnSight.
			if(!playerScript.vtdc.crouch){
				EnemyRun();
				
			}
		}
	}

	/// <summary>
	/// Both entering and leaving the volume alert for every type except RearVision, which reacts
	/// only through OnTriggerStay.
	/// </summary>
	void OnTriggerEnter(Collider col){
		if(col.gameObject.CompareTag("Player")){
			if(visionType != VisionType.RearVision){
				player = col.gameObject.transform;
				AlertEnemy();
			}
		}
	}

	void OnTriggerExit(Collider col){
		if(col.gameObject.CompareTag("Player")){
			if(visionType != VisionType.RearVision){
				player = col.gameObject.transform;
				AlertEnemy();
			}
		}
	}

	void OnTriggerStay(Collider col){
		if(col.gameObject.CompareTag("Player")){
			if(!parentEnemyObject.GetComponent<EnemyAI>().isDead){
				if(visionType == VisionType.RearVision || visionType == VisionType.RunOnSight){
					// Rear vision and RunOnSight alert on each physics step while a standing
					// player stays inside, unless the object is named PoliceDisguise.
					if(!playerScript.vtdc.crouch  && col.gameObject.name != "PoliceDisguise"){
						player = col.gameObject.transform;
						AlertEnemy();
					}
				}
			} else {
				gameObject.SetActive(false);
			}
		}
	}
}
