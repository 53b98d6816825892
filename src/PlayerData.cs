/*
 * Serializable record of one player profile's saved values: currency, two enemy type ints and a
 * lineup, ten upgrade levels with ten float counterparts, mission number, material and objective,
 * new-game and new-mission flags, and people saved.
 */
using UnityEngine;

//the player profile data that is written to and read from the save file
[System.Serializable]
internal class PlayerData
{
    public float currencyObtainedSaved;
    public int enemyType1Saved;
    public int enemyType2Saved;
    public int previousEnemiesLineupSaved;
    /// <summary>
    /// Ten integer levels, numbered one to ten, one for each upgrade line.
    /// </summary>
    public int upgradeOneLevelSaved;
    public int upgradeTwoLevelSaved;
    public int upgradeThreeLevelSaved;
    public int upgradeFourLevelSaved;
    public int upgradeFiveLevelSaved;
    public int upgradeSixLevelSaved;
    public int upgradeSevenLevelSaved;
    public int upgradeEightLevelSaved;
    public int upgradeNineLevelSaved;
    public int upgradeTenLevelSaved;
    /// <summary>
    /// Float counterparts of the ten levels, one per line, kept apart from the integer counts.
    /// </summary>
    public float upgradeToBeUsedOneLevelSaved;
    public float upgradeToBeUsedTwoLevelSaved;
    public float upgradeToBeUsedThreeLevelSaved;
    public float upgradeToBeUsedFourLevelSaved;
    public float upgradeToBeUsedFiveLevelSaved;
    public float upgradeToBeUsedSixLevelSaved;
    public float upgradeToBeUsedSevenLevelSaved;
    public float upgradeToBeUsedEightLevelSaved;
    public float upgradeToBeUsedNineLevelSaved;
    public float upgradeToBeUsedTenLevelSaved;
    public int currentMissionNumberSaved;
    public int currentMissionMaterialSaved;
    public float currentMissionObjectiveSaved;
    public bool isNewGameSaved;
    public bool isNewMissionSaved;
    public int peopleSavedSaved;
}
