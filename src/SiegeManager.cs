/*
 * Runs one siege level. Start loads saved state through the object tagged MetaGameManager, then
 * either draws a new enemy lineup or restores the two saved enemy types, fills the briefing panel
 * and stops time until CloseBriefingPanel resumes it. Update spawns each type on its own cooldown
 * at a random point on a circle of enemySpawnRadius, and every difficultyIncreaseCooldown seconds
 * it shortens both cooldowns. Enemies reaching this object's trigger end the level through
 * EndActionPhase, and survivors reaching it are counted. isSiegeFailed is the shared gate:
 * EndActionPhase and CompleteTheMission both set it, which stops spawning, trigger handling and
 * later EndActionPhase calls, and both write results back to MetaGameManager and save.
 */
using UnityEngine;
using UnityEngine.UI;

public class SiegeManager : MonoBehaviour
{

    public float fortressHealth;
    public Text fortressHealthText;

    public GameObject[] warriors;
    public GameObject survivorGameObject;

    /// <summary>
    /// Scratch values that each SpawnEnemy and SpawnSurvivor call overwrites.
    /// </summary>
    private float enemySpawnX;
    private float enemySpawnY;
    private float enemySpawnAngle;

    /// <summary>
    /// Enemy type indices into warriors, enemiesNames, enemiesDescriptions and
    /// enemySpawnCooldownsInSeconds, so each of those arrays needs an entry for every type used.
    /// </summary>
    private int enemySpawnType1;
    private int enemySpawnType2;

    /// <summary>
    /// Copied from MetaGameManager.currentMissionNumber and clamped in Start to the last index of
    /// firstEnemiesLineup; it is the highest lineup that can be drawn.
    /// </summary>
    public int lastLineupUnlocked;

    /// <summary>
    /// Parallel arrays: lineup i spawns types firstEnemiesLineup[i] and secondEnemiesLineup[i], so
    /// the second array must be at least as long as the first.
    /// </summary>
    public int[] firstEnemiesLineup;
    public int[] secondEnemiesLineup;
    public int enemiesLineup;
    public int previousEnemiesLineup;

    public string[] enemiesNames;
    public string[] enemiesDescriptions;

    public Text enemyNameFirst;
    public Text enemyNameSecond;

    public Text enemyDescFirst;
    public Text enemyDescSecond;

    public Text actionPhaseLevelNumber;
    public Text actionPhaseCurrencyCollected;

    public Text levelResultText;
    public Text currencyObtainedText;
    public Text bonusCurrencyForAdsText;

    public GameObject[] explosions;

    public GameObject[] decorations;
    /// <summary>
    /// Indexed by enemy type; the starting seconds between spawns of that type.
    /// </summary>
    public float[] enemySpawnCooldownsInSeconds;

    public GameObject resultPopUp;
    public GameObject missionAccomplishedPopUp;
    public float enemySpawnRadius;
    public float currencyCollected;

    /// <summary>
    /// Live cooldowns, copied from enemySpawnCooldownsInSeconds in Start and scaled down by
    /// IncreaseDifficulty.
    /// </summary>
    public float enemySpawnCooldownInSeconds1;
    public float enemySpawnCooldownInSeconds2;
    /// <summary>
    /// Time.time at which the next enemy of each type is due.
    /// </summary>
    public float timeStampEnemySpawn1;
    public float timeStampEnemySpawn2;

    public float difficultyIncreaseCooldown = 20f;
    /// <summary>
    /// Unless set in the Inspector it starts at 0, so the first Update calls IncreaseDifficulty
    /// straight away.
    /// </summary>
    public float timeStampDifficultyIncrease;

    public bool isSiegeFailed;

    public GameObject myMetaGameManager;

    private bool isGamePaused;
    public GameObject pauseMenuPanel;
    public GameObject pauseButton;

    public GameObject enemiesBriefingPanel;
    public GameObject tutorialText;
    public bool isNewGame;

    public float diggerShakingRotationArgument;
    public float diggerShakingRotationX;
    public float diggerShakingRotationY;

    public float currentDecorationAngleZ;

    public GameObject myPlayersTurret;

    /// <summary>
    /// Survivors reaching this object this level; only CompleteTheMission adds it to
    /// MetaGameManager.peopleSaved.
    /// </summary>
    public int peopleSavedNumber;
    public Text peopleSavedNumberText;



