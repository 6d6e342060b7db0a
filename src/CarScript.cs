/*
 * Handles melee hits on a car, tracks its health through a HealthManager, and on the killing blow
 * runs a one-time death sequence. That sequence can report the kill to the GameManager, hides the
 * enter-car door, swaps the fire effect for an explosion, and then runs configured follow-ups.
 * Each follow-up (spawn, enable, arrow advance, disable) is gated by an EnableAfter or
 * DisableAfter value. The gate can fire at once, when carsDestroyed equals levelCars, or when
 * carsDestroyed equals a per-entry number. The GameManager must be resolved in Start before any
 * hit, because the kill count and both arrows live there.
 */
using UnityEngine;

public class CarScript : MonoBehaviour {

    public GameManager gameManager;

    public HealthManager hm;

    public GameObject carDoor;
    public GameObject fireParticle;
    public GameObject explosionParticle;

    public AudioClip[] getHitAudio;

    public bool isDead = false;
    /// <summary>
    /// When true, the death is reported through gameManager.CarDestroyed before any follow-up gate
    /// reads gameManager.carsDestroyed.
    /// </summary>
    public bool incrementCarsDestroyed = false;

    /// <summary>
    /// ThisCarDestroyed fires on this car's death, AllCarsDestroyed fires when carsDestroyed equals
    /// levelCars, and NumberOfCars fires when carsDestroyed equals the matching numberOfCars entry.
    /// </summary>
    public enum EnableAfter { AllCarsDestroyed = -1, ThisCarDestroyed = 0, NumberOfCars = 1 };
    public enum DisableAfter { AllCarsDestroyedDisableAfter = -1, ThisCarDestroyedDisableAfter = 0, NumberOfCarsDisableAfter = 1 };

    //instantiateObject
    public GameObject[]  instantiateObject;
    /// <summary>
    /// Paired by index with instantiateObject, so entry i gates object i; this array, and
    /// numberOfCars1 for NumberOfCars entries, need at least as many elements.
    /// </summary>
    public EnableAfter[] instantiateAfter;
    public int[]         numberOfCars1;

    //enableObject
    public GameObject[]  enableObject;
    /// <summary>
    /// Paired the same way with enableObject, with numberOfCars2 giving the count for NumberOfCars
    /// entries.
    /// </summary>
    public EnableAfter[] enableAfter;
    public int[]         numberOfCars2;

    //updateArrow
    public bool        updateArrow = false;
    /// <summary>
    /// One gate for advancing the GameManager's 3D and 2D arrows by one target; numberOfCars3 is
    /// used only with NumberOfCars.
    /// </summary>
    public EnableAfter updateAfter;
    public int         numberOfCars3;

    //disableObject
    public GameObject[] disableobject;
    /// <summary>
    /// Paired by index with disableobject; numberOfCars4 gives the count for
    /// NumberOfCarsDisableAfter entries.
    /// </summary>
    public DisableAfter[] disableAfter;
    public int[] numberOfCars4;

    void Start() {

        // A GameManager assigned in the Inspector is kept; otherwise one is looked up by the
        // object name GameManager.
        if (!gameManager) {
            gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        }

    }

    void OnTriggerEnter(Collider col) {

        // Only colliders tagged PlayerWeapon count, and only while the attacker's meleeHitting
        // flag is set, so contact outside a swing does no damage; a car without a HealthManager
        // ignores hits.
        if (col.CompareTag("PlayerWeapon") && hm) {
            if (col.GetComponent<PlayerAttackCheck>().ps.meleeHitting) {
                GetHit(20);
            }
        }

    }

    public void GetHit (int damage) {

        // Damage and the hit sound apply only while health is positive; the fire effect starts
        // only if health lands exactly on 60, for example 80 minus 20.
        if (hm.health > 0) {
            hm.health-=damage;
            this.GetComponent<AudioSource>().PlayOneShot(getHitAudio[Random.Range(0, getHitAudio.Length)]);
            if (hm.health == 60) {
                fireParticle.SetActive(true);
            }
        }
        
        // Health is clamped to 0, and the isDead flag makes the death sequence run once even if
        // more hits arrive.
        if (hm.health <= 0) {
            hm.health = 0;
            if (!isDead) {
                isDead = true;
                if (incrementCarsDestroyed) {
                    gameManager.CarDestroyed();
                }
                this.gameObject.tag = "Untagged";
                if (carDoor) {
                    // The door's enter prompt is hidden before the door object itself is
                    // deactivated.
                    carDoor.GetComponent<EnterCar>().uicontroller.EnterCarDoor_UI.SetActive(false);
                }
                if (carDoor) {
                    carDoor.SetActive(false);
                }
                fireParticle.SetActive(false);
                explosionParticle.SetActive(true);
                // Called after gameManager.CarDestroyed, so the gates below read carsDestroyed as
                // it stands after that call.
                AfterDeathActions();
            }
        }

    }

