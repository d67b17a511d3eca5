/*
 * Each test drives the game's scripts through the scenes that Scenes.Register adds and through
 * frames run by StandInDriver.Frame. It then checks the loaded level, the scripts' fields and the
 * lines written to the console. The constructor points Console at a StringWriter, so Debug.Log
 * lines and the "sound:" lines from the AudioSource stub can be counted. The helpers Load, Play,
 * Click, Press, Touch and Contact each add a set number of frames. One frame is 0.02 s, so timings
 * are counted in frames. Tests share static state (the driver, Input, Screen, Application,
 * Console), so the assembly attribute turns off parallel runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary> Each test plays the game's scripts through the host's scenes and the stand-in's frames. </summary>
public class GameTests
{
    /// <summary>
    /// Collects everything written to Console during one test; Count reads it line by line.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    /// <summary>
    /// The driver is reset before scenes are registered. Platform and resolution are static, and
    /// single tests change them (Android, 1000 wide), so they are set back here for every test.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(output);
        StandInDriver.Reset();
        Application.platform = RuntimePlatform.LinuxPlayer;
        Screen.SetResolution(800, 480, false);
        Scenes.Register();
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; ++i) StandInDriver.Frame();
    }

    /// <summary>
    /// The frame after LoadLevel counts toward the 50 frames that Play waits.
    /// </summary>
    static void Load(string scene)
    {
        Application.LoadLevel(scene);
        Frames(1);
    }

    /// <summary> Loads the level and waits the second after which play is allowed. </summary>
    static Game Play(string scene = "Game")
    {
        // 1 frame from Load plus 49 makes 50 frames; at the stub's fixed 0.02 s per frame that is
        // exactly 1.0 s.
        Load(scene);
        Frames(49);
        return Game.instance;
    }

    static void Click(string name)
    {
        StandInDriver.Click(GameObject.Find(name));
        Frames(1);
    }

    /// <summary> One frame with exactly these keys held. </summary>
    static void Press(params KeyCode[] keys)
    {
        StandInDriver.keys.Clear();
        StandInDriver.keys.UnionWith(keys);
        Frames(1);
    }

    static void Touch(string name, TouchPhase phase)
    {
        // Touches are given in screen pixels. At 800x480 and the camera stub's default
        // orthographicSize 5, a point 1 unit right of the camera maps to (1 / (2·5·1.667) + 0.5) ·
        // 800 = 448.
        StandInDriver.touches.Add(new Touch { position = Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position), phase = phase });
        Frames(1);
    }

    static void Contact(string message, string trigger, string who) =>
        StandInDriver.Contact("OnTrigger" + message + "2D", GameObject.Find(trigger), GameObject.Find(who));

    static int Life(string player) => GameObject.Find(player).GetComponent<PlayerScript>().lifepoints;

    /// <summary>
    /// TrimEnd drops a trailing '\r' that a "\r\n" newline leaves after Split('\n'), so lines match
    /// exactly on any platform.
    /// </summary>
    int Count(string line) => output.ToString().Split('\n').Count(l => l.TrimEnd() == line);

    [Fact]
    public void MenuPlayOpensTheTutorialOnFirstLaunchThenLevelSelection()
    {
        Load("Menu");
        // A nonzero level set before the first Play click is expected back at 0 once the tutorial
        // opens.
        MApplication.instance.currentLevel = 3;
        Click("PlayBtn");
        Assert.Equal("Tutorial", Application.loadedLevelName);
        Assert.Equal(0, MApplication.instance.currentLevel);
        Load("Menu");
        Click("PlayBtn");
        Assert.Equal("Selecter", Application.loadedLevelName);
        Load("Menu");
        Click("SettingsBtn");
        Assert.Equal("Settings", Application.loadedLevelName);
    }

    [Fact]
    public void LevelGridOpensOnlyOpenLevelsShowsStarsAndFollowsTheScreen()
    {
        // With maxLevels 2, only tiles 0 and 1 open; clicking tile 2 must leave the level on
        // Selecter.
        MApplication.instance.profile.maxLevels = 2;
        MApplication.instance.profile.setStars(0, 3);
        Load("Selecter");
        MLevelButton[] tiles = UnityEngine.Object.FindObjectsOfType<MLevelButton>();
        Assert.Equal(16, tiles.Length);
        Assert.Equal(3, tiles[0].stars);
        Assert.Equal("16", tiles[15].GetComponentInChildren<MLabel>().text);
        float x = tiles[1].x;
        // The tile's x is checked only after a frame, so the layout is expected to follow the new
        // width on the next frame, not at once.
        Screen.SetResolution(1000, 480, false);
        Frames(1);
        Assert.NotEqual(x, tiles[1].x);
        StandInDriver.Click(tiles[2].gameObject);
        Assert.Equal("Selecter", Application.loadedLevelName);
        StandInDriver.Click(tiles[1].gameObject);
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal(1, MApplication.instance.currentLevel);
        Load("Selecter");
        Click("BackBtn");
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void LevelStartPlacesTheCharactersAndAllowsPlayAfterOneSecond()
    {
        Load("Game");
        Game game = Game.instance;
        Assert.Equal(GameObject.Find("Player2startpoint").transform.position, game.player2.transform.position);
        Assert.Equal(1, Count("analytics: StartLevel Forest normal"));
        // 1 + 48 = 49 frames (0.98 s) is still too early; the 50th frame reaches 1.0 s and allows
        // play.
        Frames(48);
        Assert.False(game.startgame);
        Assert.False(game.bar2.activeSelf);
        Frames(1);
        Assert.True(game.startgame);
    }

    [Fact]
    public void KeyboardRunsBothWaysAndJumpsOnlyFromTheGround()
    {
        playercontroller player = Play().player1;
        Press(KeyCode.D);
        Assert.Equal(1, player.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(player.transform.localScale.x > 0);
        Press(KeyCode.LeftArrow);
        Assert.Equal(-1, player.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(player.transform.localScale.x < 0);
        float fall = player.GetComponent<Rigidbody2D>().velocity.y;
        Press(KeyCode.Space);
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.y - fall > 1);
        // Releases Space so the next Space is a new press; the player is then lifted to y 5, off
        // the ground.
        Press();
        player.GetComponent<MSprite>().y = 5;
        Press(KeyCode.Space);
        // The AudioSource stub logs "sound: <name> plays …" on each Play, so a single PlayerJump
        // line shows that the airborne jump played no sound.
        Assert.Single(output.ToString().Split('\n'), l => l.StartsWith("sound: PlayerJump"));
    }

    [Fact]
    public void TouchOnTheCrossMovesTheActiveCharacterUntilLifted()
    {
        Application.platform = RuntimePlatform.Android;
        playercontroller player = Play().player1;
        Touch("cross_r", TouchPhase.Began);
        Touch("cross_r", TouchPhase.Stationary);
        Assert.Equal(1, player.GetComponent<Rigidbody2D>().velocity.x);
        // Ended is sent in its own frame, and one more frame follows so the release is handled
        // before the checks.
        Touch("cross_r", TouchPhase.Ended);
        Frames(1);
        Assert.False(player.go_right);
        Assert.Equal(0, player.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void SwitchingWaitsUntilBothCharactersStand()
    {
        Game game = Play();
        // Player 1 at y 5 is in the air, so the Tab press must leave player 1 active; the later
        // Press() lets Tab count as a new press again.
        game.player1.GetComponent<MSprite>().y = 5;
        Press();
        Press(KeyCode.Tab);
        Assert.Equal(1, game.activePlayer);
        game.player1.GetComponent<MSprite>().y = 1;
        Press();
        Press(KeyCode.Tab);
        Assert.Equal(2, game.activePlayer);
        Assert.True(game.bar2.activeSelf);
        Assert.Equal(game.player2.transform, Camera.main.GetComponent<SmoothFollow>().target);
    }

    [Fact]
    public void PauseOpensOnePopupFromButtonEscapeOrBannerAndItsButtonsWork()
    {
        Game game = Play();
        Action[] openers =
        {
            () => Click("PauseBtn"),
            () => { Press(KeyCode.Escape); Press(); },
            () => { AMEvents.Ad.Banner.RaiseClick(); Frames(6); },
        };
        foreach (Action open in openers)
        {
            open();
            // Pressing Escape right after each opener must still leave exactly one MPause popup.
            openers[1]();
            Assert.Single(UnityEngine.Object.FindObjectsOfType<MPause>());
            Assert.True(MApplication.instance.pause);
            Assert.False(game.player1.enabled);
            Click("resumeBtn");
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<MPause>());
            Assert.True(game.player1.enabled);
        }
        Click("PauseBtn");
        Click("replayBtn");
        Assert.NotSame(game, Game.instance);
        // The replay builds a new Game; one frame passes before the new scene's pause button is
        // clicked.
        Frames(1);
        Click("PauseBtn");
        Click("menuBtn");
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void HazardsHurtOnlyTheirCharacterAndDeathEndsInTheLosePopup()
    {
        Game game = Play();
        // Each pair is a hazard with the character it must not hurt, so both lives stay at 100.
        foreach (string safe in new[] { "water Player2", "fire Player", "iceMonster Player2", "fireMonster Player" })
            Contact("Stay", safe.Split(' ')[0], safe.Split(' ')[1]);
        Assert.Equal(100, Life("Player"));
        Assert.Equal(100, Life("Player2"));
        Contact("Stay", "water", "Player");
        Contact("Stay", "iceMonster", "Player");
        Contact("Stay", "fire", "Player2");
        Contact("Stay", "fireMonster", "Player2");
        // Two hurting contacts for each character take each life from 100 to 97.
        Assert.Equal(97, Life("Player"));
        Assert.Equal(97, Life("Player2"));
        Contact("Enter", "deadZone", "Player");
        Assert.True(game.player1.dead);
        // 100 frames is 2 s, the time allowed for the lose popup to appear.
        Frames(100);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<MFinish>());
        Assert.Equal(Localization.getText("lose"), game.sl.text);
    }

    [Fact]
    public void IceTakesTheJumpAndTeleportsDoNotSendStraightBack()
    {
        Game game = Play();
        Contact("Enter", "ice", "Player");
        Assert.Equal(Vector2.zero, game.player1.jumpVector);
        Contact("Exit", "ice", "Player");
        Assert.Equal(new Vector2(0, 2), game.player1.jumpVector);
        Vector3 target = GameObject.Find("teleport2").transform.position;
        Contact("Enter", "teleport1", "Player");
        // Entering teleport2 just after arriving must not teleport back, so the position stays at
        // teleport2; the flag is expected to clear within 50 frames (1 s).
        Contact("Enter", "teleport2", "Player");
        Assert.Equal(target, game.player1.transform.position);
        Frames(50);
        Assert.False(game.player1.GetComponent<PlayerScript>().after_teleport);
    }

    [Fact]
    public void BothDoorsWinRaisingTheScoreOnlyForTheCurrentLevel()
    {
        MProfile profile = MApplication.instance.profile;
        profile.score = 1;
        foreach (int level in new[] { 1, 0 })
        {
            MApplication.instance.currentLevel = level;
            Game game = Play();
            Contact("Enter", "firedoor", "Player");
            // Player leaves the fire door before Player2 reaches the water door, so both doors are
            // never held together and no finish popup may appear.
            Contact("Exit", "firedoor", "Player");
            Contact("Enter", "waterdoor", "Player2");
            Frames(100);
            Assert.Null(UnityEngine.Object.FindObjectOfType<MFinish>());
            Contact("Enter", "firedoor", "Player");
            Frames(100);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<MFinish>());
            Assert.Equal(Localization.getText("win"), game.sl.text);
            Assert.Equal(3, profile.getStars(level));
        }
        // Across the two wins, levels 1 then 0, the score goes from 1 to 2.
        Assert.Equal(2, profile.score);
        Assert.Equal(3, profile.maxLevels);
    }

    [Fact]
    public void CompleteCountsOnceReportsGame9AsGameOverAndBackGoesToTheMenu()
    {
        StandInDriver.Register("Game 9", Scenes.GameScene);
        Game game = Play("Game 9");
        // A second Complete call must not change the result, so maxLevels, the single GameOver
        // line and the missing LOSE line show that only the first call is counted.
        game.Complete(true, 3);
        game.Complete(false, 0);
        Assert.Equal(2, MApplication.instance.profile.maxLevels);
        Assert.Equal(1, Count("analytics: GameOver normal"));
        Assert.Equal(0, Count("LOSE"));
        Press(KeyCode.Escape);
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void FakeUpdateFollowsTheSdkStagesOnlyWithTheStartPopup()
    {
        AMEvents.AMEvents.SetShowStartPopup(true);
        Load("Menu");
        Frames(1);
        // With the start popup on, the download status moves the stage to 1 and the end of the
        // status moves it to 3; 101 more frames (about 2 s) reach stage 4.
        AMEvents.AMEvents.RaiseChangeStatus("download", 2);
        Assert.Equal(1, MFakeUpdateWrap.stage);
        AMEvents.AMEvents.RaiseEndShowStatus();
        Assert.Equal(3, MFakeUpdateWrap.stage);
        Frames(101);
        Assert.Equal(4, MFakeUpdateWrap.stage);
        AMEvents.AMEvents.SetShowStartPopup(false);
        // Reset before reloading the menu, so the popup now off leaves the stage at -1.
        StandInDriver.Reset();
        Load("Menu");
        Frames(1);
        Assert.Equal(-1, MFakeUpdateWrap.stage);
    }
}
