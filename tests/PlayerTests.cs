/*
 * Checks the player's weapon modes, firing, melee hits, takedowns, taunt and the guard's reaction
 * to a dead player, all in a loaded level. Weapon checks compare the strings that Scenes.Screen
 * returns for the control set and for the player. Hit points are read through the EnemyTests
 * helpers. Timed checks run the engine to just before and just after each expected change.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    [Fact]
    public void WeaponCycleShowsEachModesButtonsAndMesh()
    {
        LevelScene l = Level();
        PlayerScript p = l.playerScript;
        // Three calls cycle through the bat, then the gun, then no weapon, each with its own
        // control set and mesh.
        p.SelectNextWeapon();
        Assert.Equal("CrouchButton, MeleeButton1, MeleeButton2, MeleeButton3", Scenes.Screen(l.ui.MelleControls));
        Assert.Equal("ReachZone, Sight, Bat", Scenes.Screen(l.player));
        p.SelectNextWeapon();
        Assert.Equal("FireButton", Scenes.Screen(l.ui.MelleControls));
        Assert.Equal("ReachZone, Sight, Gun", Scenes.Screen(l.player));
        p.SelectNextWeapon();
        Assert.Equal("AttackButton, SpecialAttackButton, CrouchButton", Scenes.Screen(l.ui.MelleControls));
        Assert.Equal("ReachZone, Sight", Scenes.Screen(l.player));
    }

    [Fact]
    public void FiringAimsAtNearestLiveEnemyAndHitsIt()
    {
        LevelScene l = Level();
        // A second guard at (5,0,0) is nearer than the level's guard, and both are touched to the
        // Sight trigger.
        GameObject near = Scenes.Enemy(l.gm, "Near", new Vector3(5, 0, 0));
        Engine.Step();
        GameObject sight = l.player.transform.FindChild("Sight").gameObject;
        Scenes.Touch(sight, l.enemy);
        Scenes.Touch(sight, near);
        PlayerScript p = l.playerScript;
        p.Firing();
        Engine.Step();
        Assert.Same(near, p.currentFireTarget);
        // Aiming at the guard on +x gives yaw 90.
        Assert.Equal(90f, l.player.transform.localEulerAngles.y, 3);
        p.WeaponFire();
        // One shot takes the near guard to 75. After three more shots it has left enemiesInSight,
        // and the target falls back to the level's guard.
        Assert.Equal(75, EnemyTests.Hp(near.transform));
        p.WeaponFire();
        p.WeaponFire();
        p.WeaponFire();
        Engine.Step();
        Assert.Same(l.enemy, p.currentFireTarget);
        Assert.Equal(new[] { l.enemy }, p.enemiesInSight);
        p.StopFiring();
        Assert.Null(p.currentFireTarget);
    }

    [Fact]
    public void MeleeHurtsGuardCivilianCarOnlyWhileHitting()
    {
        LevelScene l = Level();
        NPCScript npc = EnemyTests.Npc(l.gm, new Vector3(2, 0, 0));
        CarScript car = EnemyTests.Car();
        Engine.Step();
        PlayerScript p = l.playerScript;
        Animator a = l.player.GetComponent<Animator>();
        p.SelectNextWeapon();
        // Exactly one of the three melee bools is set.
        p.SpecialMeleeAttack();
        Assert.Single(new[] { "Melee1", "Melee2", "Melee3" }, a.GetBool);
        GameObject bat = p.MeleeWeaponMesh;
        // Before SetMeleeHittingTrue, bat contacts do no harm, and guard plus car still total 200.
        Scenes.Touch(bat, l.enemy);
        Scenes.Touch(bat, car.gameObject);
        Assert.Equal(200, EnemyTests.Hp(l.enemy.transform) + car.hm.health);
        l.player.SendMessage("SetMeleeHittingTrue");
        // During the hitting window, guard and civilian together end at 100 and the car at 60,
        // with some targets touched twice.
        Scenes.Touch(bat, l.enemy);
        Scenes.Touch(bat, l.enemy);
        Scenes.Touch(bat, npc.gameObject);
        Scenes.Touch(bat, car.gameObject);
        Scenes.Touch(bat, car.gameObject);
        Assert.Equal(100, EnemyTests.Hp(l.enemy.transform) + EnemyTests.Hp(npc));
        Assert.Equal(60, car.hm.health);
        // A touch 0.5 s later still lands and kills the guard.
        Engine.Run(0.5f);
        Scenes.Touch(bat, l.enemy);
        Assert.True(l.enemy.GetComponent<EnemyAI>().isDead);
    }

    [Fact]
    public void MeleeNeedsLiveFreePlayerAndLocksTillEnd()
    {
        LevelScene l = Level();
        PlayerScript p = l.playerScript;
        Animator a = l.player.GetComponent<Animator>();
        // A Jump state blocks Melee1Start. In Free Crouch, Melee3 starts and the following Melee1
        // is refused.
        a.Play("Jump", 0);
        p.Melee1Start();
        Assert.False(p.isAttacking);
        a.Play("Free Crouch", 0);
        p.Melee3Start();
        p.Melee1Start();
        // The attack lasts until between 4.9 and 5.1 s. With zero health, SpecialMeleeAttack does
        // not start.
        Engine.Run(4.9f);
        Assert.True(p.isAttacking);
        Assert.False(a.GetBool("Melee1"));
        Engine.Run(0.2f);
        Assert.False(p.isAttacking);
        l.controller.currentHealth = 0;
        p.SpecialMeleeAttack();
        Assert.False(p.isAttacking);
    }

    [Fact]
    public void BackTakedownTurnsTheGuardAwayAndStripsIt()
    {
        LevelScene l = Level();
        // Guard at (-0.5,0,1.5) with yaw 10. 341.6 is the yaw of the direction (-0.5,0,1.5), so
        // the guard ends up turned along it, 0.4 to 0.6 from the player.
        l.enemy.transform.position = new Vector3(-0.5f, 0, 1.5f);
        l.enemy.transform.localEulerAngles = new Vector3(0, 10, 0);
        GameObject other = Scenes.Enemy(l.gm, "Other", new Vector3(0, 0, 3));
        Scenes.Touch(l.reach.gameObject, l.enemy);
        // The other guard enters and leaves the reach, so only the first guard is taken down.
        Scenes.Touch(l.reach.gameObject, other);
        Scenes.Touch(l.reach.gameObject, other, "OnTriggerExit");
        l.ui.SpecialAttackManager();
        Engine.Step();
        Assert.True(l.playerScript.usingSpecialAttack);
        Assert.False(l.enemy.transform.FindChild("EnemyVision").gameObject.activeSelf);
        Assert.Equal(341.6f, l.enemy.transform.localEulerAngles.y, 1);
        Assert.InRange(Vector3.Distance(l.player.transform.position, l.enemy.transform.position), 0.39f, 0.61f);
        Assert.Null(l.enemy.GetComponent<CapsuleCollider>());
        Assert.Equal(0f, l.enemy.GetComponent<NavMeshAgent>().speed);
    }

    [Fact]
    public void TakedownGatesThenFrontOrCounterWhenFaced()
    {
        LevelScene l = Level();
        PlayerScript p = l.playerScript;
        p.knockoutback = true;
        Scenes.Touch(l.reach.gameObject, l.enemy);
        // Taunting on layer 5 blocks the start, and so does the guard's zero health. Zero player
        // health blocks SpecialAttackManager.
        l.player.GetComponent<Animator>().Play("Taunting", 5);
        p.KnockOutAttackStart();
        l.player.GetComponent<Animator>().Play("Null", 5);
        l.enemy.GetComponent<HealthManager>().health = 0;
        p.KnockOutAttackStart();
        l.enemy.GetComponent<HealthManager>().health = 1;
        l.controller.currentHealth = 0;
        l.ui.SpecialAttackManager();
        Assert.False(p.usingSpecialAttack);
        l.controller.currentHealth = 1;
        l.ui.SpecialAttackManager();
        Animator e = l.enemy.GetComponent<Animator>();
        string[] front = { "GetKnockOutFront1Anim1", "GetKnockOutFront2Anim1", "GetKnockOutFront3Anim1", "GetCounterKnockOutAnim1", "GetCounterKnockOut2Anim1" };
        // When faced, exactly one of the five front or counter states plays, and the guard's
        // vision stays on.
        Assert.Single(front, s => e.GetCurrentAnimatorStateInfo(0).IsName(s));
        Assert.True(l.enemy.transform.FindChild("EnemyVision").gameObject.activeSelf);
    }

    [Fact]
    public void EachTakedownBlocksOthersUntilItsEnd()
    {
        LevelScene l = Level();
        PlayerScript p = l.playerScript;
        Animator a = l.player.GetComponent<Animator>();
        // The seven starts pair with the seven bools. Each round touches a fresh guard, starts one
        // takedown and at once tries the next, wrapping from last to first. Only the first bool
        // may be set, and all are clear by 5.1 s with stick input back and the reach target
        // cleared.
        Action[] starts = { p.KnockOutAttackStart, p.KnockOutBack1AttackStart, p.KnockOutFront1AttackStart, p.KnockOutFront2AttackStart, p.KnockOutFront3AttackStart, p.CounterKnockOutAttack1Start, p.CounterKnockOutAttack2Start };
        string[] acts = { "Knockout", "KnockOutBack1", "KnockoutFront1", "KnockOutFront2", "KnockOutFront3", "CounterKnockout", "CounterKnockout2" };
        for (int i = 0; i < starts.Length; i++)
        {
            Scenes.Touch(l.reach.gameObject, Scenes.Enemy(l.gm, "Guard", new Vector3(0, 0, 10)));
            starts[i]();
            starts[(i + 1) % starts.Length]();
            Assert.Equal(new[] { acts[i] }, acts.Where(a.GetBool));
            Assert.False(l.controller.receiveLeftStickInput);
            Engine.Run(5.1f);
            Assert.DoesNotContain(acts, a.GetBool);
            Assert.True(l.controller.receiveLeftStickInput);
            Assert.Null(l.reach.currentTarget);
        }
    }

    [Fact]
    public void TauntPlaysOnceForThreeSeconds()
    {
        LevelScene l = Level();
        Animator a = l.player.GetComponent<Animator>();
        // The taunt is refused during Roll. In Free Movement a double call plays the sound once
        // and holds the bool between 2.9 and 3.1 s.
        a.Play("Roll", 0);
        l.playerScript.TauntStart();
        Assert.True(l.controller.receiveLeftStickInput);
        a.Play("Free Movement", 0);
        l.playerScript.TauntStart();
        l.playerScript.TauntStart();
        Assert.True(a.GetBool("Taunt"));
        Assert.False(l.controller.receiveLeftStickInput);
        Assert.Equal("taunt", l.player.GetComponent<AudioSource>().played.Single().name);
        Engine.Run(2.9f);
        Assert.True(a.GetBool("Taunt"));
        Engine.Run(0.2f);
        Assert.False(a.GetBool("Taunt"));
        Assert.True(l.controller.receiveLeftStickInput);
    }

    [Fact]
    public void DeadPlayerMakesLiveGuardInReachAlert()
    {
        LevelScene l = Level();
        Scenes.Touch(l.reach.gameObject, l.enemy);
        Animator e = l.enemy.GetComponent<Animator>();
        // A dead guard does not react. Once its health is 10, the next frame plays Alert.
        l.controller.currentHealth = 0;
        l.enemy.GetComponent<HealthManager>().health = 0;
        Engine.Step();
        Assert.False(e.GetCurrentAnimatorStateInfo(0).IsName("Alert"));
        l.enemy.GetComponent<HealthManager>().health = 10;
        Engine.Step();
        Assert.True(e.GetCurrentAnimatorStateInfo(0).IsName("Alert"));
    }
}
