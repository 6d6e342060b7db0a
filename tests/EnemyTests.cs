/*
 * xUnit tests that build a level, add guards, civilians and cars to it, advance the simulated
 * clock and check health, animator flags, active states, targets and counters. Each test starts
 * from Level() and reconfigures objects through the Npc, Car and Scenes helpers. Trigger contacts
 * and animation events are raised by hand through Scenes.Touch and SendMessage, so the order of
 * those calls decides what the scripts see. Engine.Step or Engine.Run moves time forward, and
 * several timing checks bracket a delay from both sides.
 */
using IntenseTPS;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class EnemyTests : SceneTest
{
    internal static int Hp(Component c) => c.GetComponent<HealthManager>().health;

    /// <summary>
    /// Builds an active civilian tagged NPC at position. The other components are added before
    /// NPCScript, so they already exist when it is attached. Every array field is given a value,
    /// empty where a test does not need one.
    /// </summary>
    internal static NPCScript Npc(GameManager gm, Vector3 position)
    {
        GameObject go = Scenes.Make("Civilian", null, true, "NPC");
        go.transform.position = position;
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        go.AddComponent<HealthManager>();
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<AICharacterControl>();
        go.AddComponent<CapsuleCollider>();
        Scenes.Make("radarSprite", go.transform).AddComponent<SpriteRenderer>();
        var n = go.AddComponent<NPCScript>();
        n.gameManager = gm;
        n.bloodParticle = Scenes.Make("NpcBlood");
        n.getHitAudio = new[] { new AudioClip() };
        n.safePoints = new[] { Scenes.Make("SafePoint").transform };
        n.instantiateObject = n.enableObject = n.disableobject = n.partners = new GameObject[0];
        n.instantiateAfter = n.enableAfter = new NPCScript.EnableAfter[0];
        n.disableAfter = new NPCScript.DisableAfter[0];
        return n;
    }

    /// <summary>
    /// Builds a car tagged Car whose fire and explosion children start inactive and whose door
    /// child carries EnterCar on its trigger collider; hm is the car's own HealthManager.
    /// </summary>
    internal static CarScript Car()
    {
        GameObject go = Scenes.Make("Car", null, true, "Car");
        go.AddComponent<AudioSource>();
        go.AddComponent<BoxCollider>();
        var c = go.AddComponent<CarScript>();
        c.hm = go.AddComponent<HealthManager>();
        c.getHitAudio = new[] { new AudioClip() };
        c.fireParticle = Scenes.Make("Fire", go.transform, false);
        c.explosionParticle = Scenes.Make("Explosion", go.transform, false);
        c.carDoor = Scenes.Make("Door", go.transform);
        Scenes.Trigger<BoxCollider>(c.carDoor).gameObject.AddComponent<EnterCar>();
        c.instantiateObject = c.enableObject = c.disableobject = new GameObject[0];
        c.instantiateAfter = c.enableAfter = new CarScript.EnableAfter[0];
        c.disableAfter = new CarScript.DisableAfter[0];
        return c;
    }

    /// <summary>
    /// FindChild also returns inactive children, so this keeps working after detection switches the
    /// vision object off.
    /// </summary>
    static GameObject Vision(LevelScene l) => l.enemy.transform.FindChild("EnemyVision").gameObject;

    /// <summary>
    /// Front vision touched by the player alerts at once: the vision object turns off, agent speed
    /// is set to 3.5 from the zero set here, a partner set to PlayerDetected targets the player,
    /// and after one second the guard is below z = 7.
    /// </summary>
    [Fact]
    public void FrontVisionAlertsGuardAndPartners()
    {
        LevelScene l = Level();
        GameObject mate = Scenes.Enemy(l.gm, "Mate", new Vector3(5, 0, 10));
        EnemyAI ai = l.enemy.GetComponent<EnemyAI>();
        ai.partners = new[] { mate };
        ai.alertPartnersAfter = EnemyAI.AlertPartnersAfter.PlayerDetected;
        l.enemy.GetComponent<NavMeshAgent>().speed = 0f;
        Engine.Step();
        Scenes.Touch(Vision(l), l.player);
        Assert.False(Vision(l).activeSelf);
        Assert.Equal(3.5f, l.enemy.GetComponent<NavMeshAgent>().speed);
        Assert.Same(l.player.transform, mate.GetComponent<AICharacterControl>().target);
        Engine.Run(1f);
        Assert.True(l.enemy.transform.position.z < 7f);
    }

    /// <summary>
    /// An enter while crouching leaves run-on-sight vision on. A stay while standing sends the
    /// guard to the alarm transform, and the failure panel is still hidden at 1.9 s but shown by
    /// 2.1 s.
    /// </summary>
    [Fact]
    public void RunOnSightSkipsCrouchElseRunsAndFails()
    {
        LevelScene l = Level();
        PlayerDetected d = Vision(l).GetComponent<PlayerDetected>();
        d.visionType = PlayerDetected.VisionType.RunOnSight;
        d.runOnSightTarget = Scenes.Make("Alarm").transform;
        l.controller.crouch = true;
        Scenes.Touch(Vision(l), l.player);
        Assert.True(Vision(l).activeSelf);
        l.controller.crouch = false;
        Scenes.Touch(Vision(l), l.player, "OnTriggerStay");
        Assert.False(Vision(l).activeSelf);
        Assert.Same(d.runOnSightTarget, l.enemy.GetComponent<AICharacterControl>().target);
        Engine.Run(1.9f);
        Assert.False(l.ui.LevelFailedPanel.activeSelf);
        Engine.Run(0.2f);
        Assert.True(l.ui.LevelFailedPanel.activeSelf);
    }

    /// <summary>
    /// With castLine set, no touch is sent and the clock alone drives detection: half a second with
    /// the wall active gives none, and one frame after the wall is switched off the guard targets
    /// the player.
    /// </summary>
    [Fact]
    public void CastLineAlertsOnlyWithAClearView()
    {
        LevelScene l = Level();
        Vision(l).GetComponent<PlayerDetected>().castLine = true;
        GameObject wall = Scenes.Make("Wall");
        wall.transform.position = new Vector3(0, 1, 5);
        wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
        Engine.Run(0.5f);
        Assert.False(l.enemy.GetComponent<EnemyAI>().playerDetected);
        wall.SetActive(false);
        Engine.Step();
        Assert.True(l.enemy.GetComponent<EnemyAI>().playerDetected);
        Assert.Same(l.player.transform, l.enemy.GetComponent<AICharacterControl>().target);
    }

    /// <summary>
    /// Rear vision ignores the enter event and a stay while crouching; only a stay while standing
    /// alerts the guard and turns the vision off.
    /// </summary>
    [Fact]
    public void RearVisionAlertsOnStayUnlessCrouching()
    {
        LevelScene l = Level();
        Vision(l).GetComponent<PlayerDetected>().visionType = PlayerDetected.VisionType.RearVision;
        Scenes.Touch(Vision(l), l.player);
        l.controller.crouch = true;
        Scenes.Touch(Vision(l), l.player, "OnTriggerStay");
        Assert.False(l.enemy.GetComponent<EnemyAI>().playerDetected);
        l.controller.crouch = false;
        Scenes.Touch(Vision(l), l.player, "OnTriggerStay");
        Assert.True(l.enemy.GetComponent<EnemyAI>().playerDetected);
        Assert.Same(l.player.transform, l.enemy.GetComponent<AICharacterControl>().target);
        Assert.False(Vision(l).activeSelf);
    }

    /// <summary>
    /// A guard placed at (0, 0, 1.2) takes a fight stance after one frame and raises Punch between
    /// 2.9 and 3.1 s.
    /// </summary>
    [Fact]
    public void PunchLoopHurtsThePlayerOncePerPunch()
    {
        LevelScene l = Level();
        l.enemy.transform.position = new Vector3(0, 0, 1.2f);
        EnemyAI ai = l.enemy.GetComponent<EnemyAI>();
        Animator a = l.enemy.GetComponent<Animator>();
        Scenes.Touch(Vision(l), l.player);
        Engine.Step();
        Assert.True(a.GetBool("FightStance"));
        Engine.Run(2.9f);
        Assert.False(a.GetBool("Punch"));
        Engine.Run(0.2f);
        Assert.True(a.GetBool("Punch"));
        // A forearm touch before the SetHittingTrue animation event does no harm; after it, two
        // touches cost only 10 in total, one hit per punch.
        Scenes.Touch(ai.forearm, l.player);
        Assert.Equal(100f, l.controller.currentHealth);
        l.enemy.SendMessage("SetHittingTrue");
        Scenes.Touch(ai.forearm, l.player);
        Scenes.Touch(ai.forearm, l.player);
        Assert.Equal(90f, l.controller.currentHealth);
        l.player.transform.position = new Vector3(0, 0, -20);
        Engine.Run(3f);
        Assert.False(a.GetBool("FightStance") || a.GetBool("HitStick"));
        // Punch is cleared by hand, so the last check only passes if a new punch is raised within
        // the next eight seconds.
        a.SetBool("Punch", false);
        Engine.Run(8f);
        Assert.True(a.GetBool("FightStance") && a.GetBool("Punch"));
    }

    /// <summary>
    /// Each burst takes 30 from the player's 100: the first lands within 0.1 s of sight, none lands
    /// up to 4.9 s, and the second lands by 5.2 s, leaving 40.
    /// </summary>
    [Fact]
    public void GunFiresBurstsOfThreeEveryFiveSeconds()
    {
        LevelScene l = Level();
        GameObject gunner = Scenes.Enemy(l.gm, "Gunner", new Vector3(0, 0, 1.4f));
        gunner.AddComponent<WeaponManagerScript>();
        Engine.Step();
        Scenes.Touch(gunner.transform.FindChild("EnemyVision").gameObject, l.player);
        Engine.Run(0.1f);
        Assert.Equal(70f, l.controller.currentHealth);
        Engine.Run(4.8f);
        Assert.Equal(70f, l.controller.currentHealth);
        Engine.Run(0.3f);
        Assert.Equal(40f, l.controller.currentHealth);
    }

    /// <summary>
    /// While patrolling, the agent stops at distance 0 and the point index has moved on to 1 after
    /// 1.3 s; an alert disables the patrol and sets a stopping distance of 1.5.
    /// </summary>
    [Fact]
    public void PatrolUntilAlertedThenStoppingRestored()
    {
        LevelScene l = Level();
        var patrol = l.enemy.AddComponent<RunCirclesNavMesh>();
        patrol.points = new[] { Scenes.Make("A").transform, Scenes.Make("B").transform };
        patrol.points[0].position = new Vector3(4, 0, 10);
        NavMeshAgent nma = l.enemy.GetComponent<NavMeshAgent>();
        Engine.Run(1.3f);
        Assert.Equal(1, patrol.currentPoint);
        Assert.Equal(0f, nma.stoppingDistance);
        Scenes.Touch(Vision(l), l.player);
        Assert.False(patrol.enabled);
        Assert.Equal(1.5f, nma.stoppingDistance);
    }

    /// <summary>
    /// Partners are set to be alerted after a kill, yet one hit of 30 (100 to 70) already alerts
    /// the guard partner and makes the civilian partner stand in panic; blood appears at height
    /// 1.37 and the clip named hurt plays.
    /// </summary>
    [Fact]
    public void HitHurtsBleedsSoundsAndAlertsPartners()
    {
        LevelScene l = Level();
        GameObject mate = Scenes.Enemy(l.gm, "Mate", new Vector3(5, 0, 10));
        NPCScript npc = Npc(l.gm, new Vector3(-5, 0, 10));
        EnemyAI ai = l.enemy.GetComponent<EnemyAI>();
        ai.partners = new[] { mate, npc.gameObject };
        ai.alertPartnersAfter = EnemyAI.AlertPartnersAfter.Killed;
        Engine.Step();
        ai.GetHit(30);
        Assert.Equal(70, Hp(ai));
        Assert.Same(l.player.transform, l.enemy.GetComponent<AICharacterControl>().target);
        Assert.Equal(1.37f, GameObject.Find("Blood(Clone)").transform.position.y, 3);
        Assert.Equal("hurt", l.enemy.GetComponent<AudioSource>().played[0].name);
        Assert.True(mate.GetComponent<EnemyAI>().playerDetected);
        Assert.True(npc.animator.GetBool("PanicStand"));
    }

    [Fact]
    public void DeathCountsOnceRunsThresholdsAndRagdolls()
    {
        LevelScene l = Level();
        GameObject second = Scenes.Enemy(l.gm, "Second", new Vector3(5, 0, 10));
        l.gm.levelEnemies = 2;
        GameObject all = Scenes.Make("All", null, false), one = Scenes.Make("One", null, false), gate = Scenes.Make("Gate");
        EnemyAI a = l.enemy.GetComponent<EnemyAI>(), b = second.GetComponent<EnemyAI>();
        foreach (EnemyAI ai in new[] { a, b })
        {
            ai.enableObject = new[] { all, one };
            ai.enableAfter = new[] { EnemyAI.EnableAfter.AllEnemiesKilled, EnemyAI.EnableAfter.NumberOfEnemies };
            ai.numberOfEnemies2 = new[] { 0, 1 };
        }
        a.disableobject = new[] { gate };
        a.disableAfter = new[] { EnemyAI.DisableAfter.ThisEnemyKilledDisableAfter };
        l.gm.arrow = Scenes.Make("Arrow").AddComponent<LookAt>();
        l.gm.arrow.targets = new[] { l.enemy, second, l.target };
        a.updateArrow = b.updateArrow = true;
        b.updateAfter = EnemyAI.EnableAfter.AllEnemiesKilled;
        Engine.Step();
        a.GetHit(1000, true, true);
        // A second lethal hit on the dead guard must not count again, so enemiesDefeated stays at
        // 1 of the 2 set in levelEnemies.
        a.GetHit(1000);
        Assert.True(a.isDead && !a.enabled && !a.forearm.GetComponent<HitCheck>().enabled);
        Assert.Equal(1, l.gm.enemiesDefeated);
        // After one death of two, One (count 1) is enabled, All is not, and the gate tied to this
        // guard's death is disabled.
        Assert.True(one.activeSelf && !all.activeSelf && !gate.activeSelf);
        Assert.Same(second, l.gm.arrow.currentTarget);
        Assert.False(l.enemy.transform.FindChild("mixamorig:Hips").GetComponent<Rigidbody>().isKinematic);
        Assert.False(l.enemy.transform.FindChild("radarSprite").gameObject.activeSelf);
        // One is switched off by hand. The second death, raised through an animation event, brings
        // the count to 2. That enables All, does not bring One back and moves the arrow to the
        // level target.
        one.SetActive(false);
        second.SendMessage("CallGetHitFromAnimator");
        Assert.True(all.activeSelf && !one.activeSelf);
        Assert.Same(l.target, l.gm.arrow.currentTarget);
        second.SendMessage("EnableRagdoll1");
        Assert.Equal(40f, second.transform.FindChild("mixamorig:Hips").GetComponent<Rigidbody>().velocity.y, 3);
    }

    /// <summary>
    /// A player car at exactly 1 unit per second kills nobody, while 1.1 kills both the guard and
    /// the civilian, so the speed must be strictly above 1.
    /// </summary>
    [Fact]
    public void PlayerCarOverOneUnitPerSecondKills()
    {
        LevelScene l = Level();
        NPCScript npc = Npc(l.gm, new Vector3(3, 0, 0));
        Engine.Step();
        GameObject car = Scenes.Make("PlayerCar", null, true, "PlayerCar");
        Rigidbody rb = car.AddComponent<Rigidbody>();
        void Ram()
        {
            l.enemy.SendMessage("OnCollisionEnter", new Collision(car));
            npc.gameObject.SendMessage("OnCollisionEnter", new Collision(car));
        }
        rb.velocity = Vector3.forward;
        Ram();
        Assert.False(npc.isDead || l.enemy.GetComponent<EnemyAI>().isDead);
        rb.velocity = Vector3.forward * 1.1f;
        Ram();
        Assert.True(l.enemy.GetComponent<EnemyAI>().isDead && npc.isDead);
    }

    /// <summary>
    /// The civilian's safe point is the guard itself, and within 1.5 s of fleeing that guard is
    /// alerted and targets the player.
    /// </summary>
    [Fact]
    public void CivilianFleesAfterLastHitAndSendsGuard()
    {
        LevelScene l = Level();
        NPCScript npc = Npc(l.gm, new Vector3(2, 0, 10));
        npc.safePoints = new[] { l.enemy.transform };
        Engine.Step();
        npc.StartPanicAfraid();
        Assert.True(npc.animator.GetBool("PanicAfraid"));
        npc.GetHit(10);
        Engine.Run(3f);
        npc.GetHit(10);
        // Hits land at 0 s and 3 s. At 7.9 s the civilian is still at x = 2 and by 8.1 s it runs,
        // so the five-second wait restarted at the second hit.
        Engine.Run(4.9f);
        Assert.Equal(2f, npc.transform.position.x);
        Engine.Run(0.2f);
        Assert.True(npc.isRunToSafe);
        Assert.Same(l.enemy.transform, npc.GetComponent<AICharacterControl>().target);
        Engine.Run(1.5f);
        Assert.True(l.enemy.GetComponent<EnemyAI>().playerDetected);
        Assert.Same(l.player.transform, l.enemy.GetComponent<AICharacterControl>().target);
    }

    /// <summary>
    /// A civilian flagged levelFailIfKilled counts as a defeated enemy on death, spawns its Cash
    /// copy, alerts its guard partner and moves the arrow on. It fails the level between 0.9 and
    /// 5.9 s after death, while a non-fatal hit does not.
    /// </summary>
    [Fact]
    public void ProtectedCivilianDeathFailsTheLevel()
    {
        LevelScene l = Level();
        NPCScript npc = Npc(l.gm, new Vector3(2, 0, 10));
        npc.levelFailIfKilled = npc.incrementEnemiesKilled = true;
        npc.partners = new[] { l.enemy };
        npc.instantiateObject = new[] { Scenes.Make("Cash", null, false) };
        npc.instantiateAfter = new[] { NPCScript.EnableAfter.ThisEnemyKilled };
        l.gm.arrow = Scenes.Make("Arrow").AddComponent<LookAt>();
        l.gm.arrow.targets = new[] { npc.gameObject, l.target };
        npc.updateArrow = true;
        npc.updateAfter = NPCScript.EnableAfter.NumberOfEnemies;
        npc.numberOfEnemies3 = 1;
        Engine.Step();
        npc.GetHit(25);
        Engine.Run(1.1f);
        Assert.False(l.ui.LevelFailedPanel.activeSelf);
        npc.GetHit(1000);
        Assert.Equal(1, l.gm.enemiesDefeated);
        Assert.Same(l.target, l.gm.arrow.currentTarget);
        Assert.NotNull(GameObject.Find("Cash(Clone)"));
        Assert.True(l.enemy.GetComponent<EnemyAI>().playerDetected);
        Engine.Run(0.9f);
        Assert.False(l.ui.LevelFailedPanel.activeSelf);
        Engine.Run(5f);
        Assert.True(l.ui.LevelFailedPanel.activeSelf);
        Assert.False(npc.isRunToSafe);
        npc.GetHit(10);
        Engine.Run(1.1f);
        Assert.True(l.ui.LevelFailedPanel.activeSelf);
    }

    /// <summary>
    /// Health starts at 100 and each hit takes 20. The second hit lands on 60 and lights the fire,
    /// and the fifth reaches 0 and wrecks the car. The sixth adds no sound and no second destroyed
    /// count, hence five clips for six hits.
    /// </summary>
    [Fact]
    public void CarBurnsAt60AndWrecksAt0Once()
    {
        LevelScene l = Level();
        CarScript car = Car();
        car.incrementCarsDestroyed = true;
        l.gm.levelCars = 1;
        GameObject reward = Scenes.Make("Reward", null, false);
        car.enableObject = new[] { reward };
        car.enableAfter = new[] { CarScript.EnableAfter.AllCarsDestroyed };
        l.gm.arrow = Scenes.Make("Arrow").AddComponent<LookAt>();
        l.gm.arrow.targets = new[] { car.gameObject, l.target };
        car.updateArrow = true;
        Engine.Step();
        Scenes.Touch(car.carDoor, l.player);
        Assert.True(l.ui.EnterCarDoor_UI.activeSelf);
        car.GetHit(20);
        car.GetHit(20);
        Assert.True(car.fireParticle.activeSelf);
        for (int i = 0; i < 4; i++)
        {
            car.GetHit(20);
        }
        Assert.True(car.isDead && car.explosionParticle.activeSelf && !car.fireParticle.activeSelf);
        Assert.False(car.carDoor.activeSelf || l.ui.EnterCarDoor_UI.activeSelf);
        Assert.True(reward.activeSelf && l.gm.carsDestroyed == 1);
        Assert.Same(l.target, l.gm.arrow.currentTarget);
        Assert.Equal(5, car.GetComponent<AudioSource>().played.Count);
    }

    /// <summary>
    /// Two hits of 30 take health from 100 to 70 to 40, stepping over 60, so the fire stays off: it
    /// lights only when health equals 60.
    /// </summary>
    [Fact]
    public void CarFireOnlyWhenHealthLandsOn60()
    {
        Level();
        CarScript car = Car();
        Engine.Step();
        car.GetHit(30);
        car.GetHit(30);
        Assert.Equal(40, car.hm.health);
        Assert.False(car.fireParticle.activeSelf);
    }

    /// <summary>
    /// PlayerPhysics is driven directly, without a component. With air control 10, down force 5 and
    /// MoveDir (1, 0, 0), two fixed steps give x velocity 0.4 and y velocity -10, matching 0.2 and
    /// -5 per step.
    /// </summary>
    [Fact]
    public void ShooterPhysicsAirControlAndDownForce()
    {
        LevelScene l = Level();
        PlayerAtts atts = l.gm.IntensePlayer.GetComponent<PlayerAtts>();
        atts.jumpProps.airControlForce = 10f;
        atts.jumpProps.airDownForce = 5f;
        Rigidbody rb = l.gm.IntensePlayer.GetComponent<Rigidbody>();
        var physics = new PlayerPhysics(rb, atts);
        physics.MoveDir = new Vector3(1, 0, 0);
        physics.AddJumpControlForce = physics.AddJumpDownForce = true;
        physics.FixedUpdate();
        physics.FixedUpdate();
        Assert.Equal(0.4f, rb.velocity.x, 4);
        Assert.Equal(-10f, rb.velocity.y, 4);
    }
}
