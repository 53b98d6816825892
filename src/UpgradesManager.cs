/*
 * Builds the skill screen from MetaGameManager.currentMissionNumber: a skill button is shown only
 * once the mission number reaches that skill's unlock level, and MinesSpawner is enabled from
 * minesUnlockLevel on. Each public method is one skill choice: it changes stats on the
 * PlayersTurret or MinesSpawner of this same object, hides skillSelectionPanel and sets the time
 * scale back to 1. Most trade one stat for another, and because they scale the current values,
 * picking a skill again compounds it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradesManager : MonoBehaviour
{

    private Text skillDescription_1;
    private GameObject myPlayersTurret;

    public GameObject skillSelectionPanel; 
    public GameObject[] skillButtons;

    public bool[] skillsUnlocked;

    public int minesUnlockLevel = 5;


 

    // Start is called before the first frame update
    void Start()
    {
        GameObject myMetaGameManager = GameObject.FindGameObjectWithTag("MetaGameManager");

        // skillButtons needs at least as many entries as there are unlock levels.
        for (int i = 0; i < myMetaGameManager.GetComponent<MetaGameManager>().skillUnlockLevels.Length; i++)
        {
            // Example: with unlock levels {2, 4} and mission 3, the first button is shown and the
            // second is hidden.
            if (myMetaGameManager.GetComponent<MetaGameManager>().currentMissionNumber < myMetaGameManager.GetComponent<MetaGameManager>().skillUnlockLevels[i])
            {
                skillButtons[i].gameObject.SetActive(false);
            }

            else
            {
                skillButtons[i].gameObject.SetActive(true);
            }

        }

        // This only ever enables the spawner, so below the unlock level it stays as set in the
        // scene.
        if (myMetaGameManager.GetComponent<MetaGameManager>().currentMissionNumber >= minesUnlockLevel)
        {
            gameObject.GetComponent<MinesSpawner>().enabled = true;
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }


    /// <summary>
    /// Example: damage 10 and standing multiplier 1 become 7 and 1.4.
    /// </summary>
    public void StandingDamageBoost()
    {
        GetComponent<PlayersTurret>().standingDamageMultiplier *= 1.4f;
        GetComponent<PlayersTurret>().turretDamage *= 0.7f;
        skillSelectionPanel.gameObject.SetActive(false);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// A shorter cooldown means faster attacks: 1 s becomes 0.75 s, and damage 10 becomes 8.
    /// </summary>
    public void AtkSpdForDmg()
    {
        GetComponent<PlayersTurret>().attackCooldownInSeconds *= 0.75f;
        GetComponent<PlayersTurret>().turretDamage *= 0.8f;
        skillSelectionPanel.gameObject.SetActive(false);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Trades attack speed for range: a 1 s cooldown becomes 1.2 s, and radius 4 becomes 5.
    /// </summary>
    public void RangeForAtkSpd()
    {
        GetComponent<PlayersTurret>().attackCooldownInSeconds *= 1.2f;
        GetComponent<PlayersTurret>().attackRadius *= 1.25f;
        skillSelectionPanel.gameObject.SetActive(false);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// The percentage adds 0.1 per pick, while damage compounds down: 10 becomes 6, then 3.6.
    /// </summary>
    public void MaxHealthPercentageDMG()
    {
        GetComponent<PlayersTurret>().maxHealthPercentageDamage += 0.1f;
        GetComponent<PlayersTurret>().turretDamage *= 0.6f;
        skillSelectionPanel.gameObject.SetActive(false);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// The combo multiplier adds 0.1 per pick, and damage falls to 70 percent.
    /// </summary>
    public void DamageAccumulation()
    {
        GetComponent<PlayersTurret>().comboMultiplier += 0.1f;
        GetComponent<PlayersTurret>().turretDamage *= 0.7f;
        Time.timeScale = 1f;
        skillSelectionPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Refocusing multiplier falls to 80 percent, and the attack cooldown grows by a quarter.
    /// </summary>
    public void QuickRefocusing()
    {
        GetComponent<PlayersTurret>().attackCooldownInSeconds *= 1.25f;
        GetComponent<PlayersTurret>().refocusingMultiplier *= 0.8f;
        Time.timeScale = 1f;
        skillSelectionPanel.gameObject.SetActive(false);
    }


    /// <summary>
    /// Each pick halves damage and raises rangeInfluence by one whole step.
    /// </summary>
    public void DamageAlongRange()
    {
        GetComponent<PlayersTurret>().turretDamage *= 0.5f;
        GetComponent<PlayersTurret>().rangeInfluence += 1;
        Time.timeScale = 1f; 
        skillSelectionPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Damage 10 becomes 25, and radius 4 becomes 2.8.
    /// </summary>
    public void DamageForRange()
    {
        GetComponent<PlayersTurret>().turretDamage *= 2.5f;
        GetComponent<PlayersTurret>().attackRadius *= 0.7f;
        Time.timeScale = 1f;
        skillSelectionPanel.gameObject.SetActive(false);
    }


    /// <summary>
    /// Two picks leave damage at a quarter while the standing multiplier rises fourfold.
    /// </summary>
    public void MovementForDmg()
    {
        GetComponent<PlayersTurret>().rotationSpeed *= 1.25f;
        GetComponent<PlayersTurret>().standingDamageMultiplier *= 2f;
        GetComponent<PlayersTurret>().turretDamage *= 0.5f;
        Time.timeScale = 1f;
        skillSelectionPanel.gameObject.SetActive(false);

    }

    /// <summary>
    /// Mines come 15 percent more often, and each one deals 10 percent less damage.
    /// </summary>
    public void MinesCooldown()
    {
        gameObject.GetComponent<MinesSpawner>().mineSpawnCooldown *= 0.85f;
        gameObject.GetComponent<MinesSpawner>().mineDamage *= 0.9f;
        Time.timeScale = 1f;
        skillSelectionPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// A 2 s spawn cooldown becomes 8 s, and damage 3 becomes 15.
    /// </summary>
    public void MinesDmg()
    {
        gameObject.GetComponent<MinesSpawner>().mineSpawnCooldown *= 4f;
        gameObject.GetComponent<MinesSpawner>().mineDamage *= 5f;
        Time.timeScale = 1f;
        skillSelectionPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Mine slow grows by 30 percent, and mines come 10 percent less often.
    /// </summary>
    public void MinesSlow()
    {
        gameObject.GetComponent<MinesSpawner>().mineSpawnCooldown *= 1.1f;
        gameObject.GetComponent<MinesSpawner>().mineSlow *= 1.3f;
        Time.timeScale = 1f;
        skillSelectionPanel.gameObject.SetActive(false);
    }

}
