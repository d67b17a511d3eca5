// The scenes, built in code as Unity would load them from its scene files: only the objects that the
// scripts look up or that their fields need, each with the components the scripts get from it.
using System;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// The players' ground mask is 1 &lt;&lt; 8 = 256, so only this layer counts as ground.
    /// </summary>
    public const int GroundLayer = 8;

    public static void Register()
    {
        StandInDriver.Register("Menu", MenuScene);
        StandInDriver.Register("Selecter", SelecterScene);
        StandInDriver.Register("Game", GameScene);
        // The tutorial uses the same objects as a level.
        StandInDriver.Register("Tutorial", GameScene);
        // Settings has no objects; loading it only changes the loaded level.
        StandInDriver.Register("Settings", () => { });
    }

    static GameObject Make(string name, float x, float y, GameObject parent, params Type[] components)
    {
        var obj = new GameObject(name);
        // The parent is set first, so x and y are always world coordinates, even under a parent.
        obj.transform.parent = parent?.transform;
        obj.transform.position = new Vector3(x, y);
        foreach (Type type in components) obj.AddComponent(type);
        return obj;
    }

    static GameObject Button(string name, float x, float y, GameObject parent = null, Type type = null) =>
        Make(name, x, y, parent, type ?? typeof(MButton), typeof(SpriteRenderer), typeof(BoxCollider2D));

    static GameObject Sound(string name, GameObject parent = null, Type type = null) =>
        Make(name, 0, 0, parent, type ?? typeof(MSound), typeof(AudioSource));

    static GameObject Trigger(string name, float x, params Type[] components)
    {
        // Triggers sit at y 1, the height of the players and their start points.
        GameObject obj = Make(name, x, 1, null, components);
        obj.AddComponent<BoxCollider2D>().isTrigger = true;
        return obj;
    }

    static GameObject Common()
    {
        Sound("DownSnd");
        Sound("UpSnd");
        // A looping source reports isPlaying until it is stopped.
        Sound("Music", null, typeof(MMusic)).GetComponent<AudioSource>().loop = true;
        return Make("Main Camera", 0, 0, null, typeof(Camera), typeof(SmoothFollow));
    }

    static void MenuScene()
    {
        Common();
        Make("Menu", 0, 0, null, typeof(Menu));
        Button("PlayBtn", 0, 1);
        Button("SettingsBtn", 0, -1);
    }

    static void SelecterScene()
    {
        Common();
        Button("BackBtn", -7, 4);
        GameObject tile = Button("tile", 0, 0, null, typeof(MLevelButton));
        Make("number", 0, 0, tile, typeof(MLabel));
        // Only one tile is built here; the tests find 16 after loading, so Levels makes the rest
        // from this one.
        Make("Levels", 0, 0, null, typeof(Levels)).GetComponent<Levels>().tile = tile;
    }

    public static void GameScene()
    {
        GameObject camera = Common();
        GameObject ground = Make("Ground", 0, 0, null);
        ground.layer = GroundLayer;
        // The ground is 100 wide and 1 high around the origin, so its top edge is at y 0.5.
        ground.AddComponent<BoxCollider2D>().size = new Vector2(100, 1);
        Make("Player1startpoint", 0, 1, null);
        Make("Player2startpoint", 2, 1, null);
        Game game = Make("Game", 0, 0, null, typeof(Game)).GetComponent<Game>();
        game.player1 = Player("Player");
        game.player2 = Player("Player2");
        // The bars and UI buttons are children of the camera, so they move with it.
        game.bar1 = Make("bar1", -4, 4, camera);
        game.bar2 = Make("bar2", -2, 4, camera);
        game.sl = Make("ResultLabel", 0, 2, camera, typeof(MLabel)).GetComponent<MLabel>();
        game.sounds = Sound("GameSounds").GetComponent<MSound>();
        game.pause = Popup("PausePopup", typeof(MPause), "menuBtn", "resumeBtn", "replayBtn", "settingBtn");
        game.finish = Popup("FinishPopup", typeof(MFinish), "menuBtn", "replayBtn");
        Sound("DamageSound");
        Button("PauseBtn", 7, 4, camera);
        Button("SwitchPlayers", 5, 4, camera);
        Button("CameraBtn", 3, 4, camera);
        Button("cross_l", -7, -4, camera).tag = "Button";
        Button("cross_r", -5, -4, camera).tag = "Button";
        Button("cross_u", 7, -4, camera).tag = "Button";
        Make("UIController", 0, 0, null, typeof(UiControllerScript));
        foreach (string door in new[] { "firedoor", "waterdoor" })
        {
            // The doors are at x 10 and 12, away from both players.
            DoorScript script = Trigger(door, door == "firedoor" ? 10 : 12).AddComponent<DoorScript>();
            script.ps = Make(door + "Effect", 0, 0, script.gameObject);
            script.ps.SetActive(false);
        }
        // The hazards are 1 × 1 boxes 2 apart from x 20, so none touches another or a player at
        // the start.
        Type[] hazard = { typeof(MSound), typeof(AudioSource), typeof(SpriteRenderer) };
        Trigger("water", 20, hazard).AddComponent<waterScript>();
        Trigger("fire", 22, hazard).AddComponent<fireScript>();
        Trigger("ice", 24, hazard).AddComponent<iceScript>();
        Trigger("iceMonster", 26, hazard).AddComponent<iceMonsterScript>();
        Trigger("fireMonster", 28, hazard).AddComponent<fireMonsterScript>();
        Trigger("deadZone", 30, hazard).AddComponent<deadZoneScript>();
        teleport2way teleport1 = Trigger("teleport1", 40, hazard).AddComponent<teleport2way>();
        teleport2way teleport2 = Trigger("teleport2", 50, hazard).AddComponent<teleport2way>();
        // Each teleport points at the other, so a pair always has to be built together.
        teleport1.twoPortal = teleport2.gameObject;
        teleport2.twoPortal = teleport1.gameObject;
    }

    static playercontroller Player(string name)
    {
        GameObject player = Make(name, 0, 1, null, typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D),
            typeof(BoxCollider2D), typeof(MSprite), typeof(PlayerScript), typeof(playercontroller));
        playercontroller controller = player.GetComponent<playercontroller>();
        // The grounder's world y is 0.5, on the ground's top edge, so OverlapCircle finds distance
        // 0 ≤ radiuss 0.1.
        controller.grounder = Make(name + "Grounder", 0, 0.5f, player).transform;
        controller.wallDetector = Make(name + "Wall", 0.5f, 1, player, typeof(WallDetector)).GetComponent<WallDetector>();
        controller.wallDetector.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        controller.isGrounded = true;
        controller.radiuss = 0.1f;
        controller.ground = 1 << GroundLayer;
        // With mass 1, an impulse of (0, 2) raises velocity.y by 2.
        controller.jumpVector = new Vector2(0, 2);
        Sound(name + "Jump", player);
        return controller;
    }

    /// <summary> A popup kept out of the scene as a prefab until the game instantiates it. </summary>
    static GameObject Popup(string name, Type type, params string[] buttons)
    {
        GameObject popup = Make(name, 0, 0, null, type, typeof(BoxCollider2D));
        var script = (MPopup)popup.GetComponent(type);
        script.back = Make("back", 0, 0, popup, typeof(MSprite), typeof(SpriteRenderer));
        script.label = Make("label", 0, 2, popup, typeof(MLabel), typeof(SpriteRenderer)).GetComponent<MLabel>();
        for (int i = 0; i < buttons.Length; ++i)
            typeof(MPopup).GetField(buttons[i]).SetValue(script, Button(buttons[i], 2 * i - 3, -1, popup).GetComponent<MButton>());
        script.setting = Make("setting", 0, 0, popup, typeof(BoxCollider2D));
        script.setting.SetActive(false);
        // Kept out of play until instantiated.
        StandInDriver.MarkPrefab(popup);
        return popup;
    }
}
