// The host's part, as Unity's scene files would do it: builds the main menu (build index 0) and a
// level (build index 1) from the game's real classes, wired the way the scenes wire them.
using System.Collections.Generic;
using IntenseTPS;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Utility;

/// <summary>
/// Handles to the main menu's objects, filled in by BuildMenu so that Program can drive the menu
/// and read its state. The canvas is the root that Screen walks.
/// </summary>
public class MenuScene
{
    public GameObject canvas;
    public loading splash;
    public MainMenuController menu;
    public GameObject[] levelButtons;
    public hintLoading hints;
    public exit exitDialog;
}

/// <summary>
/// Handles to one built level, filled in by BuildLevel. The player, enemy and target are scene
/// roots outside the canvas, so Screen never lists them.
/// </summary>
public class LevelScene
{
    public GameObject canvas;
    public GameManager gm;
    public UIController ui;
    public GameObject player;
    public PlayerScript playerScript;
    public vTopDownController controller;
    public SpecialAttackZoneScript reach;
    public GameObject enemy;
    public GameObject target;
}

public static class Scenes
{
    /// <summary>
    /// Set by the builder registered for index 0 whenever that builder runs, and null until then.
    /// </summary>
    public static MenuScene menu;
    public static LevelScene level;

    /// <summary>Registers both scenes with the engine under their build indexes.</summary>
    public static void Register()
    {
        // Each lambda both builds its scene and stores it, so Scenes.menu and Scenes.level exist
        // only once the engine has run the builder for that index.
        Engine.RegisterScene(0, () => menu = BuildMenu());
        Engine.RegisterScene(1, () => level = BuildLevel());
    }

