using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
    readonly StringWriter output = new();

    public GameTests()
    {
        Console.SetOut(output);
        Game.Start();
    }

    static Player Player => GameObject.Find("Player").GetComponent<Player>();
    static GameObject Enemy1 => GameObject.Find("Enemy1");
    static void Run(params string[] lines) => Array.ForEach(lines, Game.Run);
    int Said(string text) => output.ToString().Split(text).Length - 1;

    void Shows(params string[] parts)
    {
        var screen = output.ToString().TrimEnd().Split('\n')[^1];
        foreach (var part in parts)
            Assert.Contains(part, screen);
    }

    static void Until(Func<bool> done, Action step)
    {
        for (var i = 0; i < 3000 && !done(); i++)
            step();
    }

    static void Drop() => Run("MainMenu ButtonStart", "Player OnPointerDown 3", "wait 0.4", "Player OnPointerUp 3");
    static void MeetEnemy() => Run("Player OnPointerDown 0", "wait 1", "Player OnPointerUp 0", "wait 4.5");
    static bool InReach() => Player.GetComponentInChildren<Trigger>().cols.Count > 0;
    static void Fight(int left) => Until(() => GameObject.FindGameObjectsWithTag("Enemy").Length == left,
        () => Run(InReach() ? "Player Udarac" : "Player OnPointerDown 0", "Player OnPointerUp 0"));

    [Fact]
    public void AdShowsAtStart() => Assert.Equal(1, Said("ad: adMobUnrewarded"));

    [Fact]
    public void InfoPanelSwitches()
    {
        Run("MainMenu infoPanelSwitch");
        Shows("info on");
        Run("MainMenu infoPanelSwitch");
        Shows("info off");
    }

    [Fact]
    public void StartShowsLoadingAndLoadsLevels()
    {
        GameObject.Find("MainMenu").SendMessage("ButtonStart");
        Assert.NotNull(GameObject.Find("Loading"));
        Engine.Step(0.02f);
        Assert.NotNull(Player);
    }

    [Fact]
    public void WalkMovesAndTurns()
    {
        Run("MainMenu ButtonStart", "Player OnPointerDown 0", "wait 0.2");
        Shows("player (1.54, 4)", "[hoda]");
        Run("Player OnPointerUp 0", "Player OnPointerDown 1");
        Assert.Equal(180, Player.transform.rotation.y);
        Run("Player OnPointerUp 1");
        Shows("player (1.4, 4)", "[]");
    }

    [Fact]
    public void JumpOnlyFromTheGround()
    {
        Run("MainMenu ButtonStart", "Player OnPointerDown 2", "Player OnPointerUp 2");
        Shows("[skok]");
        Assert.True(Player.transform.position.y > 4);
        Run("wait 0.4", "Player OnPointerDown 2", "Player OnPointerUp 2");
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y < 0);
        Run("wait 1");
        Shows("player (0, 4)", "[]");
        Run("Player OnPointerDown 2");
        Shows("[skok]");
    }

    [Fact]
    public void DropThroughPlatforms()
    {
        Drop();
        Shows("player (0, 1)", "platforms trigger");
        Run("wait 0.1");
        Shows("platforms solid");
    }

    [Fact]
    public void BlockStopsMovesJumpsAndDamage()
    {
        Drop();
        Run("Player OnPointerDown 4", "Player OnPointerDown 0", "Player OnPointerDown 2", "wait 14");
        Assert.True(Enemy1.GetComponentInChildren<EnemyTrigger>().udara);
        Shows("player (0, 1) hp 100 bar 1 [hoda block]");
    }

    [Fact]
    public void HitHurtsEnemiesInReach()
    {
        Drop();
        Until(InReach, () => Run("Player OnPointerDown 0", "Player OnPointerUp 0"));
        Run("Player Udarac", "Player Udarac");
        Assert.Equal(1, Said("sound: zamah"));
        Assert.Equal(1, Said("sound: hit"));
        Shows("[udara]", "Enemy1 hp 80 bar 0.8");
        Assert.True(Enemy1.GetComponent<Rigidbody2D>().velocity.x > 0);
        Run("wait 0.3");
        Shows("[]");
    }

    [Fact]
    public void EnemiesComeOnTheirHeightAndStrike()
    {
        Run("MainMenu ButtonStart", "wait 1");
        Shows("Enemy1 hp 100 bar 1 at (14, 1)");
        Drop();
        Run("wait 1");
        Assert.True(Enemy1.transform.position.x < 13);
        Assert.True(Enemy1.GetComponent<Animator>().GetBool("hoda"));
        MeetEnemy();
        Shows("hp 60 bar 0.6");
        Run("wait 1");
        Shows("hp 40 bar 0.4");
        Run("Player OnPointerDown 0", "wait 0.5");
        Assert.Equal(180, Enemy1.transform.rotation.y);
    }

    [Fact]
    public void DamageHurtsAndKills()
    {
        Drop();
        MeetEnemy();
        Assert.Equal(1, Said("sound: smrskano"));
        Shows("hp 80 bar 0.8");
        Run("wait 5");
        Shows("game over");
    }

    [Fact]
    public void LastEnemyOfGroupOpensTheWay()
    {
        Drop();
        Fight(1);
        Assert.Null(Enemy1);
        Shows("FinishPlatform on cont off");
        Fight(0);
        Shows("FinishPlatform off cont on");
        Game.Start();
        Drop();
        Enemy1.transform.position = GameObject.Find("Enemy2").transform.position;
        Fight(0);
        Shows("FinishPlatform off cont on");
    }

    [Fact]
    public void FinishLeadsToNextLevel()
    {
        Drop();
        Fight(0);
        Run("Player OnPointerDown 0");
        var p = Player;
        var bg = p.bg.transform;
        for (var level = 1; level < 8; level++)
        {
            Until(() => p.cameras[level].gameObject.activeInHierarchy, () => Run("wait 0.02"));
            Assert.Equal(p.spawns[level - 1].transform.position.x, p.transform.position.x, 0);
            Assert.Same(p.cameras[level], p.GUICanvas.worldCamera);
            Shows($"level {level} ", "cont off");
            Assert.Equal(level > 2 ? -2.4f : 0, bg.position.y, 3);
            Assert.Equal(level > 6 ? "bg2" : "bg", bg.GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal(level > 6 ? 179 : 1, bg.localScale.x);
        }
    }

    [Fact]
    public void DeadZoneLoadsMainMenu()
    {
        Run("MainMenu ButtonStart", "Player OnPointerDown 1", "wait 3");
        Shows("menu:");
    }

    [Fact]
    public void ChestOpens()
    {
        Run("MainMenu ButtonStart", "Player OnPointerDown 0", "wait 1");
        Shows("chest chest opened jewelry on");
    }

    [Fact]
    public void PotionRestoresHp()
    {
        Run("MainMenu ButtonStart");
        Player.TakeDamage(40);
        Run("Player OnPointerDown 0");
        Until(() => GameObject.Find("HPpotion") == null, () => Run("wait 0.02"));
        Shows("hp 100 bar 1 [");
    }

    [Fact]
    public void PauseStopsTimeAndMenuRestartsIt()
    {
        Run("MainMenu ButtonStart", "Player MenuAndResume", "Player OnPointerDown 0", "wait 1");
        Assert.True(Game.panel.activeInHierarchy);
        Shows("player (0, 4)", "paused");
        Run("Player MenuAndResume");
        Assert.False(Game.panel.activeInHierarchy);
        Shows("running");
        Run("Player MenuAndResume", "Player MainMenu");
        Assert.Equal(1, Time.timeScale);
        Shows("menu:");
    }

    [Fact]
    public void MusicMutesAndUnmutes()
    {
        Run("MainMenu ButtonStart", "Player Music");
        Shows("volume 0 music off");
        Run("Player Music");
        Shows("volume 1 music on");
    }

    [Fact]
    public void GameOverReturnsToMenu()
    {
        SceneManager.LoadScene(2);
        Run("wait 0.02", "GameOver MainMenu");
        Shows("menu:");
    }
}