    // Start is called before the first frame update
    void Start()
    {
        // Decorations get a random z angle between 0 and 360 degrees so the scene looks different
        // each run.
        for (int i = 0; i < decorations.Length - 1; i++) {
            currentDecorationAngleZ = Random.Range(0f, 360f);
            decorations[i].gameObject.transform.Rotate(0f, 0f, currentDecorationAngleZ);
        }
        

        isSiegeFailed = false;
        isGamePaused = false;

        // Time scale carries across scene loads, so it is set to 1 here; Start ends by setting it
        // to 0 for the briefing.
        Time.timeScale = 1f;

        // Load has to run first because every MetaGameManager value read below comes from the
        // saved state.
        myMetaGameManager = GameObject.FindGameObjectWithTag("MetaGameManager");
        myMetaGameManager.GetComponent<MetaGameManager>().Load();

        isNewGame = myMetaGameManager.GetComponent<MetaGameManager>().isNewGame;

        lastLineupUnlocked = myMetaGameManager.GetComponent<MetaGameManager>().currentMissionNumber;
        Debug.Log("lastLineupUnlocked equals" + lastLineupUnlocked);
        Debug.Log("isNewGame" + isNewGame);
        // Example: with 4 lineups and mission 7, lastLineupUnlocked becomes 3, so the draw can
        // only give 0 to 3.
        if (lastLineupUnlocked > firstEnemiesLineup.Length - 1) {
            lastLineupUnlocked = firstEnemiesLineup.Length - 1;
        }

        previousEnemiesLineup = myMetaGameManager.GetComponent<MetaGameManager>().previousEnemiesLineup;

        // A new game draws a lineup and saves it with both types and isNewGame false, so reloading
        // the same mission takes the else branch and keeps the same enemies.
        if (isNewGame == true) {
            // The int overload of Random.Range excludes the upper bound, so one is added to let
            // lastLineupUnlocked itself be picked.
            enemiesLineup = Random.Range(0, lastLineupUnlocked + 1);

            // Rerolls until the lineup differs from the last one. Only 0 can come up if
            // lastLineupUnlocked is 0, so the loop then exits only when the previous lineup is not
            // 0.
            do {
          
                    enemiesLineup = Random.Range(0, lastLineupUnlocked + 1);

            } while (enemiesLineup == previousEnemiesLineup);

            Debug.Log("enemies Lineup equals" + enemiesLineup);

            previousEnemiesLineup = enemiesLineup;
            myMetaGameManager.GetComponent<MetaGameManager>().previousEnemiesLineup = previousEnemiesLineup;
            // Example: lineup 2 with firstEnemiesLineup {0,1,3} and secondEnemiesLineup {1,2,4}
            // gives types 3 and 4.
            enemySpawnType1 = firstEnemiesLineup[enemiesLineup];
            myMetaGameManager.GetComponent<MetaGameManager>().enemyType1 = enemySpawnType1;
            enemySpawnType2 = secondEnemiesLineup[enemiesLineup];
            myMetaGameManager.GetComponent<MetaGameManager>().enemyType2 = enemySpawnType2;

            myMetaGameManager.GetComponent<MetaGameManager>().isNewGame = false;
            myMetaGameManager.GetComponent<MetaGameManager>().Save();
        }

        else {
            enemySpawnType1 = myMetaGameManager.GetComponent<MetaGameManager>().enemyType1;
            enemySpawnType2 = myMetaGameManager.GetComponent<MetaGameManager>().enemyType2;
        }

        enemyNameFirst.text = enemiesNames[enemySpawnType1];
        enemyDescFirst.text = enemiesDescriptions[enemySpawnType1];

        enemyNameSecond.text = enemiesNames[enemySpawnType2];
        enemyDescSecond.text = enemiesDescriptions[enemySpawnType2];

        enemySpawnCooldownInSeconds1 = enemySpawnCooldownsInSeconds[enemySpawnType1];
        enemySpawnCooldownInSeconds2 = enemySpawnCooldownsInSeconds[enemySpawnType2];

        // Both timers start due now, so the first Update spawns one enemy of each type. Update
        // still runs at time scale 0, but Time.time does not advance, so no more spawns come
        // during the briefing.
        timeStampEnemySpawn1 = Time.time;
        timeStampEnemySpawn2 = Time.time;

        enemiesBriefingPanel.SetActive(true);
        Time.timeScale = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        // The shake runs every frame, even after the level has ended.
        DiggerShaking();
        if (!isSiegeFailed)
        {

            // The next spawn is timed from the current time, so a long frame causes one spawn, not
            // a burst of catch-up spawns.
            if (timeStampEnemySpawn1 <= Time.time)
            {
                SpawnEnemy(enemySpawnType1);
                timeStampEnemySpawn1 = Time.time + enemySpawnCooldownInSeconds1;
            }

            if (timeStampEnemySpawn2 <= Time.time)
            {
                SpawnEnemy(enemySpawnType2);
                timeStampEnemySpawn2 = Time.time + enemySpawnCooldownInSeconds2;
            }

            if (timeStampDifficultyIncrease <= Time.time)
            {
                IncreaseDifficulty();
                timeStampDifficultyIncrease = Time.time + difficultyIncreaseCooldown;
            }

        }
    }

