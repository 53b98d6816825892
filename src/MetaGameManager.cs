/*
 * Holds the player's progress in one object that outlives scene loads, and mirrors that progress
 * to a binary save file. Awake keeps the first instance as the static instance, marks it to
 * survive scene changes and fills it from the save file; later copies destroy themselves, so a
 * session works on the data loaded once. AddCurrency and direct writes to the public fields change
 * memory only. Nothing reaches the file until Save is called.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

// keeps the player's progress across scenes and writes it to the save file
public class MetaGameManager : MonoBehaviour
{
    public static MetaGameManager instance;

    public float currencyObtained;
    public int enemyType1;
    public int enemyType2;
    // no lineup was played before the first level, so any lineup differs from this one
    public int previousEnemiesLineup = -1;
    /// <summary>
    /// Save and Load index slots 0 to 9, so these arrays must keep at least ten entries; Load fills
    /// them in place rather than replacing them.
    /// </summary>
    public int[] upgradesLevels = new int[10];
    public float[] upgradesValuesToBeUsed = new float[10];
    public int currentMissionNumber;
    public int currentMissionMaterial;
    /// <summary>
    /// The new-game mission goal, which stays when there is no save file.
    /// </summary>
    public float currentMissionObjective = 100f;
    public bool isNewGame = true;
    public bool isNewMission = true;
    public int peopleSaved;

    /// <summary>
    /// Scene settings rather than progress, so they are not saved; Scenes.MainMenu gives 30 ground
    /// materials and 12 skill unlock levels.
    /// </summary>
    public Material[] missionGroundMaterials;
    public int[] skillUnlockLevels;

    void Awake()
    {
        // only the first copy stays, for the whole session
        if (instance == null)
        {
            // DontDestroyOnLoad keeps this object when a scene load destroys root objects. Load
            // runs here in Awake, so scripts that read instance in their Start see the loaded
            // values.
            instance = this;
            DontDestroyOnLoad(gameObject);
            Load();
        }
        else if (instance != this)
        {
            // A copy made by a later menu load destroys itself, and the first instance's data is
            // kept.
            Destroy(gameObject);
        }
    }

    public void AddCurrency(float currency)
    {
        currencyObtained += currency;
    }

    public void Save()
    {
        // Every field is copied one by one. A new field has to be added both here and in Load, in
        // matching slots, or it is lost between sessions.
        PlayerData data = new PlayerData();
        data.currencyObtainedSaved = currencyObtained;
        data.enemyType1Saved = enemyType1;
        data.enemyType2Saved = enemyType2;
        data.previousEnemiesLineupSaved = previousEnemiesLineup;
        data.upgradeOneLevelSaved = upgradesLevels[0];
        data.upgradeTwoLevelSaved = upgradesLevels[1];
        data.upgradeThreeLevelSaved = upgradesLevels[2];
        data.upgradeFourLevelSaved = upgradesLevels[3];
        data.upgradeFiveLevelSaved = upgradesLevels[4];
        data.upgradeSixLevelSaved = upgradesLevels[5];
        data.upgradeSevenLevelSaved = upgradesLevels[6];
        data.upgradeEightLevelSaved = upgradesLevels[7];
        data.upgradeNineLevelSaved = upgradesLevels[8];
        data.upgradeTenLevelSaved = upgradesLevels[9];
        data.upgradeToBeUsedOneLevelSaved = upgradesValuesToBeUsed[0];
        data.upgradeToBeUsedTwoLevelSaved = upgradesValuesToBeUsed[1];
        data.upgradeToBeUsedThreeLevelSaved = upgradesValuesToBeUsed[2];
        data.upgradeToBeUsedFourLevelSaved = upgradesValuesToBeUsed[3];
        data.upgradeToBeUsedFiveLevelSaved = upgradesValuesToBeUsed[4];
        data.upgradeToBeUsedSixLevelSaved = upgradesValuesToBeUsed[5];
        data.upgradeToBeUsedSevenLevelSaved = upgradesValuesToBeUsed[6];
        data.upgradeToBeUsedEightLevelSaved = upgradesValuesToBeUsed[7];
        data.upgradeToBeUsedNineLevelSaved = upgradesValuesToBeUsed[8];
        data.upgradeToBeUsedTenLevelSaved = upgradesValuesToBeUsed[9];
        data.currentMissionNumberSaved = currentMissionNumber;
        data.currentMissionMaterialSaved = currentMissionMaterial;
        data.currentMissionObjectiveSaved = currentMissionObjective;
        data.isNewGameSaved = isNewGame;
        data.isNewMissionSaved = isNewMission;
        data.peopleSavedSaved = peopleSaved;

        // File.Create overwrites any earlier save, and the using block closes the file even when
        // serializing throws.
        using (FileStream file = File.Create(Application.persistentDataPath + "/playerInfo.dat"))
        {
            new BinaryFormatter().Serialize(file, data);
        }
    }

    // without a save file the new-game values stay
    public void Load()
    {
        if (!File.Exists(Application.persistentDataPath + "/playerInfo.dat"))
        {
            return;
        }
        PlayerData data;
        using (FileStream file = File.Open(Application.persistentDataPath + "/playerInfo.dat", FileMode.Open))
        {
            // The file must hold a PlayerData written by Save; the cast throws on any other type.
            data = (PlayerData)new BinaryFormatter().Deserialize(file);
        }
        currencyObtained = data.currencyObtainedSaved;
        enemyType1 = data.enemyType1Saved;
        enemyType2 = data.enemyType2Saved;
        previousEnemiesLineup = data.previousEnemiesLineupSaved;
        upgradesLevels[0] = data.upgradeOneLevelSaved;
        upgradesLevels[1] = data.upgradeTwoLevelSaved;
        upgradesLevels[2] = data.upgradeThreeLevelSaved;
        upgradesLevels[3] = data.upgradeFourLevelSaved;
        upgradesLevels[4] = data.upgradeFiveLevelSaved;
        upgradesLevels[5] = data.upgradeSixLevelSaved;
        upgradesLevels[6] = data.upgradeSevenLevelSaved;
        upgradesLevels[7] = data.upgradeEightLevelSaved;
        upgradesLevels[8] = data.upgradeNineLevelSaved;
        upgradesLevels[9] = data.upgradeTenLevelSaved;
        upgradesValuesToBeUsed[0] = data.upgradeToBeUsedOneLevelSaved;
        upgradesValuesToBeUsed[1] = data.upgradeToBeUsedTwoLevelSaved;
        upgradesValuesToBeUsed[2] = data.upgradeToBeUsedThreeLevelSaved;
        upgradesValuesToBeUsed[3] = data.upgradeToBeUsedFourLevelSaved;
        upgradesValuesToBeUsed[4] = data.upgradeToBeUsedFiveLevelSaved;
        upgradesValuesToBeUsed[5] = data.upgradeToBeUsedSixLevelSaved;
        upgradesValuesToBeUsed[6] = data.upgradeToBeUsedSevenLevelSaved;
        upgradesValuesToBeUsed[7] = data.upgradeToBeUsedEightLevelSaved;
        upgradesValuesToBeUsed[8] = data.upgradeToBeUsedNineLevelSaved;
        upgradesValuesToBeUsed[9] = data.upgradeToBeUsedTenLevelSaved;
        currentMissionNumber = data.currentMissionNumberSaved;
        currentMissionMaterial = data.currentMissionMaterialSaved;
        currentMissionObjective = data.currentMissionObjectiveSaved;
        isNewGame = data.isNewGameSaved;
        isNewMission = data.isNewMissionSaved;
        peopleSaved = data.peopleSavedSaved;
    }
}
