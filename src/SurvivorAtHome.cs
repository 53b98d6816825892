using UnityEngine;

/// <summary>
/// Survivor unit that wobbles in place, facing targetDirection, and shows speech text from its
/// first quote.
/// </summary>
public class SurvivorAtHome : MonoBehaviour
    {

    public float enemyCurrentHealth;
    public float enemyMaxHealth = 10f;
    public float enemyNewHealth; // the new health of enemy after being damaged



    public float movementSpeed = 0.1f;
    public float targetDirection; //the final direction that the enemy will be moving to


    private float enemyCurPosX;
    private float enemyCurPosY; //the enemy's current position



    public float xpReward = 10f;
    private float bonusXPReward;

    public int warriorType;

    public float regenerationCooldown = 5f;
    public float enemyHealthGrowth = 30f;
    public float enemyFunnyRotationX;
    public float enemyFunnyRotationY;
    public float enemyFunnyRotationArgument;


    public bool isRegenerating;
    public bool isJumping;

    public float timeStampRegeneration;
    public float movementSpeedReduction = 0.9f;
    public float movementSpeedChangeOnHit = 1f;
    public float jumpingLength = 1f;
    private float healthScaler;

    public bool isTalking;

    public string[] unitQuotes;
    public GameObject unitSpeechTextPrefab;
    public GameObject speechCanvasGameObject;

    public Canvas speechCanvas;
    public float speechTimeStamp;
    public float speechCooldown;

    public float textOffset;

    public Camera myCamera;

    public Material enemyMaterial;
    public Material enemyHitMaterial;




    // Start is called before the first frame update
    void Start()
    {       
        myCamera = Camera.main;

        speechCanvasGameObject = GameObject.FindGameObjectWithTag("DamageCanvas");
        // The first phrase comes one cooldown after spawning.
        speechTimeStamp = Time.time + speechCooldown;


        enemyFunnyRotationArgument = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (isTalking)
        {
            // The next phrase comes one cooldown from now, so a late start or resume speaks once.
            if (Time.time >= speechTimeStamp)
            {
                SpeakRandomPhrase();
                speechTimeStamp = Time.time + speechCooldown;
            }
        }

    }

    void FixedUpdate()
    {
        MoveToTarget();
    }



    public void MoveToTarget()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step. The wobble rate scales with
        // movementSpeed, and X oscillates at twice Y's frequency.
        enemyFunnyRotationArgument += movementSpeed * Time.deltaTime * 50;
        enemyFunnyRotationX = Mathf.Sin(enemyFunnyRotationArgument * 2) * 1.5f;
        enemyFunnyRotationY = Mathf.Sin(enemyFunnyRotationArgument) * 1.5f;



        // Each call overwrites the rotation, so the Z angle stays at -targetDirection without
        // building up.
        transform.rotation = Quaternion.Euler(enemyFunnyRotationX, enemyFunnyRotationY, -targetDirection);
    }

    public void SpeakRandomPhrase()
    {
        // With the int overload, the offset is -18 to 17 pixels.
        textOffset = UnityEngine.Random.Range(-18, 18);
       
        // Converts to screen space because the text lives on a screen-space canvas.
        Vector3 newPosition = new Vector3(myCamera.WorldToScreenPoint(transform.position).x + textOffset, myCamera.WorldToScreenPoint(transform.position).y, 0f);
        GameObject newText = Instantiate(unitSpeechTextPrefab, newPosition, Quaternion.identity);
        newText.transform.SetParent(speechCanvasGameObject.transform);
        // Shows one of the quotes at random. unitQuotes must not be empty.
        newText.GetComponentInChildren<UnityEngine.UI.Text>().text = unitQuotes[UnityEngine.Random.Range(0, unitQuotes.Length)];
        Destroy(newText.gameObject, 3f);


    }
}
