// The example host: it plays Unity's part for the game's scripts. It builds the scenes in code, wired
// as the editor's scenes would wire them, loads the main menu, then reads one command a line
// (click NAME, key NAME, set NAME VALUE, frames N), runs the frames and prints a status line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Start runs after the static constructor has registered the scenes, so Load(0) builds MainMenu,
// the first one registered.
Host.Start();
// The loop stops when the input ends (ReadLine gives null) or when Application.Quit has set
// Engine.quit. The flag is tested before the next read, so the status line of the command that
// quit is still printed.
while (!Engine.quit && Console.ReadLine() is string line)
    Console.WriteLine(Host.Command(line));

public static class Host
{
    /// <summary>
    /// Build indices follow registration order: MainMenu is 0, Scene1 is 1 and Scene2 is 2.
    /// Application.LoadLevel resolves both indices and names against this list.
    /// </summary>
    static Host()
    {
        Engine.AddScene("MainMenu", Scenes.MainMenu);
        Engine.AddScene("Scene1", () => Scenes.Level(false));
        Engine.AddScene("Scene2", () => Scenes.Level(true));
    }

    /// <summary>Starts as the program does: time at normal speed and the main menu loaded.</summary>
    public static void Start()
    {
        // Time and the quit flag are static and outlive scene loads. They are reset here so that a
        // second Start, such as a test's, begins from normal speed.
        Time.timeScale = 1;
        Engine.quit = false;
        Engine.Load(0);
    }

    /// <summary>Carries out one command, runs its frames and returns the status line.</summary>
    public static string Command(string line)
    {
        // The appended empty word keeps the indexing in range. An empty line becomes [""], matches
        // no case and runs one frame. "click" alone clicks a control named "". "frames" alone
        // fails in int.Parse, and an unknown KeyCode name fails in Enum.Parse.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
        var frames = 1;
        switch (words[0])
        {
            case "click": Click(words[1]); break;
            // The key is pressed before the single frame and released after it, so GetKey and
            // GetKeyDown are both true in exactly that frame.
            case "key": Input.SetKey(Enum.Parse<KeyCode>(words[1]), true); break;
            // The value is parsed with the invariant culture, so "0.5" reads the same on any
            // locale. The stub bar raises ValueChanged only when the value actually changes. An
            // unknown object name gives a null from GameObject.Find and throws.
            case "set": GameObject.Find(words[1]).GetComponent<dfProgressBar>().Value = float.Parse(words[2], CultureInfo.InvariantCulture); break;
            // "frames 0" or a negative count runs no frame and only reports the status.
            case "frames": frames = int.Parse(words[1]); break;
        }
        // A click's handlers have already run inside PerformClick. The frame lets new behaviours
        // start and update, and a scene load requested by a click happens at the end of that
        // frame.
        for (var i = 0; i < frames; i++) Engine.Step();
        if (words[0] == "key") Input.SetKey(Enum.Parse<KeyCode>(words[1]), false);
        return Status();
    }

    /// <summary>A user's click on the control of that name, the one on a visible panel where several share it.</summary>
    static void Click(string name)
    {
        // Several names occur more than once, such as RateUsButton on the menu and exit panels, or
        // MenuButton on the pause and passed panels. The control under a visible panel wins.
        // Otherwise the first in scene order is clicked even if hidden, and with no match nothing
        // happens.
        var controls = GameObject.FindObjectsOfType<dfControl>().Where(c => c.name == name).ToArray();
        (controls.FirstOrDefault(c => c.transform.parent?.GetComponent<dfPanel>()?.IsVisible == true) ?? controls.FirstOrDefault())?.PerformClick();
    }

    static string Status()
    {
        // Visible panels are listed in scene order, and the tests match on that exact text, e.g.
        // "Scene1 timeScale=0 panels=BriefPanel ".
        var panels = GameObject.FindObjectsOfType<dfPanel>().Where(p => p.IsVisible).Select(p => p.name);
        var status = $"{Application.loadedLevelName} timeScale={Time.timeScale} panels={string.Join(",", panels)}";
        var health = GameObject.Find("Health");
        // Only level scenes have a Health bar, so a menu status ends after the panel list.
        if (health == null) return status;
        // Each enemy adds " name=status(position)", e.g. " guard=idel(0.0, 0.0, 30.0)", with the
        // position formatted by the stub's Vector3.ToString.
        var enemies = GameObject.FindObjectsOfType<NewEnemyAI>().Select(e => $" {e.name}={e.cruttentStatus}{e.transform.position}");
        // Indexing [0] needs a GunHanddle in the scene; every level adds one to the Player.
        return status + $" health={health.GetComponent<dfProgressBar>().Value} zoomed={GameObject.FindObjectsOfType<GunHanddle>()[0].zoomed}" + string.Concat(enemies);
    }
}

