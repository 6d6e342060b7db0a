/*
 * Runs the player's combat on a Unity character. It cycles weapon modes and shows the matching
 * on-screen buttons and weapon meshes, and while firing it turns toward the nearest live enemy. It
 * also runs melee swings, taunts, and takedowns of the enemy held by the special-attack zone. Each
 * timed action sets a busy flag, turns off left-stick input, starts a controller animation, and
 * uses Invoke to schedule the End method of the same name. That End method clears the flag and
 * gives input back. Takedown Start methods also strip the target's movement and physics
 * components, and their End methods clear the zone's target.
 */
using System.Collections.Generic;
using UnityEngine;
using Invector.CharacterController;

public class PlayerScript : MonoBehaviour
{
    /// <summary>
    /// Start looks this up through the scene object named GameManager only when the Inspector
    /// leaves it empty, so such an object must exist in that case.
    /// </summary>
    public GameManager gameManager;

    /// <summary>
    /// Start overwrites this with the component on the same object, so an Inspector value is
    /// replaced.
    /// </summary>
    public vTopDownController vtdc;

    public PlayerWeaponScript player_weapon;

    /// <summary>
    /// When true, the back branch of SpecialAttack always runs the Back1 takedown instead of
    /// picking one at random.
    /// </summary>
    public bool knockoutback;

    /// <summary>
    /// Its currentTarget is the enemy that every takedown acts on, and each takedown End method
    /// sets it back to null.
    /// </summary>
    public SpecialAttackZoneScript saz;

    /// <summary>
    /// The order of these values matters because SelectNextWeapon steps through them with ++ and
    /// wraps from Gun back to None.
    /// </summary>
    public enum WeaponState
    {
        None,
        Melee,
        Gun,
    }

    /// <summary>
    /// Read only by SelectNextWeapon here. WeaponFire fires whatever the mode is.
    /// </summary>
    public WeaponState weaponState;

    /// <summary>
    /// While true, FixedUpdate calls CheckDistance on every physics step. Firing sets it and
    /// StopFiring clears it.
    /// </summary>
    public bool isFiring;

    public bool meleeHitting;

    /// <summary>
    /// This button and the GameObjects below it are switched on and off as one set of nine by
    /// SelectNextWeapon.
    /// </summary>
    public GameObject Attack_Button;

    public GameObject SpecialAttack_Button;

    public GameObject CrouchButton;

    public GameObject FireButton;

    public GameObject MeleeButton1;

    public GameObject MeleeButton2;

    public GameObject MeleeButton3;

    public GameObject GunMesh;

    public GameObject MeleeWeaponMesh;

    /// <summary>
    /// CheckDistance scans this list and drops each entry whose EnemyAI reports it dead.
    /// </summary>
    public List<GameObject> enemiesInSight;

    /// <summary>
    /// Holds the nearest live enemy found by CheckDistance. It is cleared only by StopFiring, so a
    /// scan that finds no closer enemy leaves the old value.
    /// </summary>
    public GameObject currentFireTarget;

    /// <summary>
    /// Acts as the search limit for CheckDistance and is reset to 100 after each scan. An enemy 100
    /// units or more away is never picked; with enemies at 30 and 120, only the one at 30 can win.
    /// </summary>
    public float closestDistance = 100f;

    /// <summary>
    /// One clip is picked at random for each taunt. An empty array plays no sound, but the taunt
    /// animation still runs.
    /// </summary>
    public AudioClip[] tauntAudios;

    /// <summary>
    /// Melee starts pick a clip at random from this array. An empty array plays no sound.
    /// </summary>
    public AudioClip[] meleeAttackAudios;

    /// <summary>
    /// Keeps takedowns from overlapping. Each takedown Start sets it after its checks pass, and the
    /// End method invoked a few seconds later clears it.
    /// </summary>
    public bool usingSpecialAttack;

    /// <summary>
    /// Keeps melee swings from overlapping. Melee1Start to Melee3Start set it, and their End
    /// methods clear it.
    /// </summary>
    public bool isAttacking;

    /// <summary>
    /// Blocks a second taunt until TauntEnd runs three seconds after TauntStart.
    /// </summary>
    bool playingTaunt;

    AudioSource audioSource;

    /// <summary>
    /// This is the character's own Animator. Its layer 0 state decides whether actions may start,
    /// and layer 5 must be in Null for takedowns.
    /// </summary>
    Animator animator;

