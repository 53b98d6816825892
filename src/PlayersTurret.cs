/*
 * Controls the player's turret. Each frame, touches that begin start a 90-degree rotation step
 * around the world origin. Unless the siege has failed, the turret fires at its target when it has
 * one, the cooldown is over and the target is within attackRadius; in every other case it searches
 * for the nearest enemy in range. AttackTarget builds the damage from base damage, a share of the
 * target's max health, the standing bonus, the combo power and a range factor, then plays the
 * sound, draws the shot and prints the number. RegeneratingWarrior clears hasTarget and
 * comboCounter when it dies and passes its XP to AddXP.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayersTurret : MonoBehaviour
{
    public bool hasTarget;
    GameObject[] targetsList;
    public GameObject[] turretPositions;
    GameObject currentTarget;
    /// <summary>
    /// Consecutive hits, used as the exponent of comboMultiplier; a dying RegeneratingWarrior
    /// resets it to 0.
    /// </summary>
    public float comboCounter;
    float realDamage;
    float distanceToCurrentEnemy;
    float distanceToCurrentTarget;
    public float turretDamage = 10f;
    public float comboMultiplier = 1f;
    /// <summary>
    /// Applied only while the turret is not rotating.
    /// </summary>
    public float standingDamageMultiplier = 1.3f;
    public float attackRadius = 1f;
    /// <summary>
    /// Exponent applied to the distance over referenceDistance; at the default 0 the range factor
    /// is 1 at any distance.
    /// </summary>
    public float rangeInfluence;
    public float rangeCoefficient = 1f;
    public float referenceDistance = 0.6f;
    public float timeStampAttack;
    public float attackCooldownInSeconds = 0.5f;
    public bool isRefocusing = false;
    bool isMoving;
    public GameObject textDamagePrefab;
    public GameObject textXPPrefab;
    public GameObject damageTextCanvasGameObject;
    public Camera myCamera;
    public float textOffset;
    public float xpCollected;
    public float nextLevelRequirement = 500f;
    public float xpToPrint;
    public Text xpCollectedText;
    public GameObject xpBar;
    public GameObject skillSelectionPanel;
    public float shotLineWidthStart = 0.07f;
    public float shotLineWidthEnd = 0.1f;
    public GameObject tutorialText;
    public float maxHealthPercentageDamage;
    public int nextPositionIndex = 1;
    public bool isSiegeFailed;

    public GameObject mySiegeManager;
    public int explosionIndex;

    public GameObject[] ShotLightPrefab;


    public Material shotLineMaterial;
    public Vector3 lightPositionOffset = new Vector3(0f, 0f, -0.7f);

    /// <summary>
    /// Degrees still to turn in the current rotation step; it goes back to 90 when a step ends.
    /// </summary>
    public float angleLeft = 90;
    public float rotationSpeed = 20;

    public AudioClip attackSound;
    public AudioClip movementSound;
    public bool isPlayingMovementSound;

    public GameObject turMovementButton;
    public GameObject tapFeedbackCircle;
    public GameObject myTextCanvasGameObject;

    /// <summary>
    /// RefocusTheTurret copies this into refocusingAppliedMultiplier, which stretches only the next
    /// cooldown and is then reset to 1.
    /// </summary>
    public float refocusingMultiplier = 1f;
    public float refocusingAppliedMultiplier = 1f;

    // Start is called before the first frame update
    void Start()
    {
        timeStampAttack = Time.time + attackCooldownInSeconds;
        xpCollectedText.text = "XP: " + xpCollected.ToString() + "/" + nextLevelRequirement.ToString();
        comboCounter = 0f;
        mySiegeManager = GameObject.FindWithTag("SiegeManager");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount > 0)
        {
            // A tap during a step sets isMoving again but adds nothing to angleLeft, so taps made
            // while turning do not queue extra turns.
            for (int i = 0; i < Input.touchCount; i++)
            {
                Debug.Log("Entered touch cycle");
                if(Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    Debug.Log("Touch Caught!");
                    RotateTurret();
                    DrawAFeedbackCircle(Input.GetTouch(i).position.x, Input.GetTouch(i).position.y);
                    tutorialText.gameObject.SetActive(false);
                }
            }
        }


        if (isMoving == true)
        {
            // The last frame of a step turns exactly the remaining angle, so each step totals 90
            // degrees. At speed 20 and a 0.1 s frame, 2 degrees are used per frame until less than
            // 2 remain.
            if (rotationSpeed * Time.deltaTime > angleLeft)
            {
                transform.RotateAround(Vector3.zero, Vector3.forward, angleLeft);
                angleLeft = 90;
                isMoving = false;
                isPlayingMovementSound = false;
            } else {   
                transform.RotateAround(Vector3.zero, Vector3.forward, rotationSpeed * Time.deltaTime);
                angleLeft = angleLeft - rotationSpeed * Time.deltaTime;
            }
        }

        if (isSiegeFailed == false)
        {
            // When the cooldown is not over, FindTarget runs every frame even while a target is
            // held, and it may switch to a closer enemy.
            if (hasTarget == true && timeStampAttack <= Time.time)
                {
                // AttackTarget's range coefficient also reads this distance, so it has to be set
                // before that call.
                distanceToCurrentTarget = Vector3.Distance(currentTarget.transform.position , transform.position);
                    if (distanceToCurrentTarget <= attackRadius)
                    {
                        AttackTarget();
                    }
                    else
                    {
                        FindTarget();
                    }
                }
                else
                {
                FindTarget();
                }
        }
    }

    void AttackTarget()
    {
        // A distance of 0.3 with reference 0.6 and influence 1 gives 0.5, which halves the damage.
        rangeCoefficient = Mathf.Pow((distanceToCurrentTarget/referenceDistance), rangeInfluence);

        if (isMoving == true)
        {
            // With base 10, max health 100, share 0.05, a combo multiplier of 1.1 and 2 hits: (10
            // + 5) * 1.21 = 18.15, rounded to 18. The standing branch multiplies by 1.3 as well,
            // giving 23.595, rounded to 24.
            realDamage = Mathf.Round((turretDamage + currentTarget.GetComponent<Warrior>().enemyMaxHealth * maxHealthPercentageDamage) * Mathf.Pow(comboMultiplier,comboCounter) * rangeCoefficient);
        } else
        {
            realDamage = Mathf.Round((turretDamage  + currentTarget.GetComponent<Warrior>().enemyMaxHealth * maxHealthPercentageDamage) * standingDamageMultiplier * Mathf.Pow(comboMultiplier,comboCounter) * rangeCoefficient);
        }


        // One random index both picks the shot light prefab and is passed to TakeDamage, so the
        // two share the same index.
        explosionIndex = Random.Range(0, ShotLightPrefab.Length);
        
        currentTarget.GetComponent<Warrior>().TakeDamage(realDamage, explosionIndex);

        AudioSource.PlayClipAtPoint(attackSound, transform.position);

        // When the count starts from 0 or more, it is positive after the increment, which clears
        // isRefocusing.
        comboCounter = comboCounter + 1;
        if (comboCounter > 0f)
        {
            isRefocusing = false;
        }
        
        DrawShotLine(explosionIndex);

        PrintDamageText(realDamage, currentTarget);      
        // Refocus stretches only this cooldown: with 0.5 s and a multiplier of 2 the next shot
        // waits 1 s, and the multiplier then returns to 1.
        timeStampAttack = Time.time + attackCooldownInSeconds * refocusingAppliedMultiplier;

        refocusingAppliedMultiplier = 1f;
    }

    public void RefocusTheTurret()
    {
        refocusingAppliedMultiplier = refocusingMultiplier;
    }

    void FindTarget()
    {
        targetsList = GameObject.FindGameObjectsWithTag ("Enemy");
        var targetsLength = targetsList.Length;
        // The attackRadius test means only enemies in range count. If none are in range,
        // currentTarget and hasTarget keep their earlier values.
        float minDistance = 1000f;
        for (int i = 0 ; i < targetsLength; i++)
        {
            distanceToCurrentEnemy = Vector3.Distance(targetsList[i].transform.position , transform.position);
            if (distanceToCurrentEnemy < minDistance && distanceToCurrentEnemy < attackRadius)
            {

                minDistance = Vector3.Distance(targetsList[i].transform.position , transform.position);
                currentTarget = targetsList[i];
                hasTarget = true;

            }
        }

        // The array entries are cleared after the scan; the next call fetches a new array.
        for (int i = 0 ; i < targetsLength; i++)
        {
            targetsList[i] = null;
        }
    }


    public void RotateTurret()
    {

        // Dropping the target makes the next Update search again instead of firing at the old
        // target.
        hasTarget = false;

        // isPlayingMovementSound is cleared only when a step finishes, so the sound plays once per
        // step however many taps arrive.
        if (isPlayingMovementSound == false)
        { 
            AudioSource.PlayClipAtPoint(movementSound, transform.position);
            isPlayingMovementSound = true;
        }
        isMoving = true;
    }

    public void DrawAFeedbackCircle(float circleSpawnPosX, float circleSpawnPosY)
    {
        // The touch coordinates are screen pixels and are used directly as the circle's position
        // under the text canvas. The z value comes from the movement button.
        Vector3 circleSpawnPosition = new Vector3(circleSpawnPosX, circleSpawnPosY, turMovementButton.transform.position.z);
        var myCircle = Instantiate(tapFeedbackCircle, circleSpawnPosition, Quaternion.identity);
        myCircle.transform.SetParent(myTextCanvasGameObject.transform);

        Destroy(myCircle.gameObject, 4f);
    }

    void DrawShotLine(int explosionIndex)
    {
        var myShotLine = new GameObject("ShotLine").AddComponent<LineRenderer>();
        myShotLine.sortingLayerName = "TurretShotline";
        myShotLine.material = shotLineMaterial;
        // The end point sits 0.3 lower on z than the enemy; x and y match the enemy.
        Vector3 enemyPos = new Vector3(currentTarget.transform.position.x, currentTarget.transform.position.y, currentTarget.transform.position.z - 0.3f);
        myShotLine.SetPosition(0, transform.position);
        myShotLine.SetPosition(1, enemyPos);
        
        var myDestructionLight = Instantiate(ShotLightPrefab[explosionIndex], currentTarget.transform.position + lightPositionOffset, Quaternion.identity);

        //line drawing
        myShotLine.SetWidth(shotLineWidthStart,shotLineWidthEnd);

        // The line lasts 0.08 s and the light 0.15 s, so each shot shows only a brief flash.
        Destroy(myShotLine.gameObject, 0.08f);
        Destroy(myDestructionLight.gameObject, 0.15f);
    }

    public void PrintDamageText(float damageToPrint, GameObject attackedEnemy)
    {
        //offset the position
        textOffset = Random.Range(-18, 18);
        // The world position is converted to screen pixels for the canvas. Random.Range with ints
        // excludes the maximum, so the x offset is -18 to 17.
        Vector3 textSpawnPosition = new Vector3((myCamera.WorldToScreenPoint(attackedEnemy.transform.position).x + textOffset), myCamera.WorldToScreenPoint(attackedEnemy.transform.position).y, 0);

        //inst damage
        var mytextDamage = Instantiate(textDamagePrefab, textSpawnPosition ,Quaternion.identity);
        mytextDamage.transform.SetParent(damageTextCanvasGameObject.transform);
        mytextDamage.GetComponentInChildren<Text>().text = damageToPrint.ToString();
        Destroy(mytextDamage.gameObject, 1f);
    }

    public void PrintXPText(float xpToPrint, GameObject killedEnemy)
    {
        // The text is placed 10 pixels below the enemy's screen position and is not offset at
        // random.
        Vector3 textXPSpawnPosition = new Vector3(myCamera.WorldToScreenPoint(killedEnemy.transform.position).x, myCamera.WorldToScreenPoint(killedEnemy.transform.position).y - 10f, 0);

        var mytextXP = Instantiate(textXPPrefab, textXPSpawnPosition, Quaternion.identity);
        mytextXP.transform.SetParent(damageTextCanvasGameObject.transform);
        mytextXP.GetComponentInChildren<Text>().text = "+" + xpToPrint.ToString() + " XP";
        Destroy(mytextXP.gameObject, 1.2f);
    }

    public void PrintRotationText(float textSpawnPosX, float textSpawnPosY)
    {
        Vector3 textXPSpawnPosition = new Vector3(textSpawnPosX, textSpawnPosY, 0);

        var mytextXP = Instantiate(textXPPrefab, textXPSpawnPosition, Quaternion.identity);
        mytextXP.transform.SetParent(damageTextCanvasGameObject.transform);
        // Shows the xpToPrint field, not a parameter, at the given screen position.
        mytextXP.GetComponentInChildren<Text>().text = xpToPrint.ToString();
        Destroy(mytextXP.gameObject, 1.2f);
    }

    public void AddXP(float xpReward)
    {
        xpCollected = xpCollected + xpReward;
        // Only one level is taken per call. Gaining 1500 from 0 with 500 required leaves 1000
        // against a new requirement of 750; the panel opens again only on a later call.
        if (xpCollected >= nextLevelRequirement)
        {
            skillSelectionPanel.gameObject.SetActive(true);
            // Time runs at a tenth of normal speed from here; ScenesManager.ToUpgrades sets it
            // back to 1.
            Time.timeScale = 0.1f;

            xpCollected = xpCollected - nextLevelRequirement;
            nextLevelRequirement = Mathf.Round(nextLevelRequirement * 1.5f);
        }
        xpCollectedText.text = "XP: " + xpCollected.ToString() + "/" + nextLevelRequirement.ToString();
        // The bar gets the new requirement and the carried-over XP, so after a level-up it starts
        // from the leftover amount.
        xpBar.GetComponent<ProgressBarMover>().SetBarPosition(nextLevelRequirement, xpCollected);
    }
}