    /// <summary>
    /// Creates a named object at its parent's local origin with no rotation and the given tag; with
    /// a null parent it sits at the world origin. The active state is set last, so an object built
    /// with active false is already inactive when callers add components to it.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, bool active = true, string tag = "Untagged")
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.tag = tag;
        go.SetActive(active);
        return go;
    }

    /// <summary>A UI panel that EasyTween opens and closes.</summary>
    public static GameObject Panel(string name, Transform parent, bool open = false)
    {
        GameObject go = Make(name, parent, open);
        go.AddComponent<EasyTween>();
        return go;
    }

    /// <summary>
    /// A closed panel carrying PlayUIAnim with the given delay. BuildMenu gives the main menu items
    /// 0.2, 0.4 and 0.6 and the level-select items 0.2 and 0.4, in the order they are listed.
    /// </summary>
    static GameObject Item(string name, Transform parent, float delay)
    {
        GameObject go = Panel(name, parent);
        go.AddComponent<PlayUIAnim>().delay = delay;
        return go;
    }

    /// <summary>
    /// Adds a collider of type T as a trigger. Only a BoxCollider is resized: size 2 gives a 2 by 2
    /// by 2 box and the default 1 a unit cube, while other collider types keep their default shape.
    /// </summary>
    public static T Trigger<T>(GameObject go, float size = 1f) where T : Collider
    {
        T c = go.AddComponent<T>();
        c.isTrigger = true;
        if (c is BoxCollider)
        {
            (c as BoxCollider).size = Vector3.one * size;
        }
        return c;
    }

    /// <summary>
    /// Builds an inactive loading screen with an active hints child that holds hintLoading and its
    /// text object. The screen comes back through out and the hintLoading as the result, because
    /// the menu keeps both while BuildLevel keeps only the screen.
    /// </summary>
    static hintLoading Loading(Transform parent, out GameObject loadingScreen)
    {
        loadingScreen = Make("Loading", parent, false);
        GameObject hints = Make("hints", loadingScreen.transform);
        var hl = hints.AddComponent<hintLoading>();
        hl.hints = new[] { "Hold crouch to sneak past guards.", "Take enemies down from behind.", "Cameras see everything." };
        hl.hint_text = Make("HintText", hints.transform);
        hl.hint_text.AddComponent<Text>();
        return hl;
    }

    /// <summary>
    /// Builds the menu hidden behind an open splash: MainMenu starts inactive and Splash active,
    /// and the splash's loading component is given MainMenu and a SplashFade item.
    /// </summary>
    public static MenuScene BuildMenu()
    {
        var m = new MenuScene();
        m.canvas = Make("Canvas");
        Transform ui = m.canvas.transform;

        GameObject mainMenu = Make("MainMenu", ui, false);
        mainMenu.AddComponent<AudioSource>();
        m.menu = mainMenu.AddComponent<MainMenuController>();
        m.menu.Button_Sound = new AudioClip { name = "click" };
        m.menu.MMPanel = Make("MMPanel", mainMenu.transform);
        m.menu.MMItems = new[] { Item("PlayButton", m.menu.MMPanel.transform, 0.2f), Item("SettingsButton", m.menu.MMPanel.transform, 0.4f), Item("MoreButton", m.menu.MMPanel.transform, 0.6f) };
        m.menu.LSPanel = Make("LSPanel", mainMenu.transform, false);
        m.menu.LSItems = new[] { Item("LevelGrid", m.menu.LSPanel.transform, 0.2f), Item("BackButton", m.menu.LSPanel.transform, 0.4f) };
        // Nine level buttons under LevelGrid, all built non-interactable. The same array goes to
        // allLevels, so whatever MainMenuController changes there is what Program reads back.
        m.levelButtons = new GameObject[9];
        for (int i = 0; i < m.levelButtons.Length; i++)
        {
            m.levelButtons[i] = Make("Level" + (i + 1), m.menu.LSItems[0].transform);
            m.levelButtons[i].AddComponent<Button>().interactable = false;
        }
        m.menu.allLevels = m.levelButtons;
        m.menu.SettingsPanel = Panel("SettingsPanel", ui);
        m.menu.lowQ = Make("LowQuality", m.menu.SettingsPanel.transform).AddComponent<Button>();
        m.menu.highQ = Make("HighQuality", m.menu.SettingsPanel.transform).AddComponent<Button>();
        GameObject menuLoading;
        m.hints = Loading(ui, out menuLoading);
        m.menu.loading = menuLoading;
        // FadePanel is the only EasyTween panel in the menu that is built open.
        m.menu.FadePanel = Panel("FadePanel", ui, true);

        GameObject splash = Make("Splash", ui);
        m.menu.NG_Splash = splash;
        m.splash = splash.AddComponent<loading>();
        m.splash.Mainmenu = mainMenu;
        m.splash.fadePanel = Item("SplashFade", ui, 0f);

        // ExitDialog has no parent, so it lies outside the canvas and Screen never shows it, even
        // while its ExitPanel is open.
        GameObject dialog = Make("ExitDialog");
        m.exitDialog = dialog.AddComponent<exit>();
        m.exitDialog.ExitPanel = Panel("ExitPanel", dialog.transform);
        return m;
    }

    public static LevelScene BuildLevel()
    {
        var l = new LevelScene();
        l.canvas = Make("Canvas");
        Transform c = l.canvas.transform;

        // The object is named UIController at the scene root because GameManager and EnterCar
        // fetch it with GameObject.Find("UIController"). Renaming it breaks those lookups.
        GameObject uiObject = Make("UIController");
        uiObject.AddComponent<AudioSource>();
        l.ui = uiObject.AddComponent<UIController>();
        UIController ui = l.ui;
        ui.buttonPress = new AudioClip { name = "button" };
        ui.InGameUI = Make("InGameUI", c);
        // Of the control sets, only MelleControls starts active, matching the MelleCombat level
        // type set below; the shooter and vehicle controls start hidden.
        ui.controls = Make("Controls", ui.InGameUI.transform);
        ui.MelleControls = Make("MelleControls", ui.controls.transform);
        ui.IntenseShooterControles = Make("IntenseShooterControles", ui.controls.transform, false);
        ui.vehicleControls = Make("VehicleControls", ui.controls.transform, false);
        ui.steerUI_Car = Make("SteerUI", ui.vehicleControls.transform);
        ui.buttonUI_Car = Make("ButtonUI", ui.vehicleControls.transform, false);
        ui.EnterCarDoor_UI = Make("EnterCarDoor", ui.InGameUI.transform, false);
        ui.ExitCarDoor_UI = Make("ExitCarDoor", ui.InGameUI.transform, false);
        ui.cash_text_UI = Make("CashText", ui.InGameUI.transform);
        ui.people_text_UI = Make("PeopleText", ui.InGameUI.transform);
        ui.cars_text_UI = Make("CarsText", ui.InGameUI.transform);
        ui.LevelCompletePanel = Panel("LevelCompletePanel", c);
        ui.LevelFailedPanel = Panel("LevelFailedPanel", c);
        ui.PausePanel = Panel("PausePanel", c);
        ui.levelTitle = Panel("LevelTitle", c);
        ui.Tutorial_Intro_Panel = Panel("TutorialIntroPanel", c);
        // LevelEndPanel is made with Make rather than Panel, so it has no EasyTween.
        ui.LevelEnd_Panel = Make("LevelEndPanel", c, false);
        ui.FadePanel = Panel("FadePanel", c, true);
        GameObject levelLoading;
        // The hintLoading that Loading returns is not kept for the level; only its screen goes to
        // the UIController.
        Loading(c, out levelLoading);
        ui.loading = levelLoading;

        GameObject gmObject = Make("GameManager");
        l.gm = gmObject.AddComponent<GameManager>();
        l.gm.levelType = GameManager.LevelType.MelleCombat;
        // levelEnemies is 1 to match the single guard built below.
        l.gm.levelEnemies = 1;

        // Player puts its buttons under ui.MelleControls, so the UI has to be built first.
        l.player = Player(ui);
        l.playerScript = l.player.GetComponent<PlayerScript>();
        l.controller = l.player.GetComponent<vTopDownController>();
        l.reach = l.playerScript.saz;
        l.gm.player = l.player;
        l.gm.player_Cam = Make("PlayerCamera");
        l.gm.player_Cam.AddComponent<FollowTarget>().target = l.player.transform;
        // The shooter player is a hidden child of the melee player and is also tagged Player.
        // IntenseActive copies the melee player's position and rotation onto it.
        l.gm.IntensePlayer = Make("IntensePlayer", l.player.transform, false, "Player");
        l.gm.IntensePlayer.AddComponent<PlayerAtts>();
        l.gm.IntensePlayer.AddComponent<Rigidbody>();

        l.enemy = Enemy(l.gm, "Guard", new Vector3(0, 0, 10));

        // The target stands 30 units along z from the player at the origin, inside a 2 unit
        // trigger box; Program touches it directly rather than moving the player.
        l.target = Make("Target", null, true, "Target");
        l.target.transform.position = new Vector3(0, 0, 30);
        Trigger<BoxCollider>(l.target, 2f);
        return l;
    }

    static GameObject Player(UIController ui)
    {
        // Tagged Player, the tag that HitCheck, EnterCar and WeaponManagerScript compare against.
        GameObject player = Make("Player", null, true, "Player");
        player.AddComponent<AudioSource>();
        Animator animator = player.AddComponent<Animator>();
        // Layer 0 starts in Free Movement and layer 5 in Null, so
        // GetCurrentAnimatorStateInfo(0).IsName("Free Movement") holds until another Play on layer
        // 0.
        animator.Play("Free Movement", 0);
        animator.Play("Null", 5);
        player.AddComponent<vTopDownController>();
        player.AddComponent<CapsuleCollider>().center = Vector3.up;
        var ps = player.AddComponent<PlayerScript>();
        ps.tauntAudios = new[] { new AudioClip { name = "taunt" } };
        ps.meleeAttackAudios = new[] { new AudioClip { name = "shout" } };
        ps.enemiesInSight = new List<GameObject>();

        // A 2 unit reach trigger whose SpecialAttackZoneScript holds Enemy-tagged objects; saz
        // hands that script to PlayerScript.
        GameObject reach = Make("ReachZone", player.transform);
        Trigger<BoxCollider>(reach, 2f);
        ps.saz = reach.AddComponent<SpecialAttackZoneScript>();
        GameObject sight = Make("Sight", player.transform);
        // A 20 unit sight trigger whose enemyInSight points back at this PlayerScript.
        Trigger<BoxCollider>(sight, 20f);
        sight.AddComponent<enemyInSight>().playerscript = ps;

        // The gun and bat both start hidden. The bat is tagged PlayerWeapon, has a unit trigger
        // box, and its PlayerAttackCheck targets the Enemy and NPC tags.
        ps.GunMesh = Make("Gun", player.transform, false);
        ps.GunMesh.transform.localPosition = new Vector3(0.3f, 1.2f, 0.5f);
        ps.player_weapon = ps.GunMesh.AddComponent<PlayerWeaponScript>();
        ps.MeleeWeaponMesh = Make("Bat", player.transform, false, "PlayerWeapon");
        Trigger<BoxCollider>(ps.MeleeWeaponMesh);
        var bat = ps.MeleeWeaponMesh.AddComponent<PlayerAttackCheck>();
        bat.ps = ps;
        bat.hittingObject = PlayerAttackCheck.HittingObject.specialMelee;
        bat.targetTags = new List<string> { "Enemy", "NPC" };

        Transform buttons = ui.MelleControls.transform;
        ps.Attack_Button = Make("AttackButton", buttons);
        ps.SpecialAttack_Button = Make("SpecialAttackButton", buttons);
        ps.CrouchButton = Make("CrouchButton", buttons);
        // Fire and the three melee buttons start hidden, while attack, special attack and crouch
        // are shown.
        ps.FireButton = Make("FireButton", buttons, false);
        ps.MeleeButton1 = Make("MeleeButton1", buttons, false);
        ps.MeleeButton2 = Make("MeleeButton2", buttons, false);
        ps.MeleeButton3 = Make("MeleeButton3", buttons, false);
        return player;
    }

    /// <summary>A guard with its AI, body, vision zone, forearm and radar mark.</summary>
    public static GameObject Enemy(GameManager gm, string name, Vector3 position)
    {
        // Tagged Enemy, which SpecialAttackZoneScript requires before it holds a guard.
        GameObject enemy = Make(name, null, true, "Enemy");
        enemy.transform.position = position;
        // Turned 180 degrees about y, so a guard placed along +z, such as the one at z 10, faces
        // back toward the player at the origin.
        enemy.transform.localEulerAngles = new Vector3(0, 180, 0);
        enemy.AddComponent<Animator>();
        enemy.AddComponent<AudioSource>();
        enemy.AddComponent<HealthManager>();
        enemy.AddComponent<NavMeshAgent>().stoppingDistance = 1.5f;
        enemy.AddComponent<ThirdPersonCharacter>();
        enemy.AddComponent<AICharacterControl>();
        enemy.AddComponent<CapsuleCollider>().center = Vector3.up;
        enemy.AddComponent<Rigidbody>();
        enemy.AddComponent<RagdollHelper>();
        var ai = enemy.AddComponent<EnemyAI>();
        ai.gameManager = gm;
        ai.bloodParticle = Make("Blood");
        ai.getHitAudio = new[] { new AudioClip { name = "hurt" } };
        // Every array field of EnemyAI gets an empty array rather than null.
        ai.instantiateObject = new GameObject[0];
        ai.instantiateAfter = new EnemyAI.EnableAfter[0];
        ai.enableObject = new GameObject[0];
        ai.enableAfter = new EnemyAI.EnableAfter[0];
        ai.disableobject = new GameObject[0];
        ai.disableAfter = new EnemyAI.DisableAfter[0];
        ai.partners = new GameObject[0];

        GameObject hips = Make("mixamorig:Hips", enemy.transform);
        // The hips body starts kinematic, matching RagdollHelper's not-ragdolled state, in which
        // every child rigidbody is kinematic.
        hips.AddComponent<Rigidbody>().isKinematic = true;
        // The forearm is a 0.3 unit trigger whose HitCheck points back at this EnemyAI, so a punch
        // lands only while ai.hitting is true.
        ai.forearm = Make("Forearm", hips.transform);
        Trigger<BoxCollider>(ai.forearm, 0.3f);
        ai.forearm.AddComponent<HitCheck>().enemyAI = ai;
        Make("radarSprite", enemy.transform).AddComponent<SpriteRenderer>();

        // An 8 unit front-vision trigger whose PlayerDetected refers back to the guard. Its
        // caughtText object sits inactive at the scene root.
        GameObject vision = Make("EnemyVision", enemy.transform);
        Trigger<BoxCollider>(vision, 8f);
        var detected = vision.AddComponent<PlayerDetected>();
        detected.parentEnemyObject = enemy;
        detected.visionType = PlayerDetected.VisionType.FrontVision;
        detected.caughtText = Make("CaughtText", null, false);
        return enemy;
    }

    /// <summary>The engine's trigger and collision messages between two objects, both ways.</summary>
    public static void Touch(GameObject a, GameObject b, string message = "OnTriggerEnter")
    {
        // Each side is sent the other's first Collider. For the player and the target, that is the
        // capsule and the box, since each root carries one collider.
        a.SendMessage(message, b.GetComponent<Collider>());
        b.SendMessage(message, a.GetComponent<Collider>());
    }

    /// <summary>The active objects under the canvas, three levels deep: "Panel[Child, Child]".</summary>
    public static string Screen(GameObject canvas, int depth = 3)
    {
        // Lists only active children, skipping an inactive child along with its whole subtree.
        // With depth 3, a canvas holding an active MainMenu with an active MMPanel and an active
        // PlayButton gives MainMenu[MMPanel[PlayButton]]; PlayButton's own children are not read,
        // because depth 1 yields an empty inner string.
        var shown = new List<string>();
        for (int i = 0; i < canvas.transform.childCount; i++)
        {
            GameObject child = canvas.transform.GetChild(i).gameObject;
            if (child.activeSelf)
            {
                string inner = depth > 1 ? Screen(child, depth - 1) : "";
                shown.Add(child.name + (inner.Length > 0 ? "[" + inner + "]" : ""));
            }
        }
        return string.Join(", ", shown);
    }
}