    /// <summary>
    /// Caches components from this GameObject before other methods use them. A vTopDownController,
    /// an AudioSource and an Animator are all expected on it.
    /// </summary>
    void Start()
    {
        if (!gameManager)
        {
            gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        }

        vtdc = GetComponent<vTopDownController>();

        audioSource = GetComponent<AudioSource>();

        animator = GetComponent<Animator>();
    }

    void FixedUpdate()
    {
        // If the player dies while an enemy is still in the special-attack zone and alive, that
        // enemy is cross-faded into its Alert animation unless it already plays it.
        if (saz.currentTarget && vtdc.currentHealth <= 0 && saz.currentTarget.GetComponent<HealthManager>().health > 0 && !saz.currentTarget.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Alert"))
        {
            saz.currentTarget.GetComponent<Animator>().CrossFade("Alert", 0.07f);
        }

        // Aiming happens only between Firing and StopFiring, and it runs at physics rate.
        if (isFiring)
        {
            CheckDistance();
        }
    }

    public void SelectNextWeapon()
    {
        // The explicit wrap is needed because ++ past Gun would give the value 3. That value
        // matches no branch below, so the buttons would keep their old state.
        if (weaponState == WeaponState.Gun)
        {
            weaponState = WeaponState.None;
        }
        else
        {
            weaponState++;
        }


        // Each branch sets all nine objects, so nothing carries over from the previous mode.
        if (weaponState == WeaponState.None)
        {
            SpecialAttack_Button.SetActive(true);

            Attack_Button.SetActive(true);

            CrouchButton.SetActive(true);

            MeleeButton1.SetActive(false);

            MeleeButton2.SetActive(false);

            MeleeButton3.SetActive(false);

            MeleeWeaponMesh.SetActive(false);

            FireButton.SetActive(false);

            GunMesh.SetActive(false);
        }
        else if (weaponState == WeaponState.Melee)
        {
            SpecialAttack_Button.SetActive(false);

            Attack_Button.SetActive(false);

            CrouchButton.SetActive(true);

            MeleeButton1.SetActive(true);

            MeleeButton2.SetActive(true);

            MeleeButton3.SetActive(true);

            MeleeWeaponMesh.SetActive(true);


            FireButton.SetActive(false);

            GunMesh.SetActive(false);
        }
        else if (weaponState == WeaponState.Gun)
        {
            SpecialAttack_Button.SetActive(false);

            Attack_Button.SetActive(false);

            CrouchButton.SetActive(false);

            MeleeButton1.SetActive(false);

            MeleeButton2.SetActive(false);

            MeleeButton3.SetActive(false);

            MeleeWeaponMesh.SetActive(false);

            FireButton.SetActive(true);

            GunMesh.SetActive(true);
        }
    }

    /// <summary>
    /// Picks the closest live enemy in enemiesInSight, turns the player toward it, and resets the
    /// search limit for the next call.
    /// </summary>
    public void CheckDistance()
    {
        // The loop runs over a copy because dead enemies are removed from the list inside it.
        // Removing from a List during a foreach over that same list throws
        // InvalidOperationException.
        foreach (GameObject enemy in enemiesInSight.ToArray())
        {
            // Every listed enemy must carry an EnemyAI component.
            if (!enemy.GetComponent<EnemyAI>().isDead)
            {
                float currentDistance = Vector3.Distance(enemy.transform.position, transform.position);

                // The comparison is strict, so a tie keeps the enemy met first. For enemies at 12
                // and then 8, the limit goes 100, then 12, then 8, and the second enemy becomes
                // the target.
                if (currentDistance < closestDistance)
                {
                    closestDistance = currentDistance;

                    currentFireTarget = enemy;
                }

            }
            else
            {
                // If the same dead enemy is listed twice, the copy holds it twice, so each visit
                // removes one entry and both are gone after the loop.
                enemiesInSight.RemoveAt(enemiesInSight.IndexOf(enemy));

            }

        }

        // If no live enemy came within the limit, the target from an earlier scan remains, and the
        // player keeps turning toward it until StopFiring clears it.
        if (currentFireTarget)
        {
            transform.LookAt(currentFireTarget.transform.position);
        }


        // Without this reset, the limit would stay at the last distance, and an enemy that stepped
        // slightly farther away could never be chosen again.
        closestDistance = 100f;

    }

    /// <summary>
    /// Begins the aiming loop. FixedUpdate then runs CheckDistance until StopFiring is called.
    /// </summary>
    public void Firing()
    {
        isFiring = true;

        vtdc.SetFiringStart();
    }


    /// <summary>
    /// Clearing the target and the limit here means the next Firing call starts a fresh search.
    /// </summary>
    public void StopFiring()
    {
        isFiring = false;

        closestDistance = 100f;

        currentFireTarget = null;

        vtdc.SetFiringStop();
    }

    /// <summary>
    /// Passes the shot to the weapon without checking weaponState or isFiring.
    /// </summary>
    public void WeaponFire()
    {
        player_weapon.Fire();
    }



    /// <summary>
    /// Starts a takedown only when the player is alive and the zone holds a target. The chosen
    /// Start method runs its own checks and may still do nothing.
    /// </summary>
    public void SpecialAttack()
    {
        if (vtdc.currentHealth > 0 && saz.currentTarget)
        {
            gameObject.transform.LookAt(saz.currentTarget.transform);

            // After the LookAt above, the player faces the target, so a target yaw within 90
            // degrees of the player's means the target is facing away and the back takedowns are
            // used. Example: player yaw 90 and target yaw 120 fall inside 0 to 180, so this is a
            // back takedown. Otherwise a front or counter variant is picked. The difference is
            // taken round the circle, so 350 and 10 are 20 degrees apart.
            if (Mathf.Abs(Mathf.DeltaAngle(saz.currentTarget.transform.localEulerAngles.y, transform.localEulerAngles.y)) <= 90)
            {
                // With int arguments the upper bound is exclusive, so this returns 0 or 1 and each
                // back takedown is picked half the time.
                int randNum = UnityEngine.Random.Range(0, 2);

                if (!knockoutback)
                {
                    if (randNum == 0)
                    {
                        KnockOutAttackStart();
                    }
                    else if (randNum == 1)
                    {
                        KnockOutBack1AttackStart();
                    }
                }
                else
                {
                    KnockOutBack1AttackStart();
                }
            }
            else
            {
                // The front path chooses among five takedowns instead.
                CounterKnockOutAttack();
            }

        }
    }

    /// <summary>
    /// Runs only when the target is alive, no takedown is running, base layer 0 is in Free Movement
    /// or Free Crouch, and layer 5 is in Null. The sequence then commits fully and is undone in
    /// part by KnockOutAttackEnd after 5 seconds.
    /// </summary>
    public void KnockOutAttackStart()
    {
        if (saz.currentTarget && saz.currentTarget.GetComponent<HealthManager>().health > 0 && !usingSpecialAttack)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                if (animator.GetCurrentAnimatorStateInfo(5).IsName("Null"))
                {
                    usingSpecialAttack = true;

                    // The left stick stays off until KnockOutAttackEnd turns it back on.
                    vtdc.receiveLeftStickInput = false;

                    if (saz.currentTarget.transform.FindChild("EnemyVision"))
                    {
                        saz.currentTarget.transform.FindChild("EnemyVision").gameObject.SetActive(false);
                    }

                    gameObject.transform.LookAt(saz.currentTarget.transform);

                    // Both characters first face each other. The next line then turns the target
                    // 180 degrees so its back is to the player; for example, a yaw of 270 after
                    // LookAt becomes 90.
                    saz.currentTarget.transform.LookAt(gameObject.transform);

                    saz.currentTarget.transform.localEulerAngles = new Vector3(saz.currentTarget.transform.localEulerAngles.x, saz.currentTarget.transform.localEulerAngles.y - 180, saz.currentTarget.transform.localEulerAngles.z);

                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
                    {
                        // Moves the player along its own forward axis by the gap minus 0.4, so it
                        // stops 0.4 units from the target. A gap of 1.5 means a step of 1.1.
                        // Crouching leaves 0.2 instead.
                        transform.Translate(0, 0, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.4f);
                    }
                    else if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
                    {
                        transform.Translate(0, 0, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.2f);
                    }

                    // The target must have a NavMeshAgent. Setting its speed to zero stops the
                    // target in place.
                    saz.currentTarget.GetComponent<NavMeshAgent>().speed = 0f;

                    // These four removals are not undone by KnockOutAttackEnd, so the target stays
                    // without AI control, collider or rigidbody after the takedown.
                    Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>());
                    Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>());
                    Destroy(saz.currentTarget.GetComponent<CapsuleCollider>());
                    Destroy(saz.currentTarget.GetComponent<Rigidbody>());

                    if (saz.currentTarget.transform.FindChild("EnemyVisionFront"))
                    {
                        saz.currentTarget.transform.FindChild("EnemyVisionFront").gameObject.SetActive(false);
                    }

                    // With root motion off, the reaction animation cannot move the target out of
                    // the spot it was aligned to.
                    saz.currentTarget.GetComponent<Animator>().applyRootMotion = false;

                    // Play switches the target's animation at once, with no blend.
                    saz.currentTarget.GetComponent<Animator>().Play("GetKnockOutAnim1");

                    vtdc.SetKnockoutStart();

                    // Invoke calls KnockOutAttackEnd by its name, so the string must match that
                    // method exactly.
                    Invoke("KnockOutAttackEnd", 5);


                }
            }
        }
    }

    /// <summary>
    /// Gives control back and clears the zone's target. SpecialAttack then does nothing until the
    /// zone supplies a new target. It does not check that a takedown was running.
    /// </summary>
    public void KnockOutAttackEnd()
    {
        vtdc.SetKnockoutEnd();

        usingSpecialAttack = false;

        vtdc.receiveLeftStickInput = true;

        if (saz.currentTarget)
        {
            saz.currentTarget = null;
        }

    }

    /// <summary>
    /// Same sequence as KnockOutAttackStart, with these differences: it stops 0.6 units away
    /// standing or 0.4 crouched, it leaves EnemyVisionFront active, it plays the Back1 reaction,
    /// and it ends after 3 seconds.
    /// </summary>
    public void KnockOutBack1AttackStart()
    {
        if (saz.currentTarget && saz.currentTarget.GetComponent<HealthManager>().health > 0 && !usingSpecialAttack)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                if (animator.GetCurrentAnimatorStateInfo(5).IsName("Null"))
                {
                    usingSpecialAttack = true;

                    vtdc.receiveLeftStickInput = false;

                    if (saz.currentTarget.transform.FindChild("EnemyVision"))
                    {
                        saz.currentTarget.transform.FindChild("EnemyVision").gameObject.SetActive(false);
                    }

                    gameObject.transform.LookAt(saz.currentTarget.transform);

                    saz.currentTarget.transform.LookAt(gameObject.transform);

                    saz.currentTarget.transform.localEulerAngles = new Vector3(saz.currentTarget.transform.localEulerAngles.x, saz.currentTarget.transform.localEulerAngles.y - 180, saz.currentTarget.transform.localEulerAngles.z);

                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
                    {
                        transform.Translate(0, 0, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.6f);
                    }
                    else if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
                    {
                        transform.Translate(0, 0, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.4f);
                    }

                    saz.currentTarget.GetComponent<NavMeshAgent>().speed = 0f;

                    Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>());
                    Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>());
                    Destroy(saz.currentTarget.GetComponent<CapsuleCollider>());
                    Destroy(saz.currentTarget.GetComponent<Rigidbody>());

                    saz.currentTarget.GetComponent<Animator>().applyRootMotion = false;

                    saz.currentTarget.GetComponent<Animator>().Play("GetKnockOutBack1Anim1");

                    vtdc.KnockOutBack1AnimationStart();

                    Invoke("KnockOutBack1AttackEnd", 3);


                }
            }
        }
    }

    /// <summary>
    /// Undoes the controller state and input lock set by KnockOutBack1AttackStart and clears the
    /// zone's target.
    /// </summary>
    public void KnockOutBack1AttackEnd()
    {
        vtdc.KnockOutBack1AnimationEnd();

        usingSpecialAttack = false;

        vtdc.receiveLeftStickInput = true;

        if (saz.currentTarget)
        {
            saz.currentTarget = null;
        }

    }

    /// <summary>
    /// Front takedown: it leaves out the 180 degree turn, so the target keeps facing the player. It
    /// hides only EnemyVisionFront, stops 0.6 units away standing or 0.4 crouched, and ends after 3
    /// seconds.
    /// </summary>
    public void KnockOutFront1AttackStart()
    {
        if (saz.currentTarget && saz.currentTarget.GetComponent<HealthManager>().health > 0 && !usingSpecialAttack)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                if (animator.GetCurrentAnimatorStateInfo(5).IsName("Null"))
                {
                    usingSpecialAttack = true;

                    vtdc.receiveLeftStickInput = false;


                    gameObject.transform.LookAt(saz.currentTarget.transform);

                    saz.currentTarget.transform.LookAt(gameObject.transform);

                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
                    {
                        transform.Translate(0, 0, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.6f);
                    }
                    else if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
                    {
                        transform.Translate(0, 0, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.4f);
                    }

                    saz.currentTarget.GetComponent<NavMeshAgent>().speed = 0f;

                    Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>());
                    Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>());
                    Destroy(saz.currentTarget.GetComponent<CapsuleCollider>());
                    Destroy(saz.currentTarget.GetComponent<Rigidbody>());

                    if (saz.currentTarget.transform.FindChild("EnemyVisionFront"))
                    {
                        saz.currentTarget.transform.FindChild("EnemyVisionFront").gameObject.SetActive(false);
                    }

                    saz.currentTarget.GetComponent<Animator>().applyRootMotion = false;

                    saz.currentTarget.GetComponent<Animator>().Play("GetKnockOutFront1Anim1");

                    vtdc.SetKnockoutFront1Start();

                    Invoke("KnockOutFront1AttackEnd", 3);


                }
            }
        }
    }

    /// <summary>
    /// Undoes the controller state and input lock set by KnockOutFront1AttackStart and clears the
    /// zone's target.
    /// </summary>
    public void KnockOutFront1AttackEnd()
    {
        vtdc.SetKnockoutFront1End();

        usingSpecialAttack = false;

        vtdc.receiveLeftStickInput = true;

        if (saz.currentTarget)
        {
            saz.currentTarget = null;
        }
    }


    /// <summary>
    /// Same as KnockOutFront1AttackStart apart from the reaction animation, the controller call,
    /// and an end after 2 seconds.
    /// </summary>
    public void KnockOutFront2AttackStart()
    {
        if (saz.currentTarget && saz.currentTarget.GetComponent<HealthManager>().health > 0 && !usingSpecialAttack)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                if (animator.GetCurrentAnimatorStateInfo(5).IsName("Null"))
                {
                    usingSpecialAttack = true;

                    vtdc.receiveLeftStickInput = false;


                    gameObject.transform.LookAt(saz.currentTarget.transform);

                    saz.currentTarget.transform.LookAt(gameObject.transform);

                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
                    {
                        transform.Translate(0, 0, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.6f);
                    }
                    else if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
                    {
                        transform.Translate(0, 0, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.4f);
                    }

                    saz.currentTarget.GetComponent<NavMeshAgent>().speed = 0f;

                    Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>());
                    Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>());
                    Destroy(saz.currentTarget.GetComponent<CapsuleCollider>());
                    Destroy(saz.currentTarget.GetComponent<Rigidbody>());

                    if (saz.currentTarget.transform.FindChild("EnemyVisionFront"))
                    {
                        saz.currentTarget.transform.FindChild("EnemyVisionFront").gameObject.SetActive(false);
                    }

                    saz.currentTarget.GetComponent<Animator>().applyRootMotion = false;

                    saz.currentTarget.GetComponent<Animator>().Play("GetKnockOutFront2Anim1");

                    vtdc.KnockOutFront2AnimationStart();

                    Invoke("KnockOutFront2AttackEnd", 2);


                }
            }
        }
    }

    /// <summary>
    /// Undoes the controller state and input lock set by KnockOutFront2AttackStart and clears the
    /// zone's target.
    /// </summary>
    public void KnockOutFront2AttackEnd()
    {
        vtdc.KnockOutFront2AnimationEnd();

        usingSpecialAttack = false;

        vtdc.receiveLeftStickInput = true;


        if (saz.currentTarget)
        {
            saz.currentTarget = null;
        }
    }




    /// <summary>
    /// Same as KnockOutFront1AttackStart apart from the reaction animation, the controller call,
    /// and an end after 2 seconds.
    /// </summary>
    public void KnockOutFront3AttackStart()
    {
        if (saz.currentTarget && saz.currentTarget.GetComponent<HealthManager>().health > 0 && !usingSpecialAttack)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                if (animator.GetCurrentAnimatorStateInfo(5).IsName("Null"))
                {
                    usingSpecialAttack = true;

                    vtdc.receiveLeftStickInput = false;


                    gameObject.transform.LookAt(saz.currentTarget.transform);

                    saz.currentTarget.transform.LookAt(gameObject.transform);

                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
                    {
                        transform.Translate(0, 0, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.6f);
                    }
                    else if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
                    {
                        transform.Translate(0, 0, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.4f);
                    }

                    saz.currentTarget.GetComponent<NavMeshAgent>().speed = 0f;

                    Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>());
                    Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>());
                    Destroy(saz.currentTarget.GetComponent<CapsuleCollider>());
                    Destroy(saz.currentTarget.GetComponent<Rigidbody>());

                    if (saz.currentTarget.transform.FindChild("EnemyVisionFront"))
                    {
                        saz.currentTarget.transform.FindChild("EnemyVisionFront").gameObject.SetActive(false);
                    }

                    saz.currentTarget.GetComponent<Animator>().applyRootMotion = false;

                    saz.currentTarget.GetComponent<Animator>().Play("GetKnockOutFront3Anim1");

                    vtdc.KnockOutFront3AnimationStart();

                    Invoke("KnockOutFront3AttackEnd", 2);



                }
            }
        }
    }

    /// <summary>
    /// Undoes the controller state and input lock set by KnockOutFront3AttackStart and clears the
    /// zone's target.
    /// </summary>
    public void KnockOutFront3AttackEnd()
    {
        vtdc.KnockOutFront3AnimationEnd();

        usingSpecialAttack = false;

        vtdc.receiveLeftStickInput = true;

        if (saz.currentTarget)
        {
            saz.currentTarget = null;
        }
    }


    /// <summary>
    /// Range(0, 5) gives 0 to 4, so each of the five front takedowns is picked one time in five.
    /// Target and state checks are left to the chosen method.
    /// </summary>
    public void CounterKnockOutAttack()
    {
        int randNum = UnityEngine.Random.Range(0, 5);

        if (randNum == 0)
        {
            KnockOutFront1AttackStart();
        }
        else if (randNum == 1)
        {
            KnockOutFront2AttackStart();
        }
        else if (randNum == 2)
        {
            KnockOutFront3AttackStart();
        }
        else if (randNum == 3)
        {
            CounterKnockOutAttack1Start();
        }
        else if (randNum == 4)
        {
            CounterKnockOutAttack2Start();
        }
    }

    /// <summary>
    /// Counter takedown: after facing the player, the target's yaw is reduced by 30 degrees, so 200
    /// becomes 170. The player stops 0.5932034 units away standing or 0.3 crouched. The target
    /// blends into its reaction over 0.3 seconds, and the takedown ends after 3 seconds.
    /// </summary>
    public void CounterKnockOutAttack1Start()
    {
        if (saz.currentTarget && saz.currentTarget.GetComponent<HealthManager>().health > 0 && !usingSpecialAttack)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                if (animator.GetCurrentAnimatorStateInfo(5).IsName("Null"))
                {
                    usingSpecialAttack = true;

                    vtdc.receiveLeftStickInput = false;


                    gameObject.transform.LookAt(saz.currentTarget.transform);

                    saz.currentTarget.transform.LookAt(gameObject.transform);

                    saz.currentTarget.transform.localEulerAngles = new Vector3(saz.currentTarget.transform.localEulerAngles.x, saz.currentTarget.transform.localEulerAngles.y - 30, saz.currentTarget.transform.localEulerAngles.z);

                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
                    {
                        transform.Translate(0, 0, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.5932034f);
                    }
                    else if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
                    {
                        transform.Translate(0, 0, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.3f);
                    }

                    saz.currentTarget.GetComponent<NavMeshAgent>().speed = 0f;

                    Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>());
                    Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>());
                    Destroy(saz.currentTarget.GetComponent<CapsuleCollider>());
                    Destroy(saz.currentTarget.GetComponent<Rigidbody>());

                    if (saz.currentTarget.transform.FindChild("EnemyVisionFront"))
                    {
                        saz.currentTarget.transform.FindChild("EnemyVisionFront").gameObject.SetActive(false);
                    }

                    saz.currentTarget.GetComponent<Animator>().applyRootMotion = false;

                    saz.currentTarget.GetComponent<Animator>().CrossFade("GetCounterKnockOutAnim1", 0.3f);

                    vtdc.SetCounterKnockoutStart();

                    Invoke("CounterKnockOutAttack1End", 3);


                }
            }
        }
    }

    /// <summary>
    /// Undoes the controller state and input lock set by CounterKnockOutAttack1Start and clears the
    /// zone's target.
    /// </summary>
    public void CounterKnockOutAttack1End()
    {
        vtdc.SetCounterKnockoutEnd();

        usingSpecialAttack = false;

        vtdc.receiveLeftStickInput = true;


        if (saz.currentTarget)
        {
            saz.currentTarget = null;
        }
    }

    /// <summary>
    /// Like the first counter, but with no 30 degree turn. It stops 1 unit away standing or 0.8
    /// crouched, uses a zero-length CrossFade that switches at once, and ends after 2 seconds.
    /// </summary>
    public void CounterKnockOutAttack2Start()
    {
        if (saz.currentTarget && saz.currentTarget.GetComponent<HealthManager>().health > 0 && !usingSpecialAttack)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                if (animator.GetCurrentAnimatorStateInfo(5).IsName("Null"))
                {
                    usingSpecialAttack = true;

                    vtdc.receiveLeftStickInput = false;


                    gameObject.transform.LookAt(saz.currentTarget.transform);

                    saz.currentTarget.transform.LookAt(gameObject.transform);

                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement"))
                    {
                        transform.Translate(0, 0, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 1f);
                    }
                    else if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
                    {
                        transform.Translate(0, 0, Vector3.Distance(gameObject.transform.localPosition, saz.currentTarget.transform.localPosition) - 0.8f);
                    }

                    saz.currentTarget.GetComponent<NavMeshAgent>().speed = 0f;

                    Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.AICharacterControl>());
                    Destroy(saz.currentTarget.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>());
                    Destroy(saz.currentTarget.GetComponent<CapsuleCollider>());
                    Destroy(saz.currentTarget.GetComponent<Rigidbody>());

                    if (saz.currentTarget.transform.FindChild("EnemyVisionFront"))
                    {
                        saz.currentTarget.transform.FindChild("EnemyVisionFront").gameObject.SetActive(false);
                    }

                    saz.currentTarget.GetComponent<Animator>().applyRootMotion = false;

                    saz.currentTarget.GetComponent<Animator>().CrossFade("GetCounterKnockOut2Anim1", 0);

                    vtdc.SetCounterKnockout2Start();

                    Invoke("CounterKnockOutAttack2End", 2);


                }
            }
        }
    }

    /// <summary>
    /// Undoes the controller state and input lock set by CounterKnockOutAttack2Start and clears the
    /// zone's target.
    /// </summary>
    public void CounterKnockOutAttack2End()
    {
        vtdc.SetCounterKnockout2End();

        usingSpecialAttack = false;

        vtdc.receiveLeftStickInput = true;

        if (saz.currentTarget)
        {
            saz.currentTarget = null;
        }
    }

    /// <summary>
    /// Ignored while a taunt is already running or when base layer 0 is in neither Free Movement
    /// nor Free Crouch.
    /// </summary>
    public void TauntStart()
    {
        if (playingTaunt)
        {
            return;
        }

        // The left stick is disabled inside the state check, beside TauntEnd, which turns it back on.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
        {
            vtdc.receiveLeftStickInput = false;

            playingTaunt = true;

            if (tauntAudios.Length > 0)
            {
                // The upper bound is exclusive for ints, so the index always falls inside the
                // array.
                GetComponent<AudioSource>().PlayOneShot(tauntAudios[UnityEngine.Random.Range(0, tauntAudios.Length)]);
            }


            vtdc.SetTauntStart();

            // The taunt always lasts 3 seconds, whatever the length of the clip.
            Invoke("TauntEnd", 3);
        }
    }

    /// <summary>
    /// Gives the left stick back and allows the next taunt.
    /// </summary>
    public void TauntEnd()
    {
        vtdc.SetTauntEnd();

        vtdc.receiveLeftStickInput = true;

        playingTaunt = false;
    }



    /// <summary>
    /// Range(0, 3) already gives 0, 1 or 2, so the modulo changes nothing and each swing is picked
    /// one time in three. The chosen swing still checks the animator state.
    /// </summary>
    public void SpecialMeleeAttack()
    {
        if (vtdc.currentHealth > 0 && !isAttacking)
        {

            int randNum = UnityEngine.Random.Range(0, 3);

            if (randNum % 3 == 0)
            {
                Melee1Start();
            }
            else if (randNum % 3 == 1)
            {
                Melee2Start();
            }
            else if (randNum % 3 == 2)
            {
                Melee3Start();
            }

        }

    }

    /// <summary>
    /// Starts only when no swing is running and base layer 0 is in Free Movement or Free Crouch. It
    /// then locks input for 2 seconds.
    /// </summary>
    public void Melee1Start()
    {
        if (!isAttacking)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                isAttacking = true;

                vtdc.receiveLeftStickInput = false;

                int randNum = UnityEngine.Random.Range(0, 3);

                // A voice line plays only when the roll is 0, which is one swing in three. It is
                // skipped if the AudioSource is already playing.
                if (randNum % 3 == 0)
                {
                    if (meleeAttackAudios.Length > 0 && !audioSource.isPlaying)
                    {
                        GetComponent<AudioSource>().PlayOneShot(meleeAttackAudios[UnityEngine.Random.Range(0, meleeAttackAudios.Length)]);
                    }

                }

                vtdc.SetMelee1Start();

                // Invoke calls Melee1End by its name, which clears isAttacking and restores input.
                Invoke("Melee1End", 2f);
            }
        }

    }

    /// <summary>
    /// Clears the melee lock and input lock set by Melee1Start.
    /// </summary>
    public void Melee1End()
    {
        isAttacking = false;

        vtdc.SetMelee1End();

        vtdc.receiveLeftStickInput = true;

    }

    /// <summary>
    /// Same as Melee1Start apart from the controller animation it triggers.
    /// </summary>
    public void Melee2Start()
    {
        if (!isAttacking)
        {

            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                isAttacking = true;

                vtdc.receiveLeftStickInput = false;

                int randNum = UnityEngine.Random.Range(0, 3);

                if (randNum % 3 == 0)
                {
                    if (meleeAttackAudios.Length > 0 && !audioSource.isPlaying)
                    {
                        GetComponent<AudioSource>().PlayOneShot(meleeAttackAudios[UnityEngine.Random.Range(0, meleeAttackAudios.Length)]);
                    }
                }

                vtdc.SetMelee2Start();

                Invoke("Melee2End", 2f);
            }

        }

    }

    /// <summary>
    /// Clears the melee lock and input lock set by Melee2Start.
    /// </summary>
    public void Melee2End()
    {
        isAttacking = false;

        vtdc.SetMelee2End();

        vtdc.receiveLeftStickInput = true;

    }

    /// <summary>
    /// Like Melee1Start, but the voice line plays on half of the swings, and the lock lasts 5
    /// seconds instead of 2.
    /// </summary>
    public void Melee3Start()
    {
        if (!isAttacking)
        {

            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Free Movement") || animator.GetCurrentAnimatorStateInfo(0).IsName("Free Crouch"))
            {
                isAttacking = true;

                vtdc.receiveLeftStickInput = false;

                int randNum = UnityEngine.Random.Range(0, 2);

                if (randNum % 2 == 0)
                {
                    if (meleeAttackAudios.Length > 0 && !audioSource.isPlaying)
                    {
                        GetComponent<AudioSource>().PlayOneShot(meleeAttackAudios[UnityEngine.Random.Range(0, meleeAttackAudios.Length)]);
                    }
                }

                vtdc.SetMelee3Start();

                Invoke("Melee3End", 5f);
            }

        }

    }

    /// <summary>
    /// Clears the melee lock and input lock set by Melee3Start.
    /// </summary>
    public void Melee3End()
    {
        isAttacking = false;

        vtdc.SetMelee3End();

        vtdc.receiveLeftStickInput = true;

    }

    /// <summary>
    /// meleeHitting stays true from this call until SetMeleeHittingFalse is called.
    /// </summary>
    public void SetMeleeHittingTrue()
    {
        meleeHitting = true;
    }

    public void SetMeleeHittingFalse()
    {
        meleeHitting = false;
    }

    /// <summary>
    /// Any collider tagged Target that enters the player's trigger asks the game manager to
    /// complete the level and locks movement. Nothing here unlocks it, and each new entry repeats
    /// the call.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Target"))
        {
            gameManager.CallLevelComplete(2f);

            vtdc.LockMovement = true;
        }
    }
}
