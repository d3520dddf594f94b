/*
 * Exercises menu and screen components through registered scenes, button clicks, key presses and
 * notifications, then checks the loaded level name, control visibility and application flags.
 * Scene registers a scene that always holds a hidden Loading sprite with a LoadScreen, plus
 * whatever its callback adds. Load switches levels and steps twice, Key holds a key for one step,
 * and Group makes a sprite whose single tween moves RelativePosition to Vector3.one. The times in
 * the asserts bracket the load screen's delay and the tween lengths.
 */
using System;
using System.IO;
using UnityEngine;
using static UnityEngine.EngineHost;
using UnityEngine.UI;
using Xunit;

namespace Screens;

// Job 16: menus and screens, each from the click, key or notification that starts it.
public class ScreenTests : GameTest
{
    static T On<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();
    static T Add<T>(Component c) where T : Component => c.gameObject.AddComponent<T>();
    /// <summary>
    /// Looks the control up by name, so it must exist in the current scene; a missing name makes
    /// GetComponent fail on null.
    /// </summary>
    static dfControl Ctl(string name) => GameObject.Find(name).GetComponent<dfControl>();
    static string Level => Application.loadedLevelName;
    // A scene holding its hidden load screen and what `more` adds.
    static void Scene(string name, Action more = null) => RegisterScene(name, () =>
    {
        var s = On<dfSprite>("Loading"); s.IsVisible = false; Add<LoadScreen>(s); more?.Invoke();
    });
    /// <summary>
    /// The new scene's objects are queried only after two steps.
    /// </summary>
    static void Load(string name) { Application.LoadLevel(name); Step(); Step(); }
    /// <summary>
    /// The key is down for exactly one step, then released without stepping.
    /// </summary>
    static void Key(KeyCode k) { Input.SetKey(k, true); Step(); Input.SetKey(k, false); }
    static dfTweenGroup Group(string name, float length)
    {
        var c = On<dfSprite>(name); var t = Add<dfTweenVector3>(c); var g = Add<dfTweenGroup>(c); g.Tweens.Add(t);
        // The group holds only this tween, which moves the sprite's RelativePosition to
        // Vector3.one over length seconds.
        t.Target = new dfComponentMemberInfo { Component = c, MemberName = "RelativePosition" }; t.Length = length; t.EndValue = Vector3.one;
        return g;
    }

    [Fact]
    public void ResumeRestartAndMenuLoadAfterTheLoadScreenAndLoadLevelByNameAtOnce()
    {
        Scene("Start Screen", () =>
        {
            On<ResumeSession>("Resume"); Add<LoadLevelByName>(On<dfButton>("Credits")).LevelName = "Credits";
        });
        Scene("Credits");
        Scene("forest2", () => { Add<MenuButtonEvents>(On<dfButton>("Menu")); Add<RestartButtonEvents>(On<dfButton>("Restart")); });
        // The session's current level is the one Resume loads.
        StaticGlobals.GetCurrentGameSession().currentLevel = "forest2";
        Load("Start Screen");
        // Resume shows the load screen at once; the level switches between 0.9 and 1.1 s later.
        GameObject.Find("Resume").SendMessage("ProcessNextLevel");
        Assert.True(Ctl("Loading").IsVisible);
        Run(0.9f);
        Assert.Equal("Start Screen", Level);  // the load screen shows for a second
        Run(0.2f);
        Assert.Equal("forest2", Level);
        // Kept so the reload can be proved: after Restart this old Loading object must be
        // destroyed.
        var loading = GameObject.Find("Loading");
        // A Restart click must turn CanPause off at once.
        StaticGlobals.CanPause = true;
        Ctl("Restart").HostClick();
        Assert.False(StaticGlobals.CanPause);
        Run(1.1f);
        Assert.True(loading == null && Level == "forest2", "reloaded");
        Ctl("Menu").HostClick();
        Run(1.1f);
        Assert.Equal("Start Screen", Level);
        // LoadLevelByName switches after a single step, with no load screen.
        Ctl("Credits").HostClick();
        Step();
        Assert.Equal("Credits", Level);
    }

    [Fact]
    public void LogosEndInTheStartScreenWhenTheirTweensEndOrOnFire1()
    {
        Scene("Start Screen");
        // A two-second AutoRun tween group; Logos loads the start screen when the group ends.
        Scene("Logos", () => { var g = Group("Logo", 2); g.AutoRun = true; Add<Logos>(g); });
        Load("Logos");
        // Still on Logos at 1.9 s, switched by 2.1 s.
        Run(1.9f);
        Assert.Equal("Logos", Level);
        Run(0.2f);
        Assert.Equal("Start Screen", Level);
        Load("Logos");
        // Fire1 skips the wait.
        Press("Fire1");
        Assert.Equal("Start Screen", Level);
    }