    public void AfterDeathActions () {

        {
            // Each spawn is a copy of its source object, placed 0.1 units above this car and then
            // activated, so the source itself may stay inactive.
            for (int i = 0; i < instantiateObject.Length; i++) {

                if (instantiateAfter[i] == EnableAfter.AllCarsDestroyed) {
                    if (gameManager.carsDestroyed == gameManager.levelCars) {
                        GameObject spawned = Instantiate(instantiateObject[i].gameObject);
                        spawned.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.1f, this.transform.position.z);
                        spawned.SetActive(true);
                    }
                } else if (instantiateAfter[i] == EnableAfter.NumberOfCars) {
                    if (gameManager.carsDestroyed == numberOfCars1[i]) {
                        GameObject spawned = Instantiate(instantiateObject[i].gameObject);
                        spawned.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.1f, this.transform.position.z);
                        spawned.SetActive(true);
                    }
                } else if (instantiateAfter[i] == EnableAfter.ThisCarDestroyed) {
                    GameObject spawned = Instantiate(instantiateObject[i].gameObject);
                    spawned.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.1f, this.transform.position.z);
                    spawned.SetActive(true);
                }
            }
        }

        {
            for (int i = 0; i < enableObject.Length; i++) {

                if (enableAfter[i] == EnableAfter.AllCarsDestroyed) {
                    if (gameManager.carsDestroyed == gameManager.levelCars) {
                        enableObject[i].SetActive(true);
                    }
                } else if (enableAfter[i] == EnableAfter.NumberOfCars) {
                    if (gameManager.carsDestroyed == numberOfCars2[i]) {
                        enableObject[i].SetActive(true);
                    }
                } else if (enableAfter[i] == EnableAfter.ThisCarDestroyed) {
                    enableObject[i].SetActive(true);
                }
            }
        }

        // Both arrows advance together, and either may be absent.
        if (updateArrow) {
            if (updateAfter == EnableAfter.AllCarsDestroyed) {
                if (gameManager.carsDestroyed == gameManager.levelCars) {
                    if (gameManager.arrow) {
                        gameManager.arrow.IncrementTarget();
                    }
                    if (gameManager.arrow2D) {
                        gameManager.arrow2D.IncrementTarget();
                    }
                }
            } else if (updateAfter == EnableAfter.NumberOfCars) {
                if (gameManager.carsDestroyed == numberOfCars3) {
                    if (gameManager.arrow) {
                        gameManager.arrow.IncrementTarget();
                    }
                    if (gameManager.arrow2D) {
                        gameManager.arrow2D.IncrementTarget();
                    }
                }
            } else if (updateAfter == EnableAfter.ThisCarDestroyed) {
                if (gameManager.arrow) {
                    gameManager.arrow.IncrementTarget();
                }
                if (gameManager.arrow2D) {
                    gameManager.arrow2D.IncrementTarget();
                }
            }
        }

        {
            // Disabling runs last, after spawning, enabling and arrow updates for the same death.
            for (int i = 0; i < disableobject.Length; i++)
            {

                if (disableAfter[i] == DisableAfter.AllCarsDestroyedDisableAfter) {
                    if (gameManager.carsDestroyed == gameManager.levelCars) {
                        disableobject[i].SetActive(false);
                    }
                } else if (disableAfter[i] == DisableAfter.NumberOfCarsDisableAfter) {
                    if (gameManager.carsDestroyed == numberOfCars4[i]) {
                        disableobject[i].SetActive(false);
                    }
                } else if (disableAfter[i] == DisableAfter.ThisCarDestroyedDisableAfter) {
                    disableobject[i].SetActive(false);
                }
            }
        }

    }

}