public static class Scenes
{
    /// <summary>
    /// The child is first moved to the parent's world position and then parented. Because the
    /// parent setter keeps the world pose, its local position ends at zero. Without a parent it
    /// stays a root object at the origin.
    /// </summary>
    static GameObject Child(string name, Component parent)
    {
        var child = new GameObject(name);
        if (parent == null) return child;
        child.transform.position = parent.transform.position;
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// The parent is any Component, so a panel or a Transform (e.g. bullet.transform) both serve.
    /// </summary>
    static T Add<T>(string name, Component parent = null) where T : Component, new() => Child(name, parent).AddComponent<T>();

    static dfPanel Panel(string name, bool visible)
    {
        var panel = Add<dfPanel>(name);
        panel.IsVisible = visible;
        return panel;
    }

    static void Buttons(dfPanel panel, MouseEventHandler onClick, params string[] names)
    {
        // Every named button gets the same handler, which receives the clicked control as its
        // first argument.
        foreach (var name in names) Add<dfButton>(name, panel).Click += onClick;
    }

    public static void MainMenu()
    {
        Add<AudioSource>("SoundManager");
        var menu = Panel("MainMenuPanel", true);
        var select = Panel("SelectMissionPanel", false);
        var brief = Panel("BriefPanel", false);
        var settings = Panel("SettingsPanel", false);
        var exit = Panel("ExitPanel", false);
        var buttons = menu.gameObject.AddComponent<MenuButtons>();
        (buttons.MainMenuPanel, buttons.SelectMissionPanel, buttons.SettingsPanel, buttons.ExitPanel) = (menu, select, settings, exit);
        Buttons(menu, buttons.OnClick, "PlayButton", "SettingsButton", "MoreGamesButton", "ExitButton", "RateUsButton");

        var coverflow = Add<dfCoverflow>("Coverflow", select);
        var selection = select.gameObject.AddComponent<SelectionPlay>();
        selection.scroll = coverflow;
        Buttons(select, selection.OnClick, "Playbutton");
        // Playbutton must already exist, which the Buttons call just before guarantees;
        // GameObject.Find would otherwise give null.
        coverflow.gameObject.AddComponent<ScrollScript>().plyButton = GameObject.Find("Playbutton").GetComponent<dfButton>();
        // ButtonPlay on this panel goes to MenuButtons while Playbutton goes to SelectionPlay. The
        // tests reach Scene1 through the first and Scene2 through the second.
        Buttons(select, buttons.OnClick, "ButtonPlay");

        var volume = Add<dfProgressBar>("Volume", settings);
        volume.Value = 1;
        // Value is set to 1 before the handler is attached, so building the scene raises no
        // ValueChanged.
        volume.ValueChanged += volume.gameObject.AddComponent<ProgressBarEvents>().OnValueChanged;

        var quit = exit.gameObject.AddComponent<QuitPanelEvents>();
        (quit.MenuPanel, quit.QuitPanel) = (menu, exit);
        Buttons(exit, quit.OnClick, "YesButton", "NoButton", "RateUsButton");

        var escape = menu.gameObject.AddComponent<EscapeHandler>();
        (escape.MainMenuPanel, escape.SelectMissionPanel, escape.BriefPanel, escape.SettingsPanel, escape.ExitPanel) = (menu, select, brief, settings, exit);
        var missions = menu.gameObject.AddComponent<MissionsManager>();
        (missions.mainMenuPanel, missions.selectMissionPanel, missions.briefPanel) = (menu, select, brief);
    }

    /// <summary>Scene1, or with a helicopter Scene2, which has ManagerForHeli on the health bar.</summary>
    public static void Level(bool helicopter)
    {
        Add<AudioSource>("SoundManager");
        // A level opens on the briefing panel, with the HUD and the result panels hidden.
        var brief = Panel("BriefPanel", true);
        var hud = Panel("HUDPanel", false);
        var pause = Panel("PausePanel", false);
        var passed = Panel("PassedPanel", false);
        var failed = Panel("FailedPanel", false);
        var health = Add<dfProgressBar>("Health", hud);
        // Scene2 has ManagerForHeli and no Heart sprite; Scene1 has Gamemanager with the Heart
        // sprite.
        if (helicopter) health.gameObject.AddComponent<ManagerForHeli>().hBar = health;
        else
        {
            var manager = health.gameObject.AddComponent<Gamemanager>();
            manager.healthBar = health;
            manager.heartSprite = Add<dfTextureSprite>("Heart", hud);
        }

        var play = brief.gameObject.AddComponent<LevelPlayEvents>();
        (play.briefPanel, play.HUDPanel) = (brief, hud);
        Buttons(brief, play.OnClick, "Play2Button");
        brief.gameObject.AddComponent<MissionsManager>().briefPanel = brief;

        // The tag matches the "Player" given to each enemy as targettag.
        var player = new GameObject("Player") { tag = "Player" };
        var gun = player.AddComponent<GunHanddle>();
        gun.bullet = BulletPrefab();
        var fire = hud.gameObject.AddComponent<FireEvents>();
        fire.gunHandle = gun;
        Buttons(hud, fire.OnClick, "Fire", "Zoom");
        var pauseButton = hud.gameObject.AddComponent<PauseButtonEvents>();
        (pauseButton.pausePanel, pauseButton.HUDPanel) = (pause, hud);
        Buttons(hud, pauseButton.OnClick, "PauseButton");

        var pauseEvents = pause.gameObject.AddComponent<PausePanelEvents>();
        (pauseEvents.pausePanel, pauseEvents.HUDPanel, pauseEvents.health) = (pause, hud, health);
        // MenuButton and RestartButton also exist on the passed panel, and RestartButton on the
        // failed one. Which one a click reaches depends on the visible panel.
        Buttons(pause, pauseEvents.OnClick, "MenuButton", "ResumeButton", "RestartButton", "ButtonPlay");
        var passedEvents = passed.gameObject.AddComponent<PassedPanelEvents>();
        passedEvents.health = health;
        Buttons(passed, passedEvents.OnClick, "MenuButton", "RestartButton", "NextButton");
        var failedEvents = failed.gameObject.AddComponent<FailedPanelEvents>();
        failedEvents.health = health;
        Buttons(failed, failedEvents.OnClick, "Menu1Button", "RestartButton");

        var enemyBullet = new GameObject("EnemyBullet");
        // The enemy bullet prefab is taken out of the scene, so counting "EnemyBullet" objects
        // counts only fired copies.
        enemyBullet.MakePrefab();
        Enemy("commander", NewEnemyAI.Status.petrol, -10, enemyBullet);
        Enemy("soldier", NewEnemyAI.Status.relaxedpetrol, 10, enemyBullet);
        // Enemies stand at x = -10, 10 and 0 on z = 30. The player, at the origin, turns toward
        // the guard, so its forward is (0, 0, 1).
        player.transform.LookAt(Enemy("guard", NewEnemyAI.Status.idel, 0, enemyBullet).transform);
    }

    /// <summary>The player's bullet: it carries its own action camera.</summary>
    static GameObject BulletPrefab()
    {
        var bullet = new GameObject("Bullet") { tag = "Bullet" };
        bullet.AddComponent<Rigidbody>();
        var script = bullet.AddComponent<Bullet>();
        script.force = 2500;
        // The camera is a child of the bullet, so MakePrefab removes it too. Instantiate copies it
        // with each bullet and points the copy's camera field at the copied camera.
        script.camera = Add<actioncamera>("ActionCamera", bullet.transform).gameObject;
        // This runs after the camera child exists, so the whole tree leaves the scene together.
        bullet.MakePrefab();
        return bullet;
    }

    static NewEnemyAI Enemy(string name, NewEnemyAI.Status status, float x, GameObject bullet)
    {
        var enemy = new GameObject(name);
        enemy.transform.position = new Vector3(x, 0, 30);
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<BoxCollider>();
        enemy.AddComponent<Animation>();
        enemy.AddComponent<AudioSource>();
        var ai = enemy.AddComponent<NewEnemyAI>();
        (ai.cruttentStatus, ai.targettag, ai.bullet, ai.accuracy, ai.standwhilepetroltime) = (status, "Player", bullet, 2, 2);
        // For the guard (x = 0) the points are (0, 30), (4, 30) and (4, 34); the first lies at the
        // enemy's own start.
        ai.petrolpoints = new[] { Point(x, 30), Point(x + 4, 30), Point(x + 4, 34) };
        // The hiding point is 6 units behind the start, at z = 36.
        ai.hidingpoint = Point(x, 36);
        ai.firingpositionmain = Child("FiringPositionMain", enemy.transform);
        // Child placed this object at the enemy's position, which is now raised to 1.5.
        // FiringPosition is created afterwards, so it starts at this same raised point.
        ai.firingpositionmain.transform.position = new Vector3(x, 1.5f, 30);
        ai.firingposition = Child("FiringPosition", ai.firingpositionmain.transform);
        return ai;
    }

    static GameObject Point(float x, float z)
    {
        var point = new GameObject("Point");
        point.transform.position = new Vector3(x, 0, z);
        return point;
    }
}
