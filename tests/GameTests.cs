/*
 * Plays the game through Host as the console player does, then checks objects' fields or counts
 * lines in the captured console output. Title and Play bring the game to the title or the map;
 * each test then presses keys, clicks method names and runs frames, Host.Run(s) running s / 0.02
 * of them. Scene loads and unloads run one at a time and each finishes four frames after its turn
 * comes, so the waits below are sized to cover them.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game's statics (PlayerStats, GameManager2.GameIsOver, Time.timeScale) are shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Collects all console output once Title redirects it; Said counts how often a text occurs in
    /// it.
    /// </summary>
    readonly StringWriter said = new();

    // Starts the game as the console player does: the manager scene, which loads the title.
    void Title()
    {
        System.Console.SetOut(said);
        Scenes.Setup();
        Host.Load((int)Pause_GameOver.SceneIndexes.MANAGER);
        // Ten frames: the title load that GameManager.Awake queued finishes on the fourth.
        Host.Run(0.2f);
    }

    void Play()
    {
        Title();
        Host.Click("LoadGame");
        // LoadGame queues the title unload, then the map load, done on frames 4 and 8; the
        // coroutine makes the map active in that eighth frame, so ten frames cover it.
        Host.Run(0.2f);
    }

    /// <summary>
    /// Skips prefab assets, which have no scene, and throws when no loaded object has a T.
    /// </summary>
    static T Find<T>() => GameObject.all.Where(g => g.scene != null).Select(g => g.GetComponent<T>()).First(c => c != null);
    static string Loaded => string.Join(",", SceneManager.loaded.Select(s => (Pause_GameOver.SceneIndexes)s.buildIndex));
    /// <summary>
    /// Splitting on the text gives one more piece than it has occurrences: "a+b+c" on "+" is 3
    /// pieces, 2 occurrences.
    /// </summary>
    int Said(string line) => said.ToString().Split(line).Length - 1;

    [Fact]
    public void TheStartLoadsTheTitleAndLoadGameTheMap()
    {
        Title();
        Assert.Equal("MANAGER,TITLE_SCREEN", Loaded);
        var title = Find<Title>();
        var gm = GameManager.GMinstance;
        Host.Click("LoadGame");
        Host.Run(0.2f);
        Assert.Equal("MANAGER,MAP", Loaded);
        Assert.Equal((int)Pause_GameOver.SceneIndexes.MAP, SceneManager.active.buildIndex);
        Assert.False(gm.UICanvas.activeSelf || gm.UICamera.activeSelf);
        // A destroyed object compares equal to null, so this passes only if the Title object
        // outlived the title scene's unload.
        Assert.True(title != null);
    }

    [Fact]
    public void PPausesAndEscapeResumes()
    {
        Play();
        var panel = Find<Pause_GameOver>().ui;
        var countdown = Find<WaveSpawner>().waveCountdownText;
        // Two seconds at time scale 0 must leave the countdown's text as it was.
        Host.Press(KeyCode.P);
        string paused = countdown.text;
        Host.Run(2);
        Assert.True(panel.activeSelf);
        Assert.Equal((0f, paused), (Time.timeScale, countdown.text));
        Host.Press(KeyCode.Escape);
        Assert.False(panel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EnemiesAtThePathsEndCostALifeAndNoLivesEndTheGame()
    {
        Play();
        // Moved out of range so the turret cannot shoot the test's enemy.
        Find<turret>().transform.position = new Vector3(100, 0, 100);
        var enemy = Object.Instantiate(Find<WaveSpawner>().enemyPrefab, new Vector3(0, 0, 0), default);
        Host.Run(3);
        // From (0, 0) at speed 2 the enemy covers 6 units in 3 s: 4 to (4, 0), then 2 along z to
        // (4, 2).
        Assert.True(Vector3.Distance(new Vector3(4, 0, 2), enemy.position) < 0.1f);
        // Nine more seconds pass the 22-unit path's end at 11 s, well before the first wave, so
        // this enemy alone costs the life.
        Host.Run(9);
        Assert.True(enemy == null);
        Assert.Equal(9, PlayerStats.Lives);
        PlayerStats.Lives = 0;
        // Five frames let GameManager2.Update see no lives and end the game.
        Host.Run(0.1f);
        Assert.True(GameManager2.GameIsOver && Find<GameManager2>().gameOverUI.activeSelf);
        Assert.False(Find<WaveSpawner>().enabled || Find<turret>().enabled || Find<Tutorial>().enabled);
    }

    [Theory]
    [InlineData("Menu")]
    [InlineData("PauseMenu")]
    public void MenuAndPauseMenuGoBackToTheTitle(string button)
    {
        Play();
        var pausePanel = Find<Pause_GameOver>().ui;
        // Menu is reached from game over and PauseMenu from the pause panel, so no lives or the P
        // key set up each; KeyCode.None just runs one frame.
        PlayerStats.Lives = button == "Menu" ? 0 : 10;
        Host.Press(button == "Menu" ? KeyCode.None : KeyCode.P);
        var gm = GameManager.GMinstance;
        Host.Click(button);
        Assert.True(gm.loadingScreen.activeSelf);
        Assert.False(pausePanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Host.Frame();
        // One frame after the click the loading text shows a percentage and the bar is strictly
        // between empty and full.
        Assert.Matches(@"^Loading 進度: \d+%$", gm.textField.text);
        Assert.InRange(gm.bar.current, 1, 99);
        // Fifty frames cover the queued unload and load.
        Host.Run(1);
        Assert.Equal("MANAGER,TITLE_SCREEN", Loaded);
        Assert.True(gm.UICamera.activeSelf && gm.UICanvas.activeSelf);
        Assert.False(gm.loadingScreen.activeSelf);
    }

    [Theory]
    [InlineData("RetryGameOver")]
    [InlineData("RetryPause")]
    public void RetryLoadsAFreshMap(string button)
    {
        Play();
        Host.Run(5);
        PlayerStats.Money = 0;
        // Money and lives are spoiled first, so the retry has to restore 10 lives, 400 money and a
        // countdown of 20.
        PlayerStats.Lives = button == "RetryGameOver" ? 0 : 10;
        Host.Press(button == "RetryGameOver" ? KeyCode.None : KeyCode.P);
        var old = SceneManager.active;
        Host.Click(button);
        Host.Run(0.5f);
        Assert.Equal("MANAGER,MAP", Loaded);
        Assert.Equal((int)Pause_GameOver.SceneIndexes.MAP, SceneManager.active.buildIndex);
        Assert.NotSame(old, SceneManager.active);
        Assert.Equal((10, 400, false, 1f), (PlayerStats.Lives, PlayerStats.Money, GameManager2.GameIsOver, Time.timeScale));
        Assert.Equal("20下一波", Find<WaveSpawner>().waveCountdownText.text);
    }

    [Fact]
    public void EachPurchaseSelectsItsBlueprint()
    {
        Play();
        var shop = Find<Shop>();
        // A click calls the first live behaviour with that method, here the shop.
        Host.Click("PurchaseStardardTurret");
        Assert.Same(shop.StardardTurret, BuildManager.instance.turretToBuild);
        Host.Click("PurchaseMissileLauncher");
        Assert.Same(shop.MissileLauncher, BuildManager.instance.turretToBuild);
    }

    [Fact]
    public void TutorialShowsItsPanelsAtThreeAndTenSeconds()
    {
        Play();
        var panels = Find<Tutorial>().TutorialPnl;
        // Counted from the map load: no panel by about 2.5 s, the keyboard panel by 3.5 s and the
        // mouse panel by 10.5 s, each with one more PlayTutorial trigger.
        Host.Run(2.5f);
        Assert.False(panels[0].activeSelf || panels[1].activeSelf);
        Host.Run(1);
        Assert.Equal((true, false, 1), (panels[0].activeSelf, panels[1].activeSelf, Said("trigger PlayTutorial")));
        Host.Run(7);
        Assert.Equal((false, true, 2), (panels[0].activeSelf, panels[1].activeSelf, Said("trigger PlayTutorial")));
    }

    [Fact]
    public void HoverFlashesTheButtonAndLeavingFreezesIt()
    {
        Title();
        var animator = Find<UIPnl>().UIPnlAnimator;
        Host.Click("OnPointerEnter");
        Assert.Equal((1, 1), (Said("StartButton animator trigger ButtonFlashing"), Said("sound: click")));
        Host.Click("OnPointerExit");
        Assert.Equal(1, Said("StartButton animator plays ButtonFlashing from 0"));
        Assert.Equal((0f, false), (animator.speed, animator.enabled));
    }

    [Fact]
    public void WaveNBringsNEnemiesUntilTheFifteenth()
    {
        Play();
        // Enough lives that enemies reaching the end never end the game.
        PlayerStats.Lives = 1000;
        var countdown = Find<WaveSpawner>().waveCountdownText;
        Host.Run(1);
        Assert.Equal("19下一波", countdown.text);
        // After 1 + 19.3 s the first enemy has spawned, 5 s later the second, and half a second
        // after that the third, wave 2's two enemies coming 0.5 s apart.
        Host.Run(19.3f);
        Assert.Equal(1, Said("+ Enemy"));
        Host.Run(5);
        Assert.Equal(2, Said("+ Enemy"));
        Host.Run(0.5f);
        Assert.Equal(3, Said("+ Enemy"));
        Host.Run(67);
        Assert.Equal(" ", countdown.text);
        // Once the countdown shows " " the waves are over: ten more seconds add no enemy.
        Host.Run(10);
        int spawned = Said("+ Enemy");
        Host.Run(10);
        Assert.Equal(spawned, Said("+ Enemy"));
    }

    [Fact]
    public void TurretShootsTheNearestEnemyInRange()
    {
        Play();
        var gun = Find<turret>();
        Transform Enemy(float x, float z)
        {
            var e = Object.Instantiate(Find<WaveSpawner>().enemyPrefab, new Vector3(x, 0, z), default);
            e.GetComponent<Enemy>().speed = 0;
            return e;
        }
        // Speed 0 keeps each enemy where it is put; (6, 8) is 4 from the turret at (6, 4), beyond
        // its 3.5 range, while (8, 4) at 2 is nearest and (6, 1) at 3 comes next.
        var far = Enemy(6, 8);
        Host.Run(1);
        Assert.Equal(0, Said("+ Bullet"));
        var near = Enemy(8, 4);
        var next = Enemy(6, 1);
        // 0.6 s allows one shot and its flight: at speed 20 the 2 units from the fire point to (8,
        // 4) take 0.1 s.
        Host.Run(0.6f);
        Assert.True(near == null && next != null);
        Assert.Equal((1, 1, 1, 0), (Said("+ Bullet"), Said("sound: fire"), Said("+ MuzzleEffect"), Said("- MuzzleEffect")));
        Host.Run(1.5f);
        Assert.True(next == null && far != null);
        Host.Run(2);
        Assert.Equal((2, 2), (Said("+ Bullet"), Said("- MuzzleEffect")));
        var turn = gun.partToRotate.rotation.eulerAngles;
        Assert.Equal((0f, 0f), (turn.x, turn.z));
        // (6, 1) lies straight along -z from (6, 4), a yaw of 180 degrees with no pitch or roll.
        Assert.InRange(turn.y, 179f, 181f);
    }

    [Fact]
    public void DigitValidatorTakesDigitsOnly()
    {
        string text = "";
        int pos = 0;
        var validator = new TMP_DigitValidator();
        // An accepted character comes back and is added at the caret; a rejected one returns '\0'
        // and leaves text and caret untouched.
        Assert.Equal('4', validator.Validate(ref text, ref pos, '4'));
        Assert.Equal('\0', validator.Validate(ref text, ref pos, 'x'));
        Assert.Equal(("4", 1), (text, pos));
    }

    [Fact]
    public void PhoneValidatorFormatsTenDigitsAndStops()
    {
        string text = "";
        int pos = 0;
        var validator = new TMP_PhoneNumberValidator();
        Assert.Equal('\0', validator.Validate(ref text, ref pos, 'a'));
        // Eleven digits go in but only ten are kept, so the final 8 is dropped; the caret ends at
        // 14, the formatted text's length.
        foreach (char ch in "55512345678")
            validator.Validate(ref text, ref pos, ch);
        Assert.Equal(("(555) 123-4567", 14), (text, pos));
    }
}