    /// <summary>
    /// Each call multiplies both cooldowns by 0.92: 5 s becomes 4.6 s, then 4.232 s. After n calls
    /// a cooldown is 0.92^n of its start value, and each type still spawns at most once per frame.
    /// </summary>
    public void IncreaseDifficulty()
    {
        enemySpawnCooldownInSeconds1 *= 0.92f;
        enemySpawnCooldownInSeconds2 *= 0.92f;

    }

    /// <summary>
    /// Degrees are turned into radians; sine gives x and cosine gives y, so angle 0 puts the enemy
    /// at (0, radius) and 90 at (radius, 0). The Warrior gets the angle and position to set its
    /// heading, and the prefab must carry a Warrior component.
    /// </summary>
    public void SpawnEnemy(int enemyType)
    {
        enemySpawnAngle = Random.Range(0f, 360f);

        enemySpawnX = Mathf.Sin(enemySpawnAngle * 3.1415f / 180f) * enemySpawnRadius;
        enemySpawnY = Mathf.Cos(enemySpawnAngle * 3.1415f / 180f) * enemySpawnRadius;

        GameObject newWarrior = Instantiate(warriors[enemyType], new Vector3(enemySpawnX, enemySpawnY, 0f), transform.rotation);
        newWarrior.GetComponent<Warrior>().SetTargetDirection(enemySpawnAngle, enemySpawnX, enemySpawnY);
        newWarrior.GetComponent<Warrior>().warriorType = enemyType;
    }

    /// <summary>
    /// Restores normal time scale, which undoes the slow motion set when the decision panel opens,
    /// then places the survivor on the spawn circle the same way as SpawnEnemy.
    /// </summary>
    public void SpawnSurvivor()
    {
        Time.timeScale = 1f;
        enemySpawnAngle = Random.Range(0f, 360f);

        enemySpawnX = Mathf.Sin(enemySpawnAngle * 3.1415f / 180f) * enemySpawnRadius;
        enemySpawnY = Mathf.Cos(enemySpawnAngle * 3.1415f / 180f) * enemySpawnRadius;

        GameObject newSurvivor = Instantiate(survivorGameObject, new Vector3(enemySpawnX, enemySpawnY, 0f), transform.rotation);
        newSurvivor.GetComponent<Warrior>().SetTargetDirection(enemySpawnAngle, enemySpawnX, enemySpawnY);

    }

    /// <summary>
    /// The effect is destroyed after 0.6 s, however long its particles last.
    /// </summary>
    public void ReleaseParticles(Vector3 emitterPosition, int explosionIndex)
    {
        GameObject myParticleSystem = Instantiate(explosions[explosionIndex], emitterPosition, transform.rotation);
        myParticleSystem.GetComponent<ParticleSystem>().Play();
        Destroy(myParticleSystem.gameObject, 0.6f);
    }

