/*
 * Plays a level to each ending and checks what it leaves: the digging count and survivor, escaping
 * or waiting on, a failed siege, the rewarded ad and pause. Two helpers build the shared starting
 * points, one digging until the decision panel opens and one letting enemies reach the digger;
 * tests then call a manager's method and compare texts, time scale and the currency saved and
 * loaded back.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// Jobs 11 to 14: digging and the survivor, a failed level, the rewarded ad, pause.
public class OutcomeTests : GameTest
{
    // Digs until the survivor has reached the digger and the decision panel is open.
    private static DiggingManager DigUntilTheSurvivorArrives()
    {
        Level();
        DiggingManager digging = Scenes.digging;
        // About a second of digging yields the first of 40 resources, printed as +1, and moves the
        // bar to width/40 − width/2.
        Engine.Run(1.05f);
        Assert.Equal("Level 1: 1/40", digging.resourcesText.text);
        Assert.Contains("+1", CanvasTexts());
        Assert.Equal(Screen.width / 40f - Screen.width / 2, digging.levelProgressBar.transform.position.x, 3);
        // From 33 resources the survivor is still absent a second later and present a second after
        // that, hiding the progress bar.
        digging.resourceCollected = 33f;
        Engine.Run(1f);
        Assert.Null(GameObject.FindWithTag("Survivor"));
        Engine.Run(1f);
        Assert.NotNull(GameObject.FindWithTag("Survivor"));
        Assert.False(digging.levelProgressBar.activeSelf);
        // Within three seconds it reaches the digger and goes, opening the decision panel at time
        // scale 0.05.
        Engine.Run(3f);
        Assert.Null(GameObject.FindWithTag("Survivor"));
        Assert.True(digging.decisionMakingPanel.activeSelf);
        Assert.Equal(0.05f, Time.timeScale);
        Assert.Equal("1", Scenes.siege.peopleSavedNumberText.text);
        return digging;
    }

    [Fact]
    public void EscapingWithTheSurvivorCompletesTheMission()
    {
        DiggingManager digging = DigUntilTheSurvivorArrives();
        // The 5 preset plus the 37 shown make the 42 read back from the save, which also marks a
        // new game and mission.
        Meta.currencyObtained = 5f;
        digging.EscapeToTheBase();

        SiegeManager siege = Scenes.siege;
        Assert.Equal("LEVEL COMPLETED", siege.levelResultText.text);
        Assert.Equal("37", siege.currencyObtainedText.text);
        Meta.currencyObtained = 0f;
        Meta.isNewGame = Meta.isNewMission = false;
        Meta.Load();
        Assert.Equal(42f, Meta.currencyObtained);
        Assert.Equal(1, Meta.peopleSaved);
        Assert.True(Meta.isNewGame && Meta.isNewMission);
        Engine.Run(21f);
        Assert.True(siege.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(Scenes.turret == null);
    }

    [Fact]
    public void WaitingForTheSurvivorRaisesTheGoalAndTheDifficulty()
    {
        DiggingManager digging = DigUntilTheSurvivorArrives();
        float cooldown = Scenes.siege.enemySpawnCooldownInSeconds1;
        // Waiting raises the goal from 40 to 70, multiplies the first spawn cooldown by 0.92,
        // swaps the panel for the bar and restores time.
        digging.KeepWaitingForSurvivor();
        Assert.Equal(70f, digging.totalMissionObjective);
        Assert.Equal(cooldown * 0.92f, Scenes.siege.enemySpawnCooldownInSeconds1, 4);
        Assert.False(digging.decisionMakingPanel.activeSelf);
        Assert.True(digging.levelProgressBar.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Engine.Run(1f);
        Assert.Equal("Level 1: 38/70", digging.resourcesText.text);
    }

    // Two enemies that reach the digger together fail the level once, a second later.
    private static SiegeManager FailTheLevel()
    {
        SiegeManager siege = Level();
        Meta.currencyObtained = 5f;
        Scenes.digging.resourceCollected = 9f;
        // The second enemy's 1000 health means it goes by reaching the digger, yet the result text
        // stays empty until a second later.
        Warrior enemy = Enemy(0, 0f, -0.6f), second = Enemy(0, 0f, -0.62f, 1000f);
        Engine.Run(0.6f);
        Assert.True(enemy == null && second == null);
        Assert.Equal("", siege.levelResultText.text);
        Engine.Run(1f);
        return siege;
    }

    [Fact]
    public void AnEnemyReachingTheDiggerFailsTheLevel()
    {
        SiegeManager siege = FailTheLevel();
        Assert.Equal("LEVEL FAILED", siege.levelResultText.text);
        Assert.True(siege.missionAccomplishedPopUp.activeSelf);
        Assert.Equal("0", siege.peopleSavedNumberText.text);
        Assert.True(Scenes.turret.isSiegeFailed);
        // The currency shown equals the resources dug, and the save holds the 5 preset plus that
        // amount.
        float collected = Scenes.digging.resourceCollected;
        Assert.Equal(collected.ToString(), siege.currencyObtainedText.text);
        Meta.currencyObtained = 0f;
        Meta.Load();
        Assert.Equal(5f + collected, Meta.currencyObtained);
        Assert.False(Meta.isNewGame);

        // An enemy at 1.6, which a live turret hits within frames, keeps all 10 health a second
        // after the failure.
        Warrior enemy = Enemy(0, 0f, 1.6f);
        Engine.Run(1f);
        Assert.Equal(10f, enemy.enemyCurrentHealth);
    }

    [Fact]
    public void AFinishedAdPaysTheLevelsCurrencyAgain()
    {
        SiegeManager siege = FailTheLevel();
        float paid = Meta.currencyObtained;
        // A finished video pays the level's currency again at once, shows it, hides both buttons
        // and persists the sum.
        Scenes.ads.ShowRewardedVideo();
        Assert.Equal(paid + siege.currencyCollected, Meta.currencyObtained);
        Assert.Equal("+ " + siege.currencyCollected, siege.bonusCurrencyForAdsText.text);
        Assert.False(Scenes.ads.watchAdButton.activeSelf);
        Assert.False(Scenes.ads.toMainMenuButton.activeSelf);
        Meta.currencyObtained = 0f;
        Meta.Load();
        Assert.Equal(paid + siege.currencyCollected, Meta.currencyObtained);
    }

    [Fact]
    public void ASkippedOrFailedAdPaysNothing()
    {
        FailTheLevel();
        float paid = Meta.currencyObtained;
        Scenes.ads.HandleShowResult(ShowResult.Skipped);
        Scenes.ads.HandleShowResult(ShowResult.Failed);
        Assert.Equal(paid, Meta.currencyObtained);
        Assert.True(Scenes.ads.watchAdButton.activeSelf);
        Assert.True(Scenes.ads.toMainMenuButton.activeSelf);
    }

    [Fact]
    public void PauseStopsTimeAndTogglesBack()
    {
        SiegeManager siege = Level();
        siege.PauseTheGame();
        Assert.True(siege.pauseMenuPanel.activeSelf);
        float paused = Time.time;
        Engine.Run(1f);
        Assert.Equal(paused, Time.time);
        siege.PauseTheGame();
        Assert.False(siege.pauseMenuPanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }
}
