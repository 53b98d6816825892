/*
 * Checks the scripts that dress the scenes and the older enemy and manager classes, either by
 * loading a scene or a level through the GameTest helpers or by building a bare GameObject and
 * adding the script to it. Time is then advanced with Engine.Run or Engine.Frame, and positions,
 * alphas, materials, time scale and counts of named objects are compared with the values the
 * scripts reach.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 16 and 17: the scene dressing, and the classes kept from other versions of the game.
public class DressingTests : GameTest
{
    [Fact]
    public void TextsFadeAndFloatGroundBobsTilesSpawnWindowsSwitchAndBarsMove()
    {
        Load("MainMenu");
        // The Title text has already faded to alpha 0 once MainMenu is loaded.
        Assert.Equal(0f, Assert.Single(Named("Title"), g => g.GetComponent<Text>() != null).GetComponent<Text>().alpha);

        Load("Upgrades");
        MeshRenderer windows = Scenes.upgrades.upgBuildings[0].GetComponent<MeshRenderer>();
        Material[] materials = windows.GetComponent<WindowsScript>().windowsMaterials;
        var shown = new System.Collections.Generic.List<Material> { windows.material };
        // Each frame the building's material is recorded when it changes; over 1500 frames the
        // first four changes go through its windowsMaterials as 1, 2, 0, 1.
        for (int i = 0; i < 1500; i++, Engine.Frame())
            if (windows.material != shown[^1]) shown.Add(windows.material);
        Assert.Equal(new[] { materials[1], materials[2], materials[0], materials[1] }, shown.GetRange(0, 4));

        Level();
        GameObject bar = Scenes.digging.levelProgressBar;
        GameObject text = Object.Instantiate(Scenes.turret.textDamagePrefab, Vector3.zero, Quaternion.identity);
        // A level starts with one Sand or Stones tile, and a second appears after 4.1 more
        // seconds.
        Assert.Equal(1, Named("Sand").Count + Named("Stones").Count);
        Engine.Run(1f);
        // After one second the damage text placed at the origin has risen to y 20, to the nearest
        // unit, and faded to alpha 0.
        Assert.Equal(20f, text.transform.position.y, 0);
        Assert.Equal(0f, text.GetComponent<Text>().alpha);
        // The progress bar has moved to Screen.width / 40 - Screen.width / 2: with width 1080, 27
        // - 540 = -513; ResetTheBar then puts it at -540.
        Assert.Equal(Screen.width / 40f - Screen.width / 2, bar.transform.position.x, 3);
        bar.GetComponent<ProgressBarMover>().ResetTheBar();
        Assert.Equal(-Screen.width / 2f, bar.transform.position.x);
        GroundScroller scroller = Assert.Single(Named("Ground")).GetComponent<GroundScroller>();
        // The ground bobs on z as 1 plus 0.2 times the sine of 30 times Time.time degrees.
        Assert.Equal(1f + Mathf.Sin(30f * Time.time * 3.1415f / 180f) * 0.2f, scroller.transform.position.z, 4);
        Engine.Run(4.1f);
        Assert.Equal(2, Named("Sand").Count + Named("Stones").Count);
    }

    [Fact]
    public void SurvivorManagerAsksEveryFourteenSeconds()
    {
        SurvivorManager survivors = new GameObject("SurvivorManager").AddComponent<SurvivorManager>();
        survivors.decisionMakingPanel = new GameObject("DecisionMakingPanel");
        survivors.decisionMakingPanel.SetActive(false);
        // The panel is still hidden at 13.9 seconds and shown by 14.1, with time slowed to 0.1;
        // KeepWaitingForSurvivor hides it and restores 1.
        Engine.Run(13.9f);
        Assert.False(survivors.decisionMakingPanel.activeSelf);
        Engine.Run(0.2f);
        Assert.True(survivors.decisionMakingPanel.activeSelf);
        Assert.Equal(0.1f, Time.timeScale);
        survivors.KeepWaitingForSurvivor();
        Assert.False(survivors.decisionMakingPanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    // An older enemy, built as SiegeManager's enemy prefabs are: child 0 is what it scales.
    private static T OlderEnemy<T>(Vector3 position) where T : MonoBehaviour, new()
    {
        GameObject enemy = new GameObject(typeof(T).Name);
        enemy.transform.position = position;
        // The sprite becomes child 0, whose scale the tests read.
        new GameObject("Sprite").transform.SetParent(enemy.transform);
        return enemy.AddComponent<T>();
    }

    [Fact]
    public void ARegeneratingWarriorHealsGrowsAndSlows()
    {
        Level();
        RegeneratingWarrior warrior = OlderEnemy<RegeneratingWarrior>(new Vector3(0f, -3f, 0f));
        // Regenerating for 5.1 seconds brings health to 40, speed to 0.09 and the child's scale to
        // 2, while the warrior moves up from y -3.
        warrior.isRegenerating = true;
        warrior.SetTargetDirection(180f, 0f, -3f);
        Engine.Run(5.1f);
        Assert.Equal(40f, warrior.enemyCurrentHealth);
        Assert.Equal(0.09f, warrior.movementSpeed, 4);
        Assert.Equal(2f, warrior.transform.GetChild(0).localScale.x, 4);
        Assert.True(warrior.transform.position.y > -3f);
        // Hits of 20 and 10 bring the scale back to 1; a further 10, 40 in all, leaves 10 xp with
        // the level's turret.
        warrior.TakeDamage(20f);
        warrior.TakeDamage(10f);
        Assert.Equal(1f, warrior.transform.GetChild(0).localScale.x, 4);
        warrior.TakeDamage(10f);
        Assert.Equal(10f, Scenes.turret.xpCollected);
    }

    [Fact]
    public void ABirdOrbitsTheCentre()
    {
        Level();
        BirdWarrior bird = OlderEnemy<BirdWarrior>(new Vector3(2f, 0f, 0f));
        // One frame and then a second of running turn the bird 2 to 3 degrees from the x axis
        // around the origin, still at z 0; a hit of 10 gives the turret 10 xp.
        Engine.Frame();
        Engine.Run(1f);
        Vector3 at = bird.transform.position;
        Assert.InRange(Mathf.Atan2(at.y, at.x) * Mathf.Rad2Deg, 2f, 3f);
        Assert.Equal(0f, at.z);
        bird.TakeDamage(10f);
        Assert.Equal(10f, Scenes.turret.xpCollected);
    }

    [Fact]
    public void TheSurvivorAtHomeTalks()
    {
        StartGame();
        Load("Upgrades");
        // Within 6.1 seconds of the Upgrades scene, the survivor's thank-you line is among the
        // canvas texts.
        Engine.Run(6.1f);
        Assert.Contains("Thank you for getting me out!", CanvasTexts());
    }

    [Fact]
    public void FortressesManagerMovesToTheNextFortress()
    {
        FortressesManager fortresses = new GameObject("FortressesManager").AddComponent<FortressesManager>();
        // A single move leaves currentFortress at Fortress2.
        fortresses.MoveToNextFortress();
        Assert.Equal(FortressesManager.Fortress.Fortress2, fortresses.currentFortress);
    }
}