    [Fact]
    public void CreditsScrollOutThenThankAndReturnToTheMenuOrSkipOnEscape()
    {
        Scene("Start Screen");
        Scene("Credits", () =>
        {
            // An 80 px high label scrolled at 400 px/s.
            var label = On<dfRichTextLabel>("Text"); label.Height = 80;
            var h = Add<CreditsHelper>(label);
            // The thanks message is a one-second tween group, followed by a one-second final
            // pause.
            h.label = label; h.thanksMessage = Group("Thanks", 1); h.speed = 400; h.finalPause = 1;
        });
        Load("Credits");
        Run(2.1f);  // 800 px at 400 px/s
        // The text is hidden once it has scrolled out.
        Assert.False(Ctl("Text").IsVisible);
        Run(3.7f);  // 1 s, the 1 s thanks, the final pause and the load screen
        // At 5.8 s the thanks tween has finished and the level is still Credits; by 6.1 s the
        // start screen has loaded.
        Assert.Equal(Vector3.one, Ctl("Thanks").RelativePosition);
        Assert.Equal("Credits", Level);
        Run(0.3f);
        Assert.Equal("Start Screen", Level);
        Load("Credits");
        // Escape starts the return at once, shown by the load screen becoming visible.
        Key(KeyCode.Escape);
        Assert.True(Ctl("Loading").IsVisible);
    }

    [Fact]
    public void MenuEscapeAndTheExitPitQuitLaunchUrlOpensItsPageAndF12TakesAScreenshot()
    {
        // Each case resets the engine, adds its component to a fresh Quit object and steps, checks
        // that no quit was requested, then acts and steps again.
        void Quits(Action<GameObject> set, Action act)
        {
            Reset(); set(new GameObject("Quit")); Step();
            Assert.False(Application.QuitRequested);
            act(); Step();
            Assert.True(Application.QuitRequested);
        }
        // Three ways to quit: the Menu button with GlobalControls, Escape with ExitPit, and a
        // CharacterController appearing inside ExitPit's trigger.
        Quits(g => g.AddComponent<GlobalControls>(), () => Press("Menu"));
        Quits(g => g.AddComponent<ExitPit>(), () => Key(KeyCode.Escape));
        // New objects start at the origin, so Faller appears inside the Quit object's trigger.
        Quits(g => { g.AddComponent<BoxCollider>().isTrigger = true; g.AddComponent<ExitPit>(); }, () => On<CharacterController>("Faller"));
        var url = Add<LaunchUrl>(On<dfButton>("Site"));
        // Clicking the Site button must open the LaunchUrl component's url.
        Ctl("Site").HostClick();
        Assert.Equal(url.url, Application.LastOpenedURL);
        // TakeScreenshot is looked up by name in the game's assembly. F12 must produce a
        // screenshot path under Screenshots in the working directory, and that folder is deleted
        // afterwards only if it did not exist before.
        var dir = Directory.GetCurrentDirectory() + "/Screenshots";
        bool had = Directory.Exists(dir);
        new GameObject("Shots").AddComponent(typeof(StaticGlobals).Assembly.GetType("TakeScreenshot"));
        Key(KeyCode.F12);
        Assert.StartsWith(dir + "/Screenshot ", Application.LastScreenshot);
        if (!had) Directory.Delete(dir);
    }

