/*
 * Defines an enemy that walks straight from a start point with a wobble and, when isRegenerating
 * is set, regrows every regenerationCooldown seconds, gaining health and size but losing speed.
 * SetTargetDirection stores the start position and heading that MoveToTarget advances each physics
 * step; without that call the enemy starts from (0, 0). On death, TakeDamage clears the turret's
 * target and combo, grants base plus bonus XP and destroys the enemy.
 */
using UnityEngine;

public class RegeneratingWarrior : MonoBehaviour
{
    public float enemyMaxHealth = 10f;
    public float enemyCurrentHealth;
    public float regenerationCooldown = 5f;
    public float timeStampRegeneration;
    public float enemyHealthGrowth = 30f;
    public float movementSpeed = 0.1f;
    public float movementSpeedReduction = 0.9f;
    public float targetDirection;
    float enemyCurPosX;
    float enemyCurPosY;
    public float xpReward = 10f;
    float bonusXPReward;

    public int warriorType;
    public float enemyFunnyRotationX;
    public float enemyFunnyRotationY;
    public float enemyFunnyRotationArgument;

    public bool isRegenerating;


    // Start is called before the first frame update
    void Start()
    {
        timeStampRegeneration = Time.time + regenerationCooldown;

        GameObject myMetaGameManager = GameObject.FindGameObjectWithTag("MetaGameManager");
        // warriorType is used as an index here, so it must be valid for the manager's
        // upgradesValuesToBeUsed array.
        bonusXPReward = myMetaGameManager.GetComponent<MetaGameManager>().upgradesValuesToBeUsed[warriorType];

        enemyCurrentHealth = enemyMaxHealth;

        enemyFunnyRotationArgument = 0;

    }

    // Update is called once per frame
    void Update()
    {
        if (isRegenerating == true && Time.time > timeStampRegeneration)
        {
            Regenerate();
        }
    }

    void FixedUpdate()
    {
        MoveToTarget();
    }

    public void SetTargetDirection(float targetAngle, float enemySpawnX, float enemySpawnY)
    {
        // The heading is the given angle turned by 180 degrees and kept within 0..360, so 270
        // becomes 90.
        targetDirection = targetAngle + 180;
        if (targetDirection >= 360)
        {
            targetDirection = targetDirection - 360;
        }
        
        Debug.Log(targetDirection.ToString());

        // Quaternion x/y/z components, not Euler angles, are passed here; MoveToTarget then sets
        // the facing from targetDirection alone.
        transform.rotation = Quaternion.Euler(transform.rotation.x, transform.rotation.y, transform.rotation.z - targetDirection);
        
        enemyCurPosX = enemySpawnX;
        enemyCurPosY = enemySpawnY;
    }
    
    public void MoveToTarget()
    {
        // This uses the same convention as the heading, sin for x and cos for y, so 0 degrees
        // moves along +y and 90 along +x. The position is advanced from the stored values, not
        // read back from the transform.
        enemyCurPosX = enemyCurPosX + (Mathf.Sin(targetDirection * 3.1415f/180f) * movementSpeed * Time.deltaTime);
        enemyCurPosY = enemyCurPosY + (Mathf.Cos(targetDirection * 3.1415f/180f) * movementSpeed * Time.deltaTime);

        gameObject.transform.position = new Vector3(enemyCurPosX, enemyCurPosY, 0);

        // The wobble phase grows with the distance travelled, so a slower enemy rocks more slowly.
        // The x tilt runs at twice the frequency of y, and each reaches at most 1.5 degrees.
        enemyFunnyRotationArgument = enemyFunnyRotationArgument + movementSpeed * Time.deltaTime * 50;
        enemyFunnyRotationX = Mathf.Sin(enemyFunnyRotationArgument * 2f) * 1.5f;
        enemyFunnyRotationY = Mathf.Sin(enemyFunnyRotationArgument) * 1.5f;

        transform.rotation = Quaternion.Euler(enemyFunnyRotationX, enemyFunnyRotationY, -targetDirection);
    }

    public void Regenerate()
    {
        enemyCurrentHealth = enemyCurrentHealth + enemyHealthGrowth;
        // By default each regeneration multiplies the speed by 0.9, so after three the enemy moves
        // at about 0.73 of its starting speed.
        movementSpeed = movementSpeed*movementSpeedReduction;
        var childObj = gameObject.transform.GetChild(0).gameObject;
        // Scale factor is relative to the health before the growth, so the sprite stays at the
        // square root of health: from 10 to 40 health the sprite doubles in size.
        var spriteScale = Mathf.Sqrt(Mathf.Abs(enemyCurrentHealth / (enemyCurrentHealth - enemyHealthGrowth)));
        childObj.transform.localScale = new Vector3(childObj.transform.localScale.x * spriteScale, childObj.transform.localScale.y * spriteScale, childObj.transform.localScale.z);

        // The health after growth becomes the new maximum even after damage: with growth 30, 6 of
        // 10 becomes 36 of 36.
        enemyMaxHealth = enemyCurrentHealth;
        timeStampRegeneration = Time.time + regenerationCooldown;
    }

    public void TakeDamage(float damageDone)
    {
        enemyCurrentHealth = enemyCurrentHealth - damageDone;
        // Shrinks by the square root of the fraction this hit leaves, so after repeated hits the
        // scale still follows the health ratio.
        float spriteScale = Mathf.Sqrt(Mathf.Abs(enemyCurrentHealth / (enemyCurrentHealth + damageDone)));

        var childObj = gameObject.transform.GetChild(0).gameObject;
        childObj.transform.localScale = new Vector3(childObj.transform.localScale.x * spriteScale, childObj.transform.localScale.y * spriteScale, childObj.transform.localScale.z);
        // The test is below 1, not at 0, so an enemy left with 0.5 health dies.
        if (enemyCurrentHealth < 1)
        {
            GameObject myTurret = GameObject.FindWithTag("Turret");
            // Clearing the turret's target and combo makes its next Update search again, and the
            // combo starts over from 0.
            myTurret.GetComponent<PlayersTurret>().hasTarget = false;
            myTurret.GetComponent<PlayersTurret>().comboCounter = 0f;
            myTurret.GetComponent<PlayersTurret>().AddXP(xpReward + bonusXPReward);
            myTurret.GetComponent<PlayersTurret>().PrintXPText(xpReward + bonusXPReward, gameObject);

            Destroy(gameObject);
        }
    }
}
