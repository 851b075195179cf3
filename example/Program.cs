// The console player: does the host's part of the Unity player. It builds the scenes in code,
// loads scene 0, then runs frames and takes typed commands, one a line (';' joins several).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

// Resets the host's lists and registers the three scene builds; it has to come before Host.Load,
// which runs the registered build for the index it is given.
Scenes.Setup();
// Builds the manager scene at once, not through the four-frame queue, and wakes it, so
// GameManager.Awake queues the title load, which finishes on the fourth frame that runs.
Host.Load((int)Pause_GameOver.SceneIndexes.MANAGER);
string line;
// Reads until the input ends.
while ((line = Console.ReadLine()) != null)
{
    // Empty pieces are dropped and the rest trimmed, so "wait 1;;key P " gives two commands.
    foreach (var command in line.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
    {
        // At most three words: the third keeps the rest of the command unsplit, for type's CHARS.
        // A trimmed, non-empty command always yields at least one word.
        var words = command.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // With one word arg is empty, which no branch accepts, so such a command gets the usage
        // line.
        string arg = words.Length > 1 ? words[1] : "";
        // The invariant culture parses "0.5" the same on any machine; Host.Run turns seconds into
        // 0.02 s frames, so wait 0.5 runs 25. A branch whose check fails falls to the next; click
        // acts inside its condition and falls to usage only when no live behaviour has the method.
        if (words[0] == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            Host.Run(seconds);
        else if (words[0] == "key" && Enum.TryParse(arg, out KeyCode key))
            Host.Press(key);
        else if (words[0] == "click" && Host.Click(arg)) { }
        else if (words[0] == "type" && words.Length == 3 && (arg == "digit" || arg == "phone"))
            Type(arg == "digit" ? new TMP_DigitValidator() : new TMP_PhoneNumberValidator(), words[2]);
        else
            Console.WriteLine("usage: wait S | key P|Escape | click METHOD | type digit|phone CHARS");
        // Printed after every command, unknown ones too.
        Console.WriteLine($"[{Status()}]");
    }
}

// Feeds the characters one at a time to a validator that edits text and caret in place; each call
// starts from empty text with the caret at 0.
static void Type(TMP_InputValidator validator, string chars)
{
    string text = "";
    int caret = 0;
    foreach (char ch in chars)
    {
        // A result of '\0' means rejected; any other character counts as accepted.
        bool accepted = validator.Validate(ref text, ref caret, ch) != '\0';
        Console.WriteLine($"'{ch}' {(accepted ? "accepted" : "rejected")}: \"{text}\", caret {caret}");
    }
}

// The loaded scenes (the active one marked), time scale, lives, money, enemies and the shop's choice.
static string Status() =>
    string.Join(", ", SceneManager.loaded.Select(s => (s == SceneManager.active ? "*" : "") + (Pause_GameOver.SceneIndexes)s.buildIndex))
    + $" | timeScale {Time.timeScale} | lives {PlayerStats.Lives} | money {PlayerStats.Money}"
    + $" | enemies {GameObject.FindGameObjectsWithTag("Enemy").Length} | shop: {BuildManager.instance?.turretToBuild?.prefab.name ?? "none"}";

/// <summary>
/// The build settings: what the scene files would hold, made in code. Pause_GameOver.SceneIndexes
/// gives the order.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Makes the prefab objects, then registers the builds: array positions 0, 1 and 2 are the
    /// build indexes Load runs them under.
    /// </summary>
    public static void Setup()
    {
        // Clears objects, coroutines, pending destroys, loaded scenes and time, so a repeated
        // Setup, as each test does, starts from nothing.
        Host.Reset();
        // Prefab assets: made before any scene loads, so they never run.
        var enemy = new GameObject("Enemy") { tag = "Enemy" };
        // Instantiate copies the tag to each clone, which is how Status counts enemies; the prefab
        // has no scene, so it is never counted.
        enemy.AddComponent<Enemy>();
        var bullet = new GameObject("Bullet");
        bullet.AddComponent<Bullet>();
        var muzzleEffect = new GameObject("MuzzleEffect");
        var standardTurret = new GameObject("StandardTurret");
        var missileLauncher = new GameObject("MissileLauncher");

        Host.Register(Manager, () => new GameObject("Title").AddComponent<Title>(), () =>
        {
            // The map build runs while the map is the scene building, so all made here belongs to
            // it.
            var path = new GameObject("WayPoints").AddComponent<WayPoints>().transform;
            // Points are added in order, so GetChild(0) is (0, 0); the path is 4 + 8 + 10 = 22
            // units, 11 seconds at an enemy speed of 2.
            foreach (var (x, z) in new[] { (0, 0), (4, 0), (4, 8), (14, 8) })
                Make("Point", path, x, z);
            var spawner = new GameObject("WaveSpawner").AddComponent<WaveSpawner>();
            spawner.enemyPrefab = enemy.transform;
            spawner.spawnPoint = path.GetChild(0);
            spawner.waveCountdownText = new GameObject("CountdownText").AddComponent<TextMeshProUGUI>();

            var gun = Make("Turret", null, 6, 4).gameObject.AddComponent<turret>();
            gun.gameObject.AddComponent<AudioSource>();
            // From (6, 4) with range 3.5, (6, 8) is 4 away and out of range, while (8, 4) at 2 and
            // (6, 1) at 3 are in it, as the turret test relies on.
            gun.range = 3.5f;
            gun.partToRotate = Make("PartToRotate", gun.transform, 6, 4);
            gun.firePoint = Make("FirePoint", gun.partToRotate, 6, 4);
            gun.bulletPrefab = bullet;
            gun.MuzzleEffect = muzzleEffect;
            gun.fireClip = new AudioClip { name = "fire" };

            var shop = new GameObject("Shop").AddComponent<Shop>();
            shop.StardardTurret = new TurretBlueprint { prefab = standardTurret, cost = 100 };
            shop.MissileLauncher = new TurretBlueprint { prefab = missileLauncher, cost = 250 };
            new GameObject("BuildManager").AddComponent<BuildManager>();
            new GameObject("PlayerStats").AddComponent<PlayerStats>();
            // The panels start hidden; showing one logs "NAME shown" through SetActive.
            new GameObject("GameManager2").AddComponent<GameManager2>().gameOverUI = Hidden("GameOverPanel");
            new GameObject("Pause_GameOver").AddComponent<Pause_GameOver>().ui = Hidden("PausePanel");
            var tutorial = new GameObject("Tutorial");
            tutorial.AddComponent<Animator>();
            // Order matters: the tutorial test expects index 0, the keyboard panel, first and
            // index 1, the mouse panel, later.
            tutorial.AddComponent<Tutorial>().TutorialPnl = new List<GameObject> { Hidden("KeyboardPanel"), Hidden("MousePanel") };
        });
    }

    /// <summary>
    /// Scene 0's build. The loading text and bar sit under the hidden loading screen, so they are
    /// inactive in the hierarchy and get no Awake, Start or Update until it is shown.
    /// </summary>
    static void Manager()
    {
        var manager = new GameObject("GameManager");
        manager.AddComponent<AudioSource>();
        var gm = manager.AddComponent<GameManager>();
        gm.clickClip = new AudioClip { name = "click" };
        gm.loadingScreen = Hidden("LoadingScreen");
        gm.textField = Make("LoadingText", gm.loadingScreen.transform).gameObject.AddComponent<TextMeshProUGUI>();
        gm.bar = Make("ProgressBar", gm.loadingScreen.transform).gameObject.AddComponent<ProgressBar>();
        // The bar writes fillAmount here each Update; the image logs only when the value changes.
        gm.bar.mask = gm.bar.gameObject.AddComponent<UnityEngine.UI.Image>();
        gm.UICamera = new GameObject("UICamera");
        gm.UICanvas = new GameObject("UICanvas");
        // Hiding UICanvas also hides this button, since activity follows the parent.
        var button = Make("StartButton", gm.UICanvas.transform).gameObject;
        button.AddComponent<Animator>();
        button.AddComponent<UIPnl>();
    }

    /// <summary>
    /// x and z give a world position with y 0; parenting does not move the object, as positions are
    /// plain fields.
    /// </summary>
    static Transform Make(string name, Transform parent, float x = 0, float z = 0)
    {
        var t = new GameObject(name).transform;
        if (parent != null) t.SetParent(parent);
        t.position = new Vector3(x, 0, z);
        return t;
    }

    /// <summary>
    /// Starts inactive, which logs "NAME hidden" at once; its scripts wake only once it is shown.
    /// </summary>
    static GameObject Hidden(string name)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        return g;
    }
}