    [Fact]
    public void GuiPiecesHideShowAndTintAsTheirEventsSay()
    {
        // Hardcore mode is set before the scene is built.
        StaticGlobals.GetCurrentGameSession().mode = StaticGlobals.GameMode.Hardcore;
        var prefab = NewPrefab("Version");
        // GUIInit instantiates this prefab, which appears as Version(Clone).
        prefab.AddComponent<dfLabel>(); prefab.AddComponent<VersionNotification>();
        dfControl hud = null, touch = null, debug = null, tint = null;
        Build(() =>
        {
            On<GUIInit>("GUI").guiPrefab = prefab;
            hud = On<dfPanel>("HUD"); Add<HiddenGUI>(hud);
            touch = On<dfPanel>("Touch"); Add<TouchControls>(touch);
            debug = On<dfSprite>("Debug"); Add<DebugSprite>(debug); Add<ThrowEventAtStart>(debug).eventName = "OnDebugFalse";
            tint = On<dfSprite>("Tint"); Add<HardcoreTint>(tint);
        });
        var version = Ctl("Version(Clone)");
        // Right after Build the version label is visible and the touch controls are hidden and
        // disabled; one step later the version label is gone.
        Assert.True(version.IsVisible && !touch.IsVisible && !touch.IsEnabled);
        Step();
        Assert.False(version.IsVisible);
        // In Hardcore mode the tint sprite takes the colour (0.6, 0.1, 0.1).
        Assert.Equal(new Color(0.6f, 0.1f, 0.1f), tint.Color);
        // The debug sprite, whose ThrowEventAtStart posts OnDebugFalse, is still white after the
        // first step and red by 0.1 s.
        Assert.Equal(Color.white, debug.Color);
        Run(0.1f);
        Assert.True(debug.Color == Color.red && hud.IsVisible);
        // HideGuiEvent must hide the HUD at once.
        NotificationCentre.PostNotification(null, StaticGlobals.HideGuiEvent);
        Assert.False(hud.IsVisible);
    }

    [Fact]
    public void ScrollPanelDragsAndBackgroundAndTexturePlaceThemselvesOnTheScreen()
    {
        dfScrollPanel panel = null; dfSprite bg = null; GUITexture tex = null;
        Build(() =>
        {
            var gui = On<dfGUIManager>("GUI");
            panel = On<dfScrollPanel>("Scroll"); Add<ScrollPanelEvents>(panel);
            // The background is parented to the GUI manager and sized from a 512 by 256 sprite.
            bg = On<dfSprite>("Background"); bg.transform.parent = gui.transform; Add<BackgroundSize>(bg);
            bg.SpriteInfo = new dfAtlas.ItemInfo { sizeInPixels = new Vector2(512, 256) };
            // Logo is placed at 0.5 and 0.25 of the screen, with a 64 by 32 inset.
            var r = On<RelativeCoordinateConverter>("Logo"); r.x = 0.5f; r.y = 0.25f;
            tex = r.GetComponent<GUITexture>(); tex.pixelInset = new Rect(0, 0, 64, 32);
        });
        Step();
        // The background keeps the sprite's 2:1 ratio at the screen's height: 720 high gives 1440
        // wide, and at 1024x768 it becomes 1536x768. The inset's corner lands at 640,180.
        Assert.Equal((new Vector2(1440, 720), new Rect(640, 180, 64, 32)), (bg.Size, tex.pixelInset));
        Screen.SetResolution(1024, 768, true);
        Step();
        Assert.Equal(new Vector2(1536, 768), bg.Size);
        // A mouse move without button 0 must not scroll. With the button held, a (5,3) move
        // scrolls to (-5,0): only the horizontal delta counts, inverted.
        panel.HostMouseMove(new Vector2(5, 3));
        Assert.Equal(Vector2.zero, panel.ScrollPosition);
        Input.SetMouseButton(0, true);
        panel.HostMouseMove(new Vector2(5, 3));
        Assert.Equal(new Vector2(-5, 0), panel.ScrollPosition);
    }

    [Fact]
    public void CursorIconWaitsHiddenForTheAimCursorAndTakesItsSprite()
    {
        Camera cam = null; Canvas canvas = null; CursorIcon icon = null;
        Build(() =>
        {
            // The main camera carries a disabled CameraBehavior.
            cam = On<Camera>("Main Camera"); cam.tag = "MainCamera"; Add<CameraBehavior>(cam).enabled = false;
            canvas = On<Canvas>("Canvas");
            icon = Add<CursorIcon>(On<Image>("Cursor")); icon.transform.parent = canvas.transform;
            icon.defaultCursor = new Sprite();
        });
        // After Build the icon is inactive and the canvas's worldCamera is the main camera.
        Assert.True(!icon.gameObject.activeSelf && canvas.worldCamera == cam);
        // Once an AimCursor points at it, 0.04 s later the icon must be active, the system cursor
        // hidden and the Image showing defaultCursor.
        var aim = On<AimCursor>("Aim"); aim.icon = icon;
        Run(0.04f);
        Assert.True(icon.gameObject.activeSelf && !Screen.showCursor);
        Assert.Same(icon.defaultCursor, icon.GetComponent<Image>().sprite);
        // Disabling the AimCursor must deactivate the icon at once.
        aim.enabled = false;
        Assert.False(icon.gameObject.activeSelf);
    }
}
