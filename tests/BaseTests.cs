/*
 * Checks the meta game through whole scenes: each test loads scenes by name with the GameTest
 * helpers, sets fields on the shared MetaGameManager (Meta) and on the scene's managers (Scenes),
 * then drives the frame loop with Engine.Run or Engine.Frame and asserts on game state, UI texts
 * and the save file. Most tests load MainMenu first, so that Meta exists before its fields are
 * set, and values set there carry into the Upgrades scene loaded next. Save and Load round-trip
 * through the file at SaveFile.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 1 to 4 and 15: the splash, the base and its upgrades, scene changes, the save file.
public class BaseTests : GameTest
{
    [Fact]
    public void StartingKeepsOneMetaGameManagerLoadedFromTheSave()
    {
        Load("MainMenu");
        Meta.currencyObtained = 42f;
        // Saving 42, resetting the engine and loading MainMenu again shows that a fresh start
        // reads the save back into the new MetaGameManager.
        Meta.Save();
        Engine.Reset();
        Load("MainMenu");
        MetaGameManager first = Meta;
        Assert.Equal(42f, first.currencyObtained);

        // The main camera cannot be found by tag before 1.9 seconds of play, but it can by 2.1
        // seconds.
        Engine.Run(1.9f);
        Assert.Null(Camera.main);
        Engine.Run(0.2f);
        Assert.NotNull(Camera.main);
        // Returning to the main menu must not add a second MetaGameManager: the single tagged
        // object is still the first one.
        Scenes.scenesManager.ToMainMenu();
        Engine.Run(0.1f);
        Assert.Same(first, Assert.Single(GameObject.FindGameObjectsWithTag("MetaGameManager")).GetComponent<MetaGameManager>());
    }

    [Fact]
    public void ANewMissionAdvancesAndIsShown()
    {
        Load("MainMenu");
        Meta.currentMissionNumber = 2;
        Load("Upgrades");
        MissionsManager missions = Scenes.missions;

        // Starting from mission 2, loading Upgrades advances to mission 3 with objective 102 and
        // ground material 1, and both texts show it.
        Assert.Equal(3, Meta.currentMissionNumber);
        Assert.Equal(102f, Meta.currentMissionObjective);
        Assert.Equal(1, Meta.currentMissionMaterial);
        Assert.Same(Meta.missionGroundMaterials[1], missions.groundGameObject.GetComponent<MeshRenderer>().material);
        Assert.Equal("Level 3", missions.currentMissionNumberText.text);
        Assert.Equal("Beat level 4 to unlock new skill", missions.nextSkillText.text);
        // Zeroing the number and loading again gives 3, so the advance was saved; isNewMission is
        // cleared by then.
        Meta.currentMissionNumber = 0;
        Meta.Load();
        Assert.Equal(3, Meta.currentMissionNumber);
        Assert.False(Meta.isNewMission);

        missions.ShowMissionsPanel();
        Assert.True(missions.missionsPanel.activeSelf);
        missions.CloseMissionsPanel();
        Assert.False(missions.missionsPanel.activeSelf);
        // A second load of Upgrades does not advance the mission again.
        Load("Upgrades");
        Assert.Equal(3, Meta.currentMissionNumber);
    }

    /// <summary>
    /// Currency is set while MainMenu is loaded, so the Upgrades scene starts with it; the upgrades
    /// panel is opened before the manager is returned.
    /// </summary>
    private static MetaUpgradesManager Base(float currency)
    {
        Load("MainMenu");
        Meta.currencyObtained = currency;
        Load("Upgrades");
        Scenes.upgrades.ShowUpgradesPanel();
        return Scenes.upgrades;
    }

    [Fact]
    public void BuyingAnUpgradeRaisesItAndSaves()
    {
        // With 100 currency the first line costs 20: buying it leaves 80, raises level 0 to 1 with
        // value 0.12, and the next price shown is 30.
        MetaUpgradesManager upgrades = Base(100f);
        Assert.Equal("20", upgrades.currentUpgradePriceText.text);
        upgrades.buyUpgrade();

        Assert.Equal(1, Meta.upgradesLevels[0]);
        Assert.Equal(0.12f, Meta.upgradesValuesToBeUsed[0]);
        Assert.Equal("30", upgrades.currentUpgradePriceText.text);
        Assert.Equal("80", upgrades.currencyText.text);
        // The line's building sits at z -0.36 and totalXPBonus reads 12 after one level, both
        // checked within a tolerance.
        Assert.Equal(-0.36f, upgrades.upgBuildings[0].transform.position.z, 4);
        Assert.Equal(12f, upgrades.totalXPBonus, 3);
        Assert.True(upgrades.upgradeAvailableSign.activeSelf);
        // Zeroing currency and then loading gives 80, so the purchase was saved at once.
        Meta.currencyObtained = 0f;
        Meta.Load();
        Assert.Equal(80f, Meta.currencyObtained);

        // In a fresh Upgrades scene a second purchase lifts the value from 0.12 to 0.24, so 0.12 a
        // level.
        Load("Upgrades");
        Scenes.upgrades.ShowUpgradesPanel();
        Scenes.upgrades.buyUpgrade();
        Assert.Equal(0.24f, Meta.upgradesValuesToBeUsed[0]);

        upgrades = Scenes.upgrades;
        upgrades.CloseUpgradesPanel();
        Assert.False(upgrades.upgradesPanel.activeSelf);
        upgrades.ShowCreditsPanel();
        Assert.True(upgrades.creditsPanel.activeSelf);
        // Console output is captured while the URL is opened, because Application.OpenURL only
        // prints the address; standard output is restored with AutoFlush so later log lines still
        // appear.
        var printed = new StringWriter();
        System.Console.SetOut(printed);
        MetaUpgradesManager.OpenURL(upgrades.privacyPolicyUrl);
        System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Contains(upgrades.privacyPolicyUrl, printed.ToString());
        upgrades.CloseCreditsPanel();
        Assert.True(upgrades.creditsButton.activeSelf);
    }

    [Fact]
    public void BuyingRefusesAMaxedLineAndAnUnaffordableOne()
    {
        MetaUpgradesManager upgrades = Base(45f);
        // With the cap at 1, the first buy spends 20 of 45, leaving 25, and the second is refused
        // with MAXED OUT and no canvas message.
        upgrades.maxUpgradeLevel = 1;
        upgrades.buyUpgrade();
        upgrades.buyUpgrade();
        Assert.Equal(1, Meta.upgradesLevels[0]);
        Assert.Equal(25f, Meta.currencyObtained);
        Assert.Equal("MAXED OUT", upgrades.currentUpgradePriceText.text);
        Assert.Empty(CanvasTexts());

        // The next line cannot be bought with 25: its level stays 0, currency is unchanged, a
        // single Not enough currency! text appears and the available sign is off.
        upgrades.ListUpgradesRight();
        upgrades.buyUpgrade();
        Assert.Equal(0, Meta.upgradesLevels[1]);
        Assert.Equal("25", upgrades.currencyText.text);
        Assert.Equal("Not enough currency!", Assert.Single(CanvasTexts()));
        Assert.False(upgrades.upgradeAvailableSign.activeSelf);
    }

    [Fact]
    public void ListingWrapsBothWays()
    {
        MetaUpgradesManager upgrades = Base(0f);
        upgrades.ListUpgradesLeft();
        Assert.Equal("Workshop", upgrades.currentUpgBuildingName.text);
        Assert.Same(upgrades.selectedBuildingMat, upgrades.upgBuildings[2].GetComponent<MeshRenderer>().material);
        Assert.Same(upgrades.unselectedBuildingMat, upgrades.upgBuildings[0].GetComponent<MeshRenderer>().material);
        upgrades.ListUpgradesRight();
        Assert.Equal(0, upgrades.currentUpgradeID);
        Assert.Equal("Barracks", upgrades.currentUpgBuildingName.text);
    }

    [Fact]
    public void StartingTheLevelLaunchesTheCityTurretThenLoadsIt()
    {
        StartGame();
        Load("Upgrades");
        GameObject cityTurret = Scenes.scenesManager.playersTurretInTheCity;
        // After 0.4 seconds the city turret's first child is active and the turret is below z
        // -0.95, but nothing is yet tagged SiegeManager; by 0.6 seconds something is.
        Scenes.scenesManager.StartActionPhase();
        Engine.Run(0.4f);
        Assert.True(cityTurret.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(cityTurret.transform.position.z < -0.95f);
        Assert.Null(GameObject.FindWithTag("SiegeManager"));
        Engine.Run(0.2f);
        Assert.NotNull(GameObject.FindWithTag("SiegeManager"));

        MissionsManager before = Scenes.missions;
        // ToUpgrades puts timeScale back to 1 at once, while the scene change waits for the end of
        // the next frame, after which the siege objects are gone and a new MissionsManager is in
        // place.
        Time.timeScale = 0.1f;
        Scenes.scenesManager.ToUpgrades();
        Assert.Equal(1f, Time.timeScale);
        Engine.Frame();
        Assert.Null(GameObject.FindWithTag("SiegeManager"));
        Assert.NotSame(before, Scenes.missions);
    }

    [Fact]
    public void EverySaveFieldRoundTripsAndClearSaveDeletesTheFile()
    {
        Load("MainMenu");
        MetaGameManager meta = Meta;
        meta.currencyObtained = 1.5f;
        meta.enemyType1 = 2;
        meta.enemyType2 = 3;
        meta.previousEnemiesLineup = 4;
        // Every saved field gets a distinct value and is saved, then overwritten with defaults and
        // loaded back.
        for (int i = 0; i < 10; i++)
        {
            meta.upgradesLevels[i] = 10 + i;
            meta.upgradesValuesToBeUsed[i] = 0.5f + i;
        }
        meta.currentMissionNumber = 5;
        meta.currentMissionMaterial = 6;
        meta.currentMissionObjective = 7.5f;
        meta.isNewGame = false;
        meta.isNewMission = false;
        meta.peopleSaved = 8;
        meta.Save();

        meta.currencyObtained = meta.enemyType1 = meta.enemyType2 = meta.previousEnemiesLineup = meta.currentMissionNumber = meta.currentMissionMaterial = meta.peopleSaved = 0;
        meta.upgradesLevels = new int[10];
        meta.upgradesValuesToBeUsed = new float[10];
        meta.currentMissionObjective = 0f;
        meta.isNewGame = meta.isNewMission = true;
        meta.Load();

        Assert.Equal(new object[] { 1.5f, 2, 3, 4, 5, 6, 7.5f, false, false, 8 },
            new object[] { meta.currencyObtained, meta.enemyType1, meta.enemyType2, meta.previousEnemiesLineup, meta.currentMissionNumber, meta.currentMissionMaterial, meta.currentMissionObjective, meta.isNewGame, meta.isNewMission, meta.peopleSaved });
        for (int i = 0; i < 10; i++)
        {
            Assert.Equal(10 + i, meta.upgradesLevels[i]);
            Assert.Equal(0.5f + i, meta.upgradesValuesToBeUsed[i]);
        }

        // ClearSave deletes the save file; loading with no file leaves peopleSaved at the 8
        // already in memory.
        new GameObject().AddComponent<TurretLauncher>().ClearSave();
        Assert.False(File.Exists(SaveFile));
        meta.Load();
        Assert.Equal(8, meta.peopleSaved);
    }
}
