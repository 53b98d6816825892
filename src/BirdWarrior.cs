using UnityEngine;

/// <summary>
/// Enemy that faces the center, drifts by its own offset from the origin and orbits the origin each
/// frame.
/// </summary>
public class BirdWarrior : MonoBehaviour
{
    public float enemyMaxHealth = 10f;
    public float enemyCurrentHealth;
    public float movementSpeed = .01f;
    public float xpReward = 10f;
    public float rotationSpeed = 2f;
    public float targetDirection;
    private float enemyCurPosX;
    private float enemyCurPosY;
    private float bonusXPReward;
    public int warriorType;
    public float enemyFunnyRotationX;
    public float enemyFunnyRotationY;
    public float enemyFunnyRotationArgument;

    public GameObject mySiegeManager;

    void Start()
    {
        GameObject myMetaGameManager = GameObject.FindGameObjectWithTag("MetaGameManager");
        // Extra XP per kill comes from the persistent upgrade values, indexed by warriorType, so
        // warriorType must be a valid upgrade index.
        bonusXPReward = myMetaGameManager.GetComponent<MetaGameManager>().upgradesValuesToBeUsed[warriorType];
        enemyCurrentHealth = enemyMaxHealth;
        enemyFunnyRotationArgument = 0f;
    }

    void Update()
    {
        // keep the same position update as it is the same for all bird warriors: move them towards the center by getting the difference between the scene point and the position of the enemy, multiply by time and speed

        // work on direction positions :
        Vector3 difference = Vector3.zero - transform.position;
        // Atan2 gives the angle toward the origin; subtracting 90 degrees makes the sprite's up
        // axis point at it.
        float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg - 90f;
        transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, rotationZ));

        // Translate is in local space after the rotation above, and the step grows with distance
        // from the origin.
        transform.Translate((transform.position - Vector3.zero) * Time.deltaTime * movementSpeed);
        transform.RotateAround(Vector3.zero, Vector3.forward, rotationSpeed * Time.deltaTime);
    }

    public void SetTargetDirection(float targetAngle, float enemySpawnX, float enemySpawnY)
    {
        // Adding 180 reverses the angle, e.g. 200 becomes 380; only results of 360 or more change
        // the rotation.
        targetDirection = targetAngle + 180;
        if (targetDirection >= 360f)
        {
            transform.rotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z - targetDirection);
        }
    }

    public void TakeDamage(float damageDone)
    {
        enemyCurrentHealth -= damageDone;
        // Square root of the fraction this hit leaves, e.g. 10 down to 2.5 health gives 0.5; Abs
        // keeps overkill from producing NaN.
        float spriteScale = Mathf.Sqrt(Mathf.Abs(enemyCurrentHealth / (enemyCurrentHealth + damageDone)));
        GameObject damagedEnemy = gameObject.transform.GetChild(0).gameObject;
        // The child shrinks multiplicatively, so after several hits its scale follows the health
        // ratio.
        damagedEnemy.transform.localScale = new Vector3(damagedEnemy.transform.localScale.x * spriteScale, damagedEnemy.transform.localScale.y * spriteScale, damagedEnemy.transform.localScale.z);
        // Health below 1 counts as dead, so fractional remainders under 1 also kill.
        if (enemyCurrentHealth < 1)
        {
            GameObject myTurretToTurnOff = GameObject.FindWithTag("Turret");
            myTurretToTurnOff.GetComponent<PlayersTurret>().hasTarget = false;
            myTurretToTurnOff.GetComponent<PlayersTurret>().comboCounter = 0;
            myTurretToTurnOff.GetComponent<PlayersTurret>().AddXP(xpReward + bonusXPReward);
            Destroy(gameObject);
        }
    }
}
