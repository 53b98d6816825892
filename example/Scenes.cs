/*
 * Builds each of the game's three scenes in code when the engine asks for one, creating objects,
 * tagging them, adding the game's components and setting the values an inspector would hold.
 * LayOut is the entry called with the scene name, and it hands off to MainMenu, Upgrades or
 * ActionPhase. Each builder overwrites the static fields it sets, so they point at the newest
 * scene's objects; scenesManager is set by both Upgrades and ActionPhase. Objects made with Make
 * are live in the scene. Objects passed to Engine.Prefab become templates, and only copies made
 * from them take part in frames.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The three scenes of the game, laid out in code as their scene files would be: objects, tags,
/// the game's components and what the inspector holds. Art is blank. The fields below keep what
/// the host clicks and reads.
/// </summary>
public static class Scenes
{
    public static MissionsManager missions;
    public static MetaUpgradesManager upgrades;
    public static ScenesManager scenesManager;
    public static SiegeManager siege;
    public static PlayersTurret turret;
    public static DiggingManager digging;
    public static UpgradesManager skills;
    public static AdsManager ads;

    // The skill buttons' OnClick, in the order of UpgradesManager.skillButtons.
    public static readonly System.Action<UpgradesManager>[] skillClicks =
    {
        u => u.StandingDamageBoost(), u => u.AtkSpdForDmg(), u => u.RangeForAtkSpd(), u => u.MaxHealthPercentageDMG(),
        u => u.DamageAccumulation(), u => u.QuickRefocusing(), u => u.DamageAlongRange(), u => u.DamageForRange(),
        u => u.MovementForDmg(), u => u.MinesCooldown(), u => u.MinesDmg(), u => u.MinesSlow(),
    };

    /// <summary>
    /// Names are matched exactly; any other name lays out nothing and leaves the scene empty.
    /// </summary>
    public static void LayOut(string scene)
    {
        if (scene == "MainMenu") MainMenu();
        if (scene == "Upgrades") Upgrades();
        if (scene == "ActionPhase") ActionPhase();
    }

    public static void MainMenu()
    {
        // This object is made a prefab a few lines on, before any frame runs. Engine.Awake skips
        // objects that are not live, so this object never wakes; only copies of it can run.
        GameObject meta = Make("MetaGameManager", "MetaGameManager");
        MetaGameManager metaGameManager = meta.AddComponent<MetaGameManager>();
        metaGameManager.missionGroundMaterials = Materials("Ground", 30);
        // Twelve entries, one for each skill button that ActionPhase creates.
        metaGameManager.skillUnlockLevels = new[] { 1, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 5 };
        Make("MetaGameManagerLoader").AddComponent<MetaGameManagerLoader>().metaGameManager = Engine.Prefab(meta);
        // Program runs 2.5 seconds of frames after loading this scene, half a second past this
        // delay.
        Make("UpgradesLoader").AddComponent<UpgradesLoader>().autoLoadNextLevelAfter = 2f;
        Make("Title").AddComponent<FadeController>().text = Label("Title", "Tap to turn the turret");
    }

    public static void Upgrades()
    {
        Camera camera = Make("Main Camera", "MainCamera", new Vector3(0f, 0f, -10f)).AddComponent<Camera>();
        // The canvas object is tagged DamageCanvas, and myTextCanvasGameObject below points at it
        // for text shown over the scene.
        GameObject canvas = Make("Canvas", "DamageCanvas");
        canvas.AddComponent<Canvas>();

        missions = Make("MissionsManager").AddComponent<MissionsManager>();
        missions.currentMissionNumberText = Label("MissionNumber");
        missions.nextSkillText = Label("NextSkill");
        // Starts hidden; Program opens it and closes it again on every base visit.
        missions.missionsPanel = Make("MissionsPanel", active: false);
        missions.groundGameObject = Ground();

        upgrades = Make("MetaUpgradesManager").AddComponent<MetaUpgradesManager>();
        upgrades.currencyText = Label("Currency");
        // The three per-upgrade arrays, the three names and the three buildings must all have
        // length three, one slot for each building.
        upgrades.upgradesValues = new float[3];
        upgrades.upgradesBasePrices = new[] { 20f, 40f, 60f };
        upgrades.upgradesMultipliers = new[] { 1.5f, 1.5f, 1.5f };
        upgrades.upgradeLevels = new int[3];
        upgrades.upgradePrices = new float[3];
        upgrades.upgradeAvailableSign = Make("UpgradeAvailableSign");
        upgrades.upgradesPanel = Make("UpgradesPanel", active: false);
        upgrades.creditsPanel = Make("CreditsPanel", active: false);
        upgrades.creditsButton = Make("CreditsButton");
        upgrades.upgBuildingNames = new[] { "Barracks", "Laboratory", "Workshop" };
        upgrades.upgBuildings = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The buildings stand at x = -1, 0 and 1, one unit up.
            upgrades.upgBuildings[i] = Make(upgrades.upgBuildingNames[i], position: new Vector3(i - 1f, 1f, 0f));
            upgrades.upgBuildings[i].AddComponent<MeshRenderer>();
        }
        // Only the first building, Barracks, gets the window script and its three window
        // materials.
        WindowsScript windows = upgrades.upgBuildings[0].AddComponent<WindowsScript>();
        windows.windowsMaterials = Materials("Windows", 3);
        upgrades.currentUpgBuildingName = Label("BuildingName");
        upgrades.currentUpgBuildingDesc = Label("BuildingDescription");
        upgrades.currentUpgradePriceText = Label("Price");
        upgrades.unselectedBuildingMat = new Material("Unselected");
        upgrades.selectedBuildingMat = new Material("Selected");
        // Becomes a floating-text template, so each use is a copy that rises and fades on its own.
        upgrades.textNotEnoughCurrencyPrefab = Engine.Prefab(FloatingText("NotEnoughCurrency", "Not enough currency!"));
        upgrades.myCamera = camera;
        upgrades.myTextCanvasGameObject = canvas;
        upgrades.investButton = Make("InvestButton");
        upgrades.peopleSavedText = Label("PeopleSaved");

        scenesManager = Make("ScenesManager").AddComponent<ScenesManager>();
        // The city pad starts at y -2 and z -0.801; Program prints the z after StartActionPhase to
        // show the launch.
        scenesManager.playersTurretInTheCity = Launcher("CityTurret", -2f, -0.801f);

        SurvivorAtHome survivor = Make("SurvivorAtHome", position: new Vector3(1.5f, -1f, 0f)).AddComponent<SurvivorAtHome>();
        survivor.isTalking = true;
        // Speaks its single quote with a 6-second cooldown, through a speech template whose text
        // starts empty.
        survivor.speechCooldown = 6f;
        survivor.unitQuotes = new[] { "Thank you for getting me out!" };
        survivor.unitSpeechTextPrefab = Engine.Prefab(FloatingText("Speech", ""));
    }

    public static void ActionPhase()
    {
        Camera camera = Make("Main Camera", "MainCamera", new Vector3(0f, 0f, -10f)).AddComponent<Camera>();
        GameObject canvas = Make("Canvas", "DamageCanvas");
        canvas.AddComponent<Canvas>();
        // One floating-text template serves as the turret's damage and XP text, the digger's
        // resource text, and the speech of both talkers.
        GameObject damageText = Engine.Prefab(FloatingText("DamageText", ""));

        // The siege manager sits on a launch pad at the origin with a collider of radius 0.3.
        // Engine's overlap check therefore reports an enemy of radius 0.15 once the two centres
        // are 0.3 + 0.15 = 0.45 apart or closer.
        GameObject siegeObject = Launcher("SiegeManager", 0f, 0f);
        siegeObject.tag = "SiegeManager";
        siegeObject.AddComponent<Collider2D>().radius = 0.3f;
        siege = siegeObject.AddComponent<SiegeManager>();
        // Warrior templates in index order 0 to 3. Names, descriptions and spawn cooldowns follow
        // the same order, and every lineup entry must be an index below 4.
        siege.warriors = new[]
        {
            Enemy("Walker", 10f, 0.3f, "Enemy"), Enemy("Regenerator", 10f, 0.3f, "Enemy"),
            Enemy("Jumper", 20f, 0.3f, "Enemy"), Enemy("Talker", 10f, 0.3f, "Enemy"),
        };
        // Index 1 regenerates, and index 2 jumps back 0.1 when hit.
        siege.warriors[1].GetComponent<Warrior>().isRegenerating = true;
        siege.warriors[2].GetComponent<Warrior>().isJumping = true;
        siege.warriors[2].GetComponent<Warrior>().jumpingLength = 0.1f;
        Talking(siege.warriors[3].GetComponent<Warrior>(), damageText, "Brains!");
        // The survivor is built like an enemy, but it is tagged Survivor and moves at 1 instead of
        // 0.3.
        siege.survivorGameObject = Enemy("Survivor", 10f, 1f, "Survivor");
        Talking(siege.survivorGameObject.GetComponent<Warrior>(), damageText, "Wait for me!");
        siege.enemiesNames = new[] { "Walker", "Regenerator", "Jumper", "Talker" };
        siege.enemiesDescriptions = new[] { "Walks to the digger.", "Heals and grows, but slows down.", "Jumps back when hit.", "Shouts while it walks." };
        siege.enemySpawnCooldownsInSeconds = new[] { 4f, 6f, 5f, 5f };
        // Each lineup has five entries, each an index into warriors.
        siege.firstEnemiesLineup = new[] { 0, 1, 0, 1, 2 };
        siege.secondEnemiesLineup = new[] { 3, 2, 2, 3, 3 };
        siege.enemySpawnRadius = 3f;
        siege.explosions = new[] { Engine.Prefab(Particles("Explosion")), Engine.Prefab(Particles("Sparks")) };
        siege.decorations = new[] { Make("Rock"), Make("Crater"), Make("Flag") };
        siege.enemyNameFirst = Label("EnemyNameFirst");
        siege.enemyNameSecond = Label("EnemyNameSecond");
        siege.enemyDescFirst = Label("EnemyDescFirst");
        siege.enemyDescSecond = Label("EnemyDescSecond");
        siege.actionPhaseCurrencyCollected = Label("CurrencyCollected");
        siege.levelResultText = Label("LevelResult");
        siege.currencyObtainedText = Label("CurrencyObtained");
        siege.bonusCurrencyForAdsText = Label("BonusCurrency");
        // Program's level loop runs until this pop-up becomes active.
        siege.missionAccomplishedPopUp = Make("ResultPopUp", active: false);
        siege.pauseMenuPanel = Make("PausePanel", active: false);
        siege.pauseButton = Make("PauseButton");
        siege.enemiesBriefingPanel = Make("BriefingPanel", active: false);
        // The turret is given this same object below, so the siege manager and the turret show and
        // hide one tutorial text.
        siege.tutorialText = Make("TutorialText", active: false);
        siege.peopleSavedNumberText = Label("PeopleSavedNumber");

        // Starts at (0, 0.8) on the y axis, which Program.Tap reads as a turret at rest facing
        // quarter 1.
        GameObject turretObject = Make("PlayersTurret", "Turret", new Vector3(0f, 0.8f, 0f));
        turret = turretObject.AddComponent<PlayersTurret>();
        turret.rotationSpeed = 360f;
        turret.nextLevelRequirement = 40f;
        turret.textDamagePrefab = damageText;
        turret.textXPPrefab = damageText;
        turret.damageTextCanvasGameObject = canvas;
        turret.myTextCanvasGameObject = canvas;
        turret.myCamera = camera;
        turret.xpCollectedText = Label("XP");
        turret.xpBar = Bar("XPBar");
        // Shared with UpgradesManager. The skill buttons are parented under it, so hiding the
        // panel also takes them out of the active hierarchy.
        turret.skillSelectionPanel = Make("SkillSelectionPanel", active: false);
        turret.tutorialText = siege.tutorialText;
        turret.ShotLightPrefab = new[] { Engine.Prefab(Make("ShotLight")), Engine.Prefab(Make("ShotFlash")) };
        turret.shotLineMaterial = new Material("ShotLine");
        turret.attackSound = new AudioClip();
        turret.movementSound = new AudioClip();
        turret.turMovementButton = Make("TurretMovementButton");
        // TapCircleManager.circle points at its own object. When the template is copied,
        // Engine.Copy remaps that reference, so each copy's circle is the copy itself, with a
        // fadeDelay of 0.2.
        GameObject circle = Make("TapCircle");
        circle.AddComponent<Image>();
        circle.AddComponent<TapCircleManager>().circle = circle;
        circle.GetComponent<TapCircleManager>().fadeDelay = 0.2f;
        turret.tapFeedbackCircle = Engine.Prefab(circle);
        siege.myPlayersTurret = turretObject;

        // The digger, the skill handler and the mine spawner all live on the turret object and
        // share its transform.
        digging = turretObject.AddComponent<DiggingManager>();
        digging.resourcesText = Label("Resources");
        digging.textResourcePrefab = damageText;
        digging.myCamera = camera;
        digging.myTextCanvasGameObject = canvas;
        // A second MissionNumber label, separate from the one in the base scene.
        digging.currentMissionNumberText = Label("MissionNumber");
        digging.levelProgressBar = Bar("LevelProgressBar");
        digging.decisionMakingPanel = Make("DecisionMakingPanel", active: false);

        skills = turretObject.AddComponent<UpgradesManager>();
        skills.skillSelectionPanel = turret.skillSelectionPanel;
        // Twelve buttons, matching the twelve entries of skillClicks and of
        // MetaGameManager.skillUnlockLevels.
        skills.skillButtons = new GameObject[12];
        for (int i = 0; i < 12; i++)
        {
            skills.skillButtons[i] = Make("SkillButton" + i);
            skills.skillButtons[i].transform.SetParent(turret.skillSelectionPanel.transform);
        }
        MinesSpawner mines = turretObject.AddComponent<MinesSpawner>();
        // Disabled, so Engine wakes it but sends it neither Start nor Update until it is enabled.
        mines.enabled = false;
        mines.mineSpawnCooldown = 10f;
        GameObject mine = Make("Mine", "Mine");
        mine.AddComponent<Collider2D>().radius = 0.2f;
        mines.mineGameObject = Engine.Prefab(mine);
        // Added after the object became a template; it is still part of that template, because
        // Prefab only marks the object and takes it out of the live list.
        mine.AddComponent<Mine>().mineRealDamage = 15f;

        ads = Make("AdsManager").AddComponent<AdsManager>();
        ads.mySiegeManager = siegeObject;
        ads.toMainMenuButton = Make("ToMainMenuButton");
        ads.watchAdButton = Make("WatchAdButton");
        // A new ScenesManager for this scene replaces the base scene's one in the field; Program
        // then calls ToUpgrades on it.
        scenesManager = Make("ScenesManager").AddComponent<ScenesManager>();

        GameObject ground = Ground();
        GroundScroller scroller = ground.AddComponent<GroundScroller>();
        scroller.groundScrollingAmplitude = 0.2f;
        scroller.groundScrollingSpeed = 30f;
        // New ground tiles, Sand or Stones templates, are set to come every 5 seconds at z 1.
        GroundSpawner spawner = ground.AddComponent<GroundSpawner>();
        spawner.groundTiles = new[] { Engine.Prefab(Make("Sand")), Engine.Prefab(Make("Stones")) };
        spawner.groundTileSpawnCooldown = 5f;
        spawner.groundTileSpawnZ = 1f;
    }

    /// <summary>
    /// By default an object is Untagged, sits at the origin and is active.
    /// </summary>
    private static GameObject Make(string name, string tag = "Untagged", Vector3 position = default, bool active = true)
    {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.position = position;
        // An inactive object is neither woken nor updated by Engine until it becomes active.
        g.SetActive(active);
        return g;
    }

    private static Text Label(string name, string text = "")
    {
        Text label = Make(name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Material[] Materials(string name, int count)
    {
        var materials = new Material[count];
        // Names run from "name 0" to "name count-1"; MainMenu's 30 ground materials are "Ground 0"
        // to "Ground 29".
        for (int i = 0; i < count; i++) materials[i] = new Material(name + " " + i);
        return materials;
    }

    private static GameObject Ground()
    {
        // Placed at z 1, behind the objects at z 0 as seen from the camera at z -10.
        GameObject ground = Make("Ground", position: new Vector3(0f, 0f, 1f));
        ground.AddComponent<MeshRenderer>();
        ground.AddComponent<GroundManager>();
        return ground;
    }

    // A turret on a launch pad: child 0 is the turret that appears when it is launched.
    private static GameObject Launcher(string name, float y, float z)
    {
        GameObject pad = Make(name);
        TurretLauncher launcher = pad.AddComponent<TurretLauncher>();
        launcher.startingPositionY = y;
        launcher.startingPositionZ = z;
        // This must be the first object parented to the pad for it to be child 0.
        Make(name + "Rocket", active: false).transform.SetParent(pad.transform);
        return pad;
    }

    // Text that floats up and fades, such as damage, XP, resources and speech.
    private static GameObject FloatingText(string name, string text)
    {
        GameObject floating = Make(name);
        // Rises at speed 20 and fades after 0.5 seconds. FadeController.text is the object's own
        // Text, so each copy fades its own label.
        floating.AddComponent<TextFloatingManager>().floatingSpeed = 20f;
        FadeController fade = floating.AddComponent<FadeController>();
        fade.text = floating.AddComponent<Text>();
        fade.text.text = text;
        fade.fadeDelay = 0.5f;
        return floating;
    }

    // An enemy or survivor prefab: child 0 is its health bar.
    private static GameObject Enemy(string name, float health, float speed, string tag)
    {
        // The collider radius is 0.15 and the health bar is child 0.
        GameObject enemy = Make(name, tag);
        Warrior warrior = enemy.AddComponent<Warrior>();
        warrior.enemyMaxHealth = health;
        warrior.movementSpeed = speed;
        warrior.enemyMaterial = new Material(name);
        warrior.enemyHitMaterial = new Material(name + " hit");
        enemy.AddComponent<MeshRenderer>();
        enemy.AddComponent<Collider2D>().radius = 0.15f;
        Make(name + "HealthBar").transform.SetParent(enemy.transform);
        // Returned as a template, so enemies and the survivor exist here only as things to be
        // copied.
        return Engine.Prefab(enemy);
    }

    private static void Talking(Warrior warrior, GameObject speech, string quote)
    {
        warrior.isTalking = true;
        // A talker speaks its single quote with a 2-second cooldown.
        warrior.speechCooldown = 2f;
        warrior.unitQuotes = new[] { quote };
        warrior.unitSpeechTextPrefab = speech;
    }

    private static GameObject Particles(string name)
    {
        GameObject particles = Make(name);
        particles.AddComponent<ParticleSystem>();
        return particles;
    }

    private static GameObject Bar(string name)
    {
        GameObject bar = Make(name);
        bar.AddComponent<ProgressBarMover>();
        return bar;
    }
}
