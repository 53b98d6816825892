/*
 * Drives the ActionPhase scene frame by frame through GameTest's helpers and checks the level's
 * start, enemy waves, the turret's targeting, damage and XP, taps, skills and mines. Apart from
 * the first two tests, each calls Level, which clears spawning so that enemies placed with Enemy
 * are the only ones, unless waves are asked for. Results are read back from component fields,
 * canvas texts and the save MetaGameManager loads.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 5 to 10: the level's start, its waves, the turret, taps, skills and mines.
public class LevelTests : GameTest
{
    [Fact]
    public void ANewGameRollsAndSavesALineupAndFreezesTimeForTheBriefing()
    {
        // Unlike mission 1, whose lineup the next test shows to be fixed, mission 3 rolls one;
        // previous lineup 1 is saved as the value it must avoid.
        StartGame(3);
        Meta.previousEnemiesLineup = 1;
        Meta.Save();
        Load("ActionPhase");
        SiegeManager siege = Scenes.siege;

        Assert.NotEqual(1, siege.enemiesLineup);
        // Overwriting these before Load means the asserts below only pass on values that entering
        // the level wrote to the save file.
        Meta.enemyType1 = Meta.enemyType2 = -1;
        Meta.isNewGame = true;
        Meta.Load();
        Assert.Equal(siege.firstEnemiesLineup[siege.enemiesLineup], Meta.enemyType1);
        Assert.Equal(siege.secondEnemiesLineup[siege.enemiesLineup], Meta.enemyType2);
        Assert.Equal(siege.enemiesLineup, Meta.previousEnemiesLineup);
        Assert.False(Meta.isNewGame);
        Assert.Equal(siege.enemiesNames[Meta.enemyType1], siege.enemyNameFirst.text);
        Assert.Equal(siege.enemiesDescriptions[Meta.enemyType2], siege.enemyDescSecond.text);

        // The briefing is open on entry and Run advances no game time while it is; closing it
        // restores time scale 1 and shows the tutorial text.
        Assert.True(siege.enemiesBriefingPanel.activeSelf);
        float frozen = Time.time;
        Engine.Run(1f);
        Assert.Equal(frozen, Time.time);
        siege.CloseBriefingPanel();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(siege.enemiesBriefingPanel.activeSelf);
        Assert.True(siege.tutorialText.activeSelf);
    }

    [Fact]
    public void EachNewGameAvoidsTheLastLineupWhileARetryKeepsTheSavedTypes()
    {
        // Each previous lineup from 0 to 2 in turn; the roll must land in 0..3 inclusive and
        // differ from it.
        for (int previous = 0; previous < 3; previous++)
        {
            StartGame(3);
            Meta.previousEnemiesLineup = previous;
            Meta.Save();
            Load("ActionPhase");
            Assert.InRange(Scenes.siege.enemiesLineup, 0, 3);
            Assert.NotEqual(previous, Scenes.siege.enemiesLineup);
        }
        StartGame(1);
        Meta.previousEnemiesLineup = 0;
        Meta.Save();
        // Loading on another thread with a five-second limit makes a load that never returns fail
        // here instead of stalling the run.
        Assert.True(System.Threading.Tasks.Task.Run(() => Load("ActionPhase")).Wait(5000));
        Assert.Equal(1, Scenes.siege.enemiesLineup);

        StartGame(3);
        // A retry: with isNewGame false, the saved types 2 and 3 are shown and the previous lineup
        // stays 1.
        Meta.isNewGame = false;
        Meta.enemyType1 = 2;
        Meta.enemyType2 = 3;
        Meta.previousEnemiesLineup = 1;
        Meta.Save();
        Load("ActionPhase");
        Assert.Equal("Jumper", Scenes.siege.enemyNameFirst.text);
        Assert.Equal("Talker", Scenes.siege.enemyNameSecond.text);
        Assert.Equal(1, Meta.previousEnemiesLineup);
    }

    [Fact]
    public void BothEnemyTypesSpawnOnTheCircleAndWalkIn()
    {
        SiegeManager siege = Level(1, true);
        // A zero attack radius lets both spawned enemies live while they are measured.
        Scenes.turret.attackRadius = 0f;
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.Equal(new[] { "Walker", "Talker" }, System.Array.ConvertAll(enemies, e => e.name));
        // Both spawn 3 units from the centre and are about 2.7 away a second later, roughly 0.3
        // units walked.
        foreach (GameObject enemy in enemies) Assert.Equal(3f, Vector3.Distance(enemy.transform.position, Vector3.zero), 3);
        Engine.Run(1f);
        foreach (GameObject enemy in enemies) Assert.Equal(2.7f, Vector3.Distance(enemy.transform.position, Vector3.zero), 1);

        // The first cooldown is expected at 4 × 0.92 = 3.68 already; each IncreaseDifficulty
        // multiplies both again by 0.92, giving 3.3856 and 5 × 0.8464 = 4.232.
        Assert.Equal(4f * 0.92f, siege.enemySpawnCooldownInSeconds1, 4);
        siege.IncreaseDifficulty();
        Assert.Equal(4f * 0.92f * 0.92f, siege.enemySpawnCooldownInSeconds1, 4);
        Assert.Equal(5f * 0.92f * 0.92f, siege.enemySpawnCooldownInSeconds2, 4);
        Engine.Run(3.1f);
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Enemy").Length);
    }

    [Fact]
    public void RegeneratingJumpingAndTalkingWarriorsDoSo()
    {
        Level();
        // Types 1, 2 and 3 start 3 units out; type 2 gets 20 health so the 5-point hit below
        // leaves it alive.
        Warrior regenerating = Enemy(1, 0f, -3f), jumping = Enemy(2, 3f, 0f, 20f), talking = Enemy(3, -3f, 0f);
        Engine.Run(2.1f);
        Assert.Contains("Brains!", CanvasTexts());
        float before = jumping.transform.position.x;
        // It starts at x = 3 walking to the centre, so x growing by over 0.09 after a hit means it
        // moved outward.
        jumping.TakeDamage(5f, 0);
        Engine.Frame();
        Assert.True(jumping.transform.position.x > before + 0.09f);
        Engine.Run(3f);
        // About five seconds later the type 1 enemy has 40 health, four times its starting 10, and
        // speed 0.27.
        Assert.Equal(40f, regenerating.enemyCurrentHealth);
        Assert.Equal(0.27f, regenerating.movementSpeed, 4);
    }

    // Runs frames until the turret's next shot lands on the enemy and returns its damage.
    private static float Shot(Warrior enemy)
    {
        float health = enemy.enemyCurrentHealth;
        // At most 200 frames, stopping on the first one where health changes; if no shot lands the
        // result is 0.
        for (int i = 0; i < 200 && enemy.enemyCurrentHealth == health; i++) Engine.Frame();
        return health - enemy.enemyCurrentHealth;
    }

    [Fact]
    public void TheTurretShootsTheNearestEnemyAndAKillGivesXP()
    {
        Level();
        PlayersTurret turret = Scenes.turret;
        // The enemy at (0.9, 1.2) is 1.5 from the centre, nearer than the one at 1.6, yet only the
        // latter is hit, so nearness is not measured from the centre.
        Warrior near = Enemy(0, 0f, 1.6f, 30f), far = Enemy(0, 0.9f, 1.2f, 30f);
        Engine.Frame();
        Assert.Equal(13f, Shot(near));
        Assert.Equal(30f, far.enemyCurrentHealth);
        Assert.Contains("13", CanvasTexts());
        Assert.Single(Named("ShotLine"));
        Assert.Contains(Engine.live, g => g.GetComponent<ParticleSystem>()?.isPlaying == true);
        // 17 of 30 health is left, and the first child's x scale is expected at sqrt(17/150),
        // about 0.337.
        Assert.Equal(Mathf.Sqrt(17f / 150f), near.transform.GetChild(0).localScale.x, 4);

        // Two more shots take 17 health to 0; 35 + 10 XP = 45 passes the first requirement of 40,
        // leaving 5 of the next 60, opening the skill panel and slowing time to 0.1.
        turret.xpCollected = 35f;
        Shot(near);
        Shot(near);
        Assert.True(near == null);
        Assert.Contains("+10 XP", CanvasTexts());
        Assert.Equal("XP: 5/60", turret.xpCollectedText.text);
        Assert.True(turret.skillSelectionPanel.activeSelf);
        Assert.Equal(0.1f, Time.timeScale);
    }

    [Fact]
    public void DamageFollowsStandingComboRangeAndMovement()
    {
        Level();
        PlayersTurret turret = Scenes.turret;
        Warrior enemy = Enemy(0, 0f, 1.52f, 1000f);
        // Zero speed fixes the distance, so each shot differs only by the stat set just before it,
        // which is reset afterwards.
        enemy.movementSpeed = 0f;
        Engine.Frame();
        Assert.Equal(13f, Shot(enemy));
        turret.comboMultiplier = 1.2f;
        // 13 × 1.2 = 15.6 is expected as a whole 16.
        Assert.Equal(16f, Shot(enemy));
        turret.comboMultiplier = 1f;
        turret.rangeInfluence = 2f;
        Assert.Equal(19f, Shot(enemy));
        turret.rangeInfluence = 0f;
        turret.rotationSpeed = 1f;
        // With a rotation speed set, the tap keeps the turret moving as the shot lands, cutting
        // the damage to 10.
        Tap();
        Assert.Equal(10f, Shot(enemy));
    }

    [Fact]
    public void ALevelUpCarriesTheExtraXPOverAndRaisesTheRequirement()
    {
        Level();
        PlayersTurret turret = Scenes.turret;
        // 30 stays under 40; 55 is 15 over and the requirement becomes 60; 65 is 5 over and it
        // becomes 90.
        turret.AddXP(30f);
        Assert.False(turret.skillSelectionPanel.activeSelf);
        turret.AddXP(25f);
        Assert.Equal(15f, turret.xpCollected);
        Assert.Equal(60f, turret.nextLevelRequirement);
        turret.AddXP(50f);
        Assert.Equal(5f, turret.xpCollected);
        Assert.Equal(90f, turret.nextLevelRequirement);
        // The bar's x is the fill fraction of the screen width less half the width: width × 5/90 −
        // width/2.
        Assert.Equal(Screen.width * 5f / 90f - Screen.width / 2, turret.xpBar.transform.position.x, 3);
    }

    [Fact]
    public void ATapTurnsTheTurretAQuarterAroundTheDiggerAndTheTapCircleFades()
    {
        Level();
        PlayersTurret turret = Scenes.turret;
        // Half a second after a tap the turret sits a quarter turn on at (−0.8, 0), and a second
        // tap takes it to y = −0.8.
        Tap(10f, 20f);
        Engine.Run(0.5f);
        Assert.Equal(-0.8f, turret.transform.position.x, 4);
        Assert.Equal(0f, turret.transform.position.y, 4);
        Assert.False(Scenes.siege.tutorialText.activeSelf);
        // The circle sits at the tap's point under the turret's text canvas and is fully faded
        // after 0.5 seconds.
        GameObject circle = Assert.Single(Named("TapCircle"));
        Assert.Equal(10f, circle.transform.position.x);
        Assert.Equal(20f, circle.transform.position.y);
        Assert.Same(turret.myTextCanvasGameObject.transform, circle.transform.parent);
        Assert.Equal(0f, circle.GetComponent<Image>().alpha);
        Tap();
        Engine.Run(0.5f);
        Assert.Equal(-0.8f, turret.transform.position.y, 4);
    }

    [Fact]
    public void EachSkillAppliesItsTradeOffClosesThePanelAndResumesTime()
    {
        Level(5);
        UpgradesManager skills = Scenes.skills;
        PlayersTurret turret = Scenes.turret;
        MinesSpawner mines = turret.GetComponent<MinesSpawner>();
        Assert.True(mines.enabled);
        Assert.All(skills.skillButtons[..11], button => Assert.True(button.activeSelf));
        // Twelve turret and mine values, read before and after each click to count what the skill
        // changed.
        System.Func<float[]> stats = () => new[]
        {
            turret.turretDamage, turret.standingDamageMultiplier, turret.attackCooldownInSeconds, turret.attackRadius,
            turret.maxHealthPercentageDamage, turret.comboMultiplier, turret.refocusingMultiplier, turret.rangeInfluence,
            turret.rotationSpeed, mines.mineSpawnCooldown, mines.mineDamage, mines.mineSlow,
        };
        foreach (var click in Scenes.skillClicks)
        {
            // Each click starts as a level-up leaves things, and must change at least two values,
            // close the panel and set time back to 1.
            turret.skillSelectionPanel.SetActive(true);
            Time.timeScale = 0.1f;
            float[] before = stats();
            click(skills);
            float[] after = stats();
            Assert.True(System.Linq.Enumerable.Count(System.Linq.Enumerable.Range(0, 12), i => before[i] != after[i]) >= 2);
            Assert.False(turret.skillSelectionPanel.activeSelf);
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void EarlyMissionsHideLaterSkillsAndKeepMinesOff()
    {
        Level(1);
        // Mission 1 shows only the first three of the twelve buttons.
        Assert.Equal(new[] { true, true, true, false, false, false, false, false, false, false, false, false },
            System.Array.ConvertAll(Scenes.skills.skillButtons, b => b.activeSelf));
        Assert.False(Scenes.turret.GetComponent<MinesSpawner>().enabled);
    }

    [Fact]
    public void AMineDamagesAndSlowsAnEnemyThenGoes()
    {
        Level(5);
        MinesSpawner mines = Scenes.turret.GetComponent<MinesSpawner>();
        mines.mineSlow = 2f;
        // No mine exists at 9.5 seconds and one does by 10.1, lying 1.8 to 3 units from the
        // centre.
        Engine.Run(9.5f);
        Assert.Null(GameObject.FindWithTag("Mine"));
        Engine.Run(0.6f);
        GameObject mine = GameObject.FindWithTag("Mine");
        Assert.InRange(Vector3.Distance(mine.transform.position, Vector3.zero), 1.8f, 3f);

        // Starting 5% farther out on the mine's own ray, the enemy walks across the mine within
        // 0.1 seconds.
        Warrior enemy = Enemy(0, mine.transform.position.x * 1.05f, mine.transform.position.y * 1.05f, 1000f);
        Engine.Run(0.1f);
        // 1000 falls to 900, a 100-point hit also printed on the canvas, and the mine is
        // destroyed.
        Assert.Equal(900f, enemy.enemyCurrentHealth);
        Assert.Equal(0.15f, enemy.movementSpeed, 4);
        Assert.Contains("100", CanvasTexts());
        Assert.True(mine == null);
    }
}
