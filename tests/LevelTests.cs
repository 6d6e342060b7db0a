/*
 * Drives the loaded level scene through stepped frames to check its opening sequence, pausing,
 * level completion and loading, tutorial zones, trigger components, guide arrows, animation
 * helpers and the object pool. The helpers at the top build the scenes: With loads scene 1 and
 * lets a test add objects before the first frame, and Zone makes a trigger object carrying the
 * component under test. Send calls a trigger handler with the sender's collider, and Loads
 * registers a builder for a scene index. Each timed check runs the engine to just before and then
 * just after the expected moment, so every change is pinned within a 0.2 s window.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

public class LevelTests : SceneTest
{
    // Loads the level, adds objects before its first frame, runs that frame.
    static LevelScene With(System.Action<LevelScene> add)
    {
        Engine.LoadScene(1);
        add(Scenes.level);
        Engine.Step();
        return Scenes.level;
    }

    /// <summary>
    /// The trigger BoxCollider is added before the component, so the returned component sits on an
    /// object that can take part in trigger contacts.
    /// </summary>
    static T Zone<T>(string name) where T : Component
    {
        GameObject go = Scenes.Make(name);
        Scenes.Trigger<BoxCollider>(go);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// SendMessage calls the named handler with the sender's Collider as the argument, the same
    /// shape as Unity's OnTrigger callbacks; a sender without a Collider would pass null.
    /// </summary>
    static void Send(Component to, string message, GameObject from)
    {
        to.gameObject.SendMessage(message, from.GetComponent<Collider>());
    }

    /// <summary>
    /// The lambda also repoints Scenes.level at the new build, so assertions made after the load
    /// read the new scene's objects.
    /// </summary>
    static void Loads(int index)
    {
        Engine.RegisterScene(index, () => Scenes.level = Scenes.BuildLevel());
    }

    [Fact]
    public void StartShowsTitleThenFadesIntoTutorialIntro()
    {
        // Time scale is zeroed before the level starts, so the next assertion shows that the
        // level's start sets it back to 1.
        Time.timeScale = 0;
        LevelScene l = Level();
        Assert.Equal(1, Time.timeScale);
        // The title is up at 4.9 s and gone at 5.1 s. The fade is still up at 6.9 s and gives way
        // to the tutorial intro by 7.1 s.
        Engine.Run(4.9f);
        Assert.True(l.ui.levelTitle.activeSelf);
        Engine.Run(0.2f);
        Assert.False(l.ui.levelTitle.activeSelf);
        Engine.Run(1.8f);
        Assert.True(l.ui.FadePanel.activeSelf);
        Assert.False(l.ui.Tutorial_Intro_Panel.activeSelf);
        Engine.Run(0.2f);
        Assert.False(l.ui.FadePanel.activeSelf);
        Assert.True(l.ui.Tutorial_Intro_Panel.activeSelf);
    }

    [Fact]
    public void PauseFreezesTimeAndPlayerResumeUndoesIt()
    {
        LevelScene l = Level();
        // The listener sits on an object named CarCamera, and pause and resume are expected to
        // switch it off and on again.
        AudioListener ears = Scenes.Make("CarCamera").AddComponent<AudioListener>();
        l.ui.PauseGame();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, l.controller.timeScale);
        Assert.False(l.ui.controls.activeSelf);
        Assert.False(ears.enabled);
        Assert.True(l.ui.PausePanel.activeSelf);
        Assert.True(Logged("ConsoliAds: interstitial asked for 3"));
        // Only Time.timeScale is checked after TimeResume. The controller scale, controls,
        // listener and panel are checked after ResumeGame, so the two calls are tested as separate
        // steps.
        l.ui.TimeResume();
        Assert.Equal(1, Time.timeScale);
        l.ui.ResumeGame();
        Assert.Equal(1, l.controller.timeScale);
        Assert.True(l.ui.controls.activeSelf);
        Assert.True(ears.enabled);
        Assert.False(l.ui.PausePanel.activeSelf);
    }

    [Fact]
    public void PickUpItemLevelCompleteShowsPanel3sLater()
    {
        PickUpItem item = null;
        LevelScene l = With(s => item = Zone<PickUpItem>("PickUp"));
        // 7.1 s lets the opening title and fade, timed in the start test, finish before completion
        // is triggered.
        Engine.Run(7.1f);
        item.LevelComplete();
        Assert.True(l.ui.FadePanel.activeSelf);
        // The fade shows at once, and the complete panel appears between 2.9 and 3.1 s after
        // LevelComplete.
        Engine.Run(2.9f);
        Assert.False(l.ui.LevelCompletePanel.activeSelf);
        Engine.Run(0.2f);
        Assert.True(l.ui.LevelCompletePanel.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsUnlocked"));
    }

    [Fact]
    public void LevelCompleteNeverLowersUnlocksAndNineAddsNone()
    {
        LevelScene l = Level();
        // The pref is set after the level has started, so LevelComplete reads it. From 1 it rises
        // to 2, and from 5 it stays 5, so completing scene 1 never lowers a higher count.
        PlayerPrefs.SetInt("LevelsUnlocked", 1);
        l.ui.LevelComplete();
        Assert.Equal(2, PlayerPrefs.GetInt("LevelsUnlocked"));
        PlayerPrefs.SetInt("LevelsUnlocked", 5);
        l.ui.LevelComplete();
        Assert.Equal(5, PlayerPrefs.GetInt("LevelsUnlocked"));
        // Scene 9 gets a builder, is loaded and runs one frame. With 9 already stored, completing
        // it leaves the count at 9.
        Loads(9);
        Engine.LoadScene(9);
        Engine.Step();
        PlayerPrefs.SetInt("LevelsUnlocked", 9);
        Scenes.level.ui.LevelComplete();
        Assert.Equal(9, PlayerPrefs.GetInt("LevelsUnlocked"));
    }

    [Fact]
    public void CameraSightingFailsLevel1sLater()
    {
        PlayerDetected eye = null;
        LevelScene l = With(s =>
        {
            // The guard's vision child is switched to the Camera type inside the setup callback,
            // before the scene's first frame runs.
            eye = s.enemy.transform.FindChild("EnemyVision").GetComponent<PlayerDetected>();
            eye.visionType = PlayerDetected.VisionType.Camera;
        });
        Scenes.Touch(l.player, eye.gameObject);
        // A camera sighting shows caughtText at once. The failed panel follows between 0.9 and 1.1
        // s, hides the in-game UI and logs interstitial request 5.
        Assert.True(eye.caughtText.activeSelf);
        Engine.Run(0.9f);
        Assert.False(l.ui.LevelFailedPanel.activeSelf);
        Engine.Run(0.2f);
        Assert.True(l.ui.LevelFailedPanel.activeSelf);
        Assert.False(l.ui.InGameUI.activeSelf);
        Assert.True(Logged("ConsoliAds: interstitial asked for 5"));
    }

    [Fact]
    public void LoadNextLevelRunsInRealTimeWhilePaused()
    {
        Loads(2);
        LevelScene l = Level();
        Text hint = l.ui.loading.transform.FindChild("hints").GetComponent<hintLoading>().hint_text.GetComponent<Text>();
        // Pausing sets Time.timeScale to 0, so the timings below pass only if the load sequence
        // keeps running in real time.
        l.ui.PauseGame();
        l.ui.LoadNextLevel();
        // Loading shows between 0.9 and 1.1 s and a hint is written by 4.1 s. Scene 2 replaces
        // scene 1 between 10.9 and 11.1 s, with time scale back at 1.
        Engine.Run(0.9f);
        Assert.False(l.ui.loading.activeSelf);
        Engine.Run(0.2f);
        Assert.True(l.ui.loading.activeSelf);
        Engine.Run(3f);
        Assert.NotEqual("", hint.text);
        Engine.Run(6.8f);
        Assert.Equal(1, Application.loadedLevel);
        Engine.Run(0.2f);
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LoadNextLevelFromNineGoesToMenu()
    {
        // The test expects scene 0 after the last level, rather than a further level, and the fade
        // tween must run on unscaled time.
        Loads(9);
        Engine.LoadScene(9);
        Engine.Run(7.1f);
        UIController ui = Scenes.level.ui;
        ui.LoadNextLevel();
        Assert.True(ui.FadePanel.activeSelf);
        Assert.True(ui.FadePanel.GetComponent<EasyTween>().unscaledTime);
        // The fade is gone and loading is shown by 1.1 s, and scene 0 is loaded by 6.1 s.
        Engine.Run(1.1f);
        Assert.False(ui.FadePanel.activeSelf);
        Assert.True(ui.loading.activeSelf);
        Engine.Run(5f);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void RestartReloadsUnpausedAndGoToMainMenu()
    {
        LevelScene l = Level();
        l.ui.PauseGame();
        // Restart is called while the game is paused. The old UI object is destroyed on the next
        // step with scene 1 reloaded, and time scale reads 1 one step later.
        l.ui.Restart();
        Engine.Step();
        // The comparison uses == because a destroyed Unity object reads as null only through its
        // overloaded operator, not to Assert.Null.
        Assert.True(l.ui == null);
        Assert.Equal(1, Application.loadedLevel);
        Engine.Step();
        Assert.Equal(1, Time.timeScale);
        // Scenes.level now refers to the reloaded scene, so GoToMainMenu runs on the new UI
        // object.
        Scenes.level.ui.GoToMainMenu();
        Engine.Step();
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void SwitchPlayerPutsShooterWherePlayerStands()
    {
        LevelScene l = Level();
        Engine.Run(7.1f);
        // Position (3,0,4) and yaw 90 are set so the shooter can be checked for taking over
        // exactly this pose.
        l.player.transform.position = new Vector3(3, 0, 4);
        l.player.transform.localEulerAngles = new Vector3(0, 90, 0);
        l.ui.SwitchPlayer();
        Assert.True(l.ui.FadePanel.activeSelf);
        // The level type changes at once while the fade plays. The swap of characters, cameras and
        // control sets happens between 2.9 and 3.1 s.
        Assert.Equal(GameManager.LevelType.ThirdPersonShooter, l.gm.levelType);
        Engine.Run(2.9f);
        Assert.True(l.player.activeSelf);
        Engine.Run(0.2f);
        Transform shooter = l.gm.IntensePlayer.transform;
        Assert.False(l.ui.FadePanel.activeSelf);
        Assert.True(shooter.gameObject.activeInHierarchy);
        // With no parent, the shooter's world position is compared directly with the copied
        // (3,0,4).
        Assert.Null(shooter.parent);
        Assert.Equal(new Vector3(3, 0, 4), shooter.position);
        Assert.Equal(90f, shooter.localEulerAngles.y, 3);
        Assert.False(l.player.activeSelf);
        Assert.False(l.gm.player_Cam.activeSelf);
        Assert.False(l.ui.MelleControls.activeSelf);
        Assert.True(l.ui.IntenseShooterControles.activeSelf);
    }

    [Fact]
    public void ChangeDriveInputSwapsLayoutsFromSteering()
    {
        // isSteering is static and outlives a scene, so it is reset here. A value left over from
        // another test would flip the expected layouts.
        UIController.isSteering = false;
        LevelScene l = Level();
        // Starting from false, the first call shows the button layout and hides steering. The
        // second call sets isSteering and reverses the layouts.
        l.ui.ChangeDriveInput();
        Assert.False(l.ui.steerUI_Car.activeSelf);
        Assert.True(l.ui.buttonUI_Car.activeSelf);
        l.ui.ChangeDriveInput();
        Assert.True(UIController.isSteering);
        Assert.True(l.ui.steerUI_Car.activeSelf);
        Assert.False(l.ui.buttonUI_Car.activeSelf);
    }

    [Fact]
    public void WalkRunTogglesGait()
    {
        LevelScene l = Level();
        // From the level's starting gait, a single WalkRun call leaves walking set.
        l.ui.WalkRun();
        Assert.True(l.controller.walking);
    }

    /// <summary>
    /// Builds a tutorial trigger: a hidden PointUI under the canvas holding a typing PointText and
    /// a Next child, three texts, a sign at (10,0,0) with an Animator, PointUI to switch on and the
    /// in-game controls to switch off.
    /// </summary>
    static TriggerActionNew Tutorial(LevelScene s)
    {
        var t = Zone<TriggerActionNew>("Tutorial");
        t.PointUI = Scenes.Make("PointUI", s.canvas.transform, false);
        Scenes.Make("PointText", t.PointUI.transform).AddComponent<Text>().gameObject.AddComponent<AutoType>();
        Scenes.Make("Next", t.PointUI.transform);
        t.PointText = new[] { "Hi", "Go on", "Hit them" };
        t.Looking = Scenes.Make("Sign").transform;
        t.Looking.position = new Vector3(10, 0, 0);
        t.Looking.gameObject.AddComponent<Animator>();
        t.ActiveObjects = new[] { t.PointUI };
        t.De_ActiveObjects = new[] { s.ui.controls };
        return t;
    }

    [Fact]
    public void TutorialZoneLocksPlayerFacingSignAfterDelay()
    {
        TriggerActionNew t = null;
        // ShouldDelay is set inside the setup callback, so it is already true when the zone first
        // runs.
        LevelScene l = With(s => (t = Tutorial(s)).ShouldDelay = true);
        Engine.Run(7.1f);
        // The contact starts the fade and disables the zone's collider at once. The locks, the
        // frozen controller scale and the panels come between 2.9 and 3.1 s.
        Scenes.Touch(l.player, t.gameObject);
        Assert.True(l.ui.FadePanel.activeSelf);
        Assert.False(t.GetComponent<BoxCollider>().enabled);
        Engine.Run(2.9f);
        Assert.False(l.controller.LockMovement);
        Engine.Run(0.2f);
        Assert.False(l.ui.FadePanel.activeSelf);
        Assert.Equal(0, l.controller.timeScale);
        Assert.Equal(1, Time.timeScale);
        Assert.True(l.controller.LockMovement);
        Assert.True(l.controller.LockRotation);
        Assert.True(t.PointUI.activeSelf);
        Assert.False(l.ui.controls.activeSelf);
        Assert.True(t.Looking.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("noway"));
        // Yaw 90 faces +x, toward the sign placed at (10,0,0).
        Assert.Equal(90f, l.player.transform.localEulerAngles.y, 1);
        // With movement and look released, a yaw set to 0 must still read 0 after a frame.
        l.gm.PlayerMovment(1);
        l.gm.PlayerLook(true);
        l.player.transform.localEulerAngles = Vector3.zero;
        Engine.Step();
        Assert.Equal(0f, l.player.transform.localEulerAngles.y, 1);
    }

    [Fact]
    public void TutorialInShooterLevelTypesTextsWhileFrozen()
    {
        TriggerActionNew t = null;
        LevelScene l = With(s => t = Tutorial(s));
        // Switched to the shooter type after the first frame. Here the tutorial freezes
        // Time.timeScale and leaves the controller scale at 1, the reverse of the delayed case.
        l.gm.levelType = GameManager.LevelType.ThirdPersonShooter;
        Scenes.Touch(l.player, t.gameObject);
        Engine.Step();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, l.controller.timeScale);
        Text text = t.PointUI.transform.FindChild("PointText").GetComponent<Text>();
        GameObject next = t.PointUI.transform.FindChild("Next").gameObject;
        // The first call moves to the second text and shows Next after a frame. The second call
        // reaches the last text and hides Next, and one second of typing finishes "Hit them" even
        // with time frozen.
        t.UpdatePointText();
        Engine.Step();
        Assert.True(next.activeSelf);
        t.UpdatePointText();
        Assert.False(next.activeSelf);
        Engine.Run(1f);
        Assert.Equal("Hit them", text.text);
    }

    [Fact]
    public void PickUpZoneButtonForPlayerOnlyAndSwaps()
    {
        PickUpItem item = null;
        LevelScene l = With(s =>
        {
            item = Zone<PickUpItem>("PickUp");
            item.InteractButton = Scenes.Make("Interact", s.ui.InGameUI.transform, false);
            // The Box starts inactive and the Crate active, so Activate and DeActivate each
            // visibly flip one of them.
            item.activeObjects = new[] { Scenes.Make("Box", null, false) };
            item.deactiveObjects = new[] { Scenes.Make("Crate") };
        });
        // Stay from the guard's collider leaves the button hidden. Only the player shows it, and
        // the player's exit hides it again.
        Send(item, "OnTriggerStay", l.enemy);
        Assert.False(item.InteractButton.activeSelf);
        Send(item, "OnTriggerStay", l.player);
        Assert.True(item.InteractButton.activeSelf);
        Send(item, "OnTriggerExit", l.player);
        Assert.False(item.InteractButton.activeSelf);
        item.Activate();
        item.DeActivate();
        Assert.True(item.activeObjects[0].activeSelf);
        Assert.False(item.deactiveObjects[0].activeSelf);
    }

    [Fact]
    public void StreetLightCarStopVanRemoverAndCarDoor()
    {
        Light lamp = null;
        CarStop stop = null;
        Component door = null, remover = null;
        LevelScene l = With(s =>
        {
            lamp = Zone<streetLight>("Lamp").gameObject.AddComponent<Light>();
            lamp.enabled = false;
            stop = Zone<CarStop>("CarStop");
            stop.carDoorButton = Scenes.Make("CarDoorButton", null, false);
            door = Zone<EnterCar>("CarDoor");
            remover = Zone<DestroyObjectCollision>("VanRemover");
        });
        GameObject car = Scenes.Make("Car", null, true, "PlayerCar");
        GameObject van = Scenes.Make("Van");
        car.AddComponent<BoxCollider>();
        van.AddComponent<BoxCollider>();
        // Each zone is first sent the object it should ignore: the lamp gets the car and the stop
        // gets the player.
        Send(lamp, "OnTriggerEnter", car);
        Send(stop, "OnTriggerEnter", l.player);
        Assert.False(lamp.enabled || stop.carDoorButton.activeSelf);
        // Then each zone gets its matching object: the lamp and the door get the player and the
        // stop gets the car. All three outputs turn on, and the exits turn them off.
        Send(lamp, "OnTriggerEnter", l.player);
        Send(stop, "OnTriggerEnter", car);
        Send(door, "OnTriggerEnter", l.player);
        Assert.True(lamp.enabled && stop.carDoorButton.activeSelf && l.ui.EnterCarDoor_UI.activeSelf);
        Send(lamp, "OnTriggerExit", l.player);
        Send(stop, "OnTriggerExit", car);
        Send(door, "OnTriggerExit", l.player);
        Assert.False(lamp.enabled || stop.carDoorButton.activeSelf || l.ui.EnterCarDoor_UI.activeSelf);
        // The car leaves the remover's collider on. The van is destroyed by the next step, after
        // which the collider is disabled.
        Send(remover, "OnTriggerEnter", car);
        Assert.True(remover.GetComponent<Collider>().enabled);
        Send(remover, "OnTriggerEnter", van);
        Engine.Step();
        Assert.True(van == null && car != null);
        Assert.False(remover.GetComponent<Collider>().enabled);
    }

    /// <summary>
    /// Places the goal at (10,10,0) and gives both arrows the same three slots: the goal, an empty
    /// slot and the level target.
    /// </summary>
    static void Arrows(LevelScene s, GameObject goal)
    {
        goal.transform.position = new Vector3(10, 10, 0);
        var targets = new[] { goal, null, s.target };
        s.gm.arrow = Scenes.Make("Arrow").AddComponent<LookAt>();
        s.gm.arrow.targets = targets;
        s.gm.arrow2D = Scenes.Make("Arrow2D").AddComponent<LookAt2D>();
        s.gm.arrow2D.targets = targets;
    }

    [Fact]
    public void ArrowsAimThenHideAtNullSlotAndEndShowOnlyWithUseArrow()
    {
        GameObject goal = Scenes.Make("Goal");
        LevelScene l = With(s => Arrows(s, goal));
        LookAt a = l.gm.arrow;
        LookAt2D b = l.gm.arrow2D;
        // The goal is as high as it is far across, so the 3D arrow pitches 45 degrees up, read as
        // 315, at yaw 90. The 2D arrow keeps only the yaw.
        Assert.Equal(new Vector3(315, 90, 0), a.transform.localEulerAngles);
        Assert.Equal(new Vector3(0, 90, 0), b.transform.localEulerAngles);
        // Stepping onto the empty slot hides both arrows.
        a.IncrementTarget();
        b.IncrementTarget();
        Assert.False(a.gameObject.activeSelf || b.gameObject.activeSelf);
        Engine.Step();
        // From the empty slot to the level target, the 3D arrow stays hidden while the 2D arrow
        // shows again.
        a.IncrementTarget();
        b.IncrementTarget();
        Assert.False(a.gameObject.activeSelf);
        Assert.True(b.gameObject.activeSelf);
        Assert.Equal(l.target, a.currentTarget);
        // Stepping past the last slot keeps the 2D arrow shown while disableIfTargetsEnded is
        // false. With it true, the arrow hides and the index stays at 2, the last slot.
        b.disableIfTargetsEnded = false;
        b.IncrementTarget();
        Assert.True(b.gameObject.activeSelf);
        b.disableIfTargetsEnded = true;
        b.IncrementTarget();
        Assert.False(b.gameObject.activeSelf);
        Assert.Equal(2, b.currentTargetNumber);
        a.gameObject.SetActive(true);
        // Going from slot 2 back to the empty slot hides the 3D arrow on the next frame. Two more
        // decrements stop at 0, back on the goal, instead of going below it.
        a.DecrementTarget();
        Engine.Step();
        Assert.False(a.gameObject.activeSelf);
        a.DecrementTarget();
        a.DecrementTarget();
        Assert.Equal(0, a.currentTargetNumber);
        Assert.Equal(goal, a.currentTarget);
    }

    [Fact]
    public void CameraFollowsAndUIHelpersAnimate()
    {
        PlayUIAnim badge = null;
        EasyTween popup = null;
        Animator animator = null;
        Animation legacy = null;
        LevelScene l = With(s =>
        {
            // ActivateOnEnable starts the popup's tween, which must leave the popup active after
            // the first frame.
            badge = Scenes.Panel("Badge", s.canvas.transform).AddComponent<PlayUIAnim>();
            popup = Scenes.Panel("Popup", s.canvas.transform).GetComponent<EasyTween>();
            Scenes.Make("PopupOpener").AddComponent<ActivateOnEnable>().EasyTweenStart = popup;
            // Both carries an Animator and an Animation: the Animator gets Wave and the Animation
            // plays nothing. Legacy has only an Animation, which plays Wave.
            GameObject both = Scenes.Make("Both");
            animator = both.AddComponent<Animator>();
            both.AddComponent<Animation>();
            both.AddComponent<PlayAnimationScript>().stateName = "Wave";
            legacy = Scenes.Make("Legacy").AddComponent<Animation>();
            legacy.gameObject.AddComponent<PlayAnimationScript>().stateName = "Wave";
        });
        Assert.True(popup.gameObject.activeSelf);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Wave"));
        Assert.Null(animator.GetComponent<Animation>().playing);
        Assert.Equal("Wave", legacy.playing);
        // Moving to Idle, then disabling and re-enabling, brings Wave back, so the state is
        // applied on each enable.
        animator.Play("Idle");
        animator.gameObject.SetActive(false);
        animator.gameObject.SetActive(true);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Wave"));
        badge.PlayAnim();
        Assert.True(badge.gameObject.activeSelf);
        // The camera is expected at the player's x and z, 7.5 units higher.
        l.player.transform.position = new Vector3(2, 0, 5);
        Engine.Step();
        Assert.Equal(new Vector3(2, 7.5f, 5), l.gm.player_Cam.transform.position);
    }

    [Fact]
    public void PoolGivesInactiveCopiesNullWhenUsedRefills()
    {
        // A pool of two gives two distinct active copies, and a third request returns null. After
        // one copy is destroyed and a frame passes, a new copy is given out, and then the pool is
        // empty again.
        Pool pool = Scenes.Make("Pool").AddComponent<Pool>();
        pool.CreatePool(Scenes.Make("Bullet"), 2);
        GameObject a = pool.GetObject();
        GameObject b = pool.GetObject();
        Assert.True(a.activeSelf && b.activeSelf && a != b);
        Assert.Null(pool.GetObject());
        Object.Destroy(a);
        Engine.Step();
        GameObject c = pool.GetObject();
        Assert.True(c.activeSelf && c != b);
        Assert.Null(pool.GetObject());
    }
}