    /// <summary>
    /// Every collider entering the trigger is destroyed, whatever its tag. Enemies start the
    /// failure path after a one-second delay, and survivors open the turret's decision panel and
    /// add to the count.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!isSiegeFailed)
        {
            if (other.tag == "Enemy")
            {
                // Further enemies arriving within that second each queue another EndActionPhase
                // call, which returns once the level has ended.
                Invoke("EndActionPhase", 1f);
            }

            if (other.tag == "Survivor")
            {
                myPlayersTurret.GetComponent<DiggingManager>().OpenDecisionMakingPanel();

                peopleSavedNumber++;
                peopleSavedNumberText.text = peopleSavedNumber.ToString();
            }
            Destroy(other.gameObject);
        }

    }

    /// <summary>
    /// Failure path. It awards collected currency but resets the saved count and does not add it to
    /// the meta total. It does nothing once the level has failed or been completed.
    /// </summary>
    public void EndActionPhase()
    {
        if (isSiegeFailed)
        {
            return;
        }
        Debug.Log("Siege Failed");
        // Failure clears the level's saved count, so none of it reaches the meta total.
        peopleSavedNumber = 0;
        peopleSavedNumberText.text = peopleSavedNumber.ToString();
        isSiegeFailed = true;
        myPlayersTurret.GetComponent<PlayersTurret>().isSiegeFailed = true;
        isNewGame = false;

        actionPhaseCurrencyCollected.text = " ";

        actionPhaseCurrencyCollected.gameObject.SetActive(false);
        pauseButton.gameObject.SetActive(false);
        missionAccomplishedPopUp.gameObject.SetActive(true);
        // Stops the launcher flight by clearing its flag and speed.
        GetComponent<TurretLauncher>().isLaunched = false;
        GetComponent<TurretLauncher>().flyingSpeed = 0f;

        myPlayersTurret.GetComponent<PlayersTurret>().hasTarget = false;

        // The reward is whatever DiggingManager collected before the level ended.
        currencyCollected = myPlayersTurret.GetComponent<DiggingManager>().resourceCollected;
        currencyObtainedText.text = currencyCollected.ToString();
        levelResultText.text = "LEVEL FAILED";
        bonusCurrencyForAdsText.text = string.Empty;
        
        myMetaGameManager.gameObject.GetComponent<MetaGameManager>().AddCurrency(currencyCollected);
        // isNewGame is saved as false, so the next Start reuses the stored enemy types.
        myMetaGameManager.GetComponent<MetaGameManager>().isNewGame = isNewGame;
        myMetaGameManager.GetComponent<MetaGameManager>().Save();
    }

    /// <summary>
    /// Success path. It has no isSiegeFailed check and finds the turret by its "Turret" tag, not
    /// through myPlayersTurret.
    /// </summary>
    public void CompleteTheMission()
    {
        Debug.Log("MissionAccomplished");
        missionAccomplishedPopUp.gameObject.SetActive(true);
        GetComponent<TurretLauncher>().isLaunched = false; //the launcher is switched off after the turret has been launched
        GetComponent<TurretLauncher>().flyingSpeed = 0f;

        GameObject taggedTurret = GameObject.FindWithTag("Turret");
        taggedTurret.GetComponent<PlayersTurret>().hasTarget = false;

        currencyCollected = taggedTurret.GetComponent<DiggingManager>().resourceCollected;
        currencyObtainedText.text = currencyCollected.ToString();
        levelResultText.text = "LEVEL COMPLETED";
        bonusCurrencyForAdsText.text = string.Empty;

        myMetaGameManager.gameObject.GetComponent<MetaGameManager>().AddCurrency(currencyCollected);
        // Only this path adds the saved people to the meta total.
        myMetaGameManager.gameObject.GetComponent<MetaGameManager>().peopleSaved += peopleSavedNumber;

        isSiegeFailed = true;
        taggedTurret.GetComponent<PlayersTurret>().isSiegeFailed = true;
        // Saving isNewGame and isNewMission as true makes the next Start draw a new lineup.
        isNewGame = true;

        myMetaGameManager.GetComponent<MetaGameManager>().isNewGame = isNewGame;
        myMetaGameManager.GetComponent<MetaGameManager>().isNewMission = isNewGame;

        myMetaGameManager.GetComponent<MetaGameManager>().Save();

        isNewGame = myMetaGameManager.GetComponent<MetaGameManager>().isNewGame;
        Debug.Log("isNewGame equals " + isNewGame);
        Debug.Log("MetagameManager says that isnewgame equals " + myMetaGameManager.GetComponent<MetaGameManager>().isNewGame);
        // The launcher activates its first child after launchingInvokeDelay, and the tagged turret
        // is destroyed one second from now.
        GetComponent<TurretLauncher>().LaunchTheTurretInvoked();
        Destroy(taggedTurret.gameObject, 1.0f);

    }

    /// <summary>
    /// Adds the collected currency a second time and saves, which doubles the level's reward.
    /// </summary>
    public void AddCurrencyForAds()
    {
        myMetaGameManager.gameObject.GetComponent<MetaGameManager>().AddCurrency(currencyCollected);
        myMetaGameManager.GetComponent<MetaGameManager>().Save();
    }

    /// <summary>
    /// Toggles between frozen time with the pause menu shown and normal speed with it hidden.
    /// </summary>
    public void PauseTheGame()
    {
        if (!isGamePaused)
        {
            Time.timeScale = 0f;
            pauseMenuPanel.gameObject.SetActive(true);
            isGamePaused = true;
        }
        else
        {
            Time.timeScale = 1.0f;
            pauseMenuPanel.gameObject.SetActive(false);
            isGamePaused = false;
        }
    }

    public void CloseBriefingPanel()
    {
        enemiesBriefingPanel.SetActive(false);
        tutorialText.SetActive(true);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// The phase advances 50 radians per scaled second, so the shake stops while time is paused. X
    /// and Y share one sine, giving a swing of ±0.4 degrees.
    /// </summary>
    public void DiggerShaking()
    {
        diggerShakingRotationArgument += Time.deltaTime * 50;
        diggerShakingRotationX = Mathf.Sin(diggerShakingRotationArgument) * 0.4f;
        diggerShakingRotationY = Mathf.Sin(diggerShakingRotationArgument) * 0.4f;

        // The shake is set around zero on x and y, and the digger keeps its z angle.
        transform.rotation = Quaternion.Euler(diggerShakingRotationX, diggerShakingRotationY, this.transform.eulerAngles.z);

    }



}
