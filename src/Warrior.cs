/*
 * Moves one enemy in a straight line from a spawn point, tracks its health, and reports its death
 * to the player's turret. An outside caller sets the heading and start point through
 * SetTargetDirection. After that, FixedUpdate advances the stored coordinates each physics step
 * and adds a small wobbling tilt. TakeDamage and Regenerate both change enemyCurrentHealth and
 * rescale the first child, the health bar, by the square root of the health ratio, so the bar's
 * area follows health. Update runs the timed regeneration and speech.
 */
using UnityEngine;
using UnityEngine.UI;

public class Warrior : MonoBehaviour {

	public float enemyMaxHealth = 10.0f;
	public float enemyCurrentHealth;
	public float enemyNewHealth;
	public float movementSpeed = 0.1f;
	public float targetDirection;
	private float enemyCurPosX;
	private float enemyCurPosY;
	public float xpReward = 10.0f;
	/// <summary>
	/// Computed in Start from the meta game upgrade values and then folded into xpReward.
	/// </summary>
	private float bonusXPReward;
	public int warriorType;
	public float enemyFunnyRotationX;
	public float enemyFunnyRotationY;
	public float enemyFunnyRotationArgument;
	public bool isRegenerating;
	public bool isJumping;
	public float regenerationCooldown = 5.0f;
	public float timeStampRegeneration;
	public float enemyHealthGrowth = 30.0f;
	public float movementSpeedReduction = 0.9f;
	public float movementSpeedChangeOnHit = 1.0f;
	public float jumpingLength = 1.0f;
	/// <summary>
	/// Multiplier for the health bar's x and y scale. Each change multiplies the existing scale, so
	/// the bar's total scale stays the square root of current health over 150.
	/// </summary>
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

	// Use this for initialization
	void Start () {
		myCamera = Camera.main;
		speechCanvasGameObject = GameObject.FindGameObjectWithTag("DamageCanvas");
		speechTimeStamp = Time.time + speechCooldown;
		timeStampRegeneration = Time.time + regenerationCooldown;
		GameObject metaGameManager = GameObject.FindGameObjectWithTag("MetaGameManager");
		bonusXPReward = 0.0f;
		// Each upgrade value adds that fraction of the base reward. With a base of 10 and values
		// 0.2 and 0.15, the bonus is 3.5 and the reward becomes 13.5, which rounds to 14.
		for (int i=0; i< metaGameManager.GetComponent<MetaGameManager>().upgradesValuesToBeUsed.Length; i++)
		{
			bonusXPReward = bonusXPReward + xpReward * metaGameManager.GetComponent<MetaGameManager>().upgradesValuesToBeUsed[i];
		}
		xpReward = xpReward + bonusXPReward;
		xpReward = Mathf.Round ( xpReward);
		enemyNewHealth = enemyMaxHealth;
		// A unit with 10 health gets a scaler of about 0.26, so its bar starts at roughly a
		// quarter of the prefab size. Child 0 must be the health bar.
		healthScaler = Mathf.Sqrt ( Mathf.Abs ( enemyNewHealth / 150 ) );
		enemyCurrentHealth = enemyNewHealth;
		GameObject enemyHealthBar = gameObject.transform.GetChild (0).gameObject ;
		enemyHealthBar.transform.localScale = new Vector3 (enemyHealthBar.transform.localScale.x * healthScaler, enemyHealthBar.transform.localScale.y * healthScaler, enemyHealthBar.transform.localScale.z );
		enemyFunnyRotationArgument = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (isRegenerating && Time.time > timeStampRegeneration)
		{
			Regenerate ();
		}
		if (isTalking && Time.time >= speechTimeStamp)
		{
			SpeakRandomPhrase ();
			speechTimeStamp = Time.time + speechCooldown;
		}
	}
	void FixedUpdate()
	{
		MoveToTarget ();
	}

	public void SetTargetDirection( float targetAngle, float enemySpawnX, float enemySpawnY )
	{
		// Reverses the given angle: 90 becomes 270, and 250 becomes 430, which wraps to 70. Only
		// one wrap is done.
		targetDirection =  targetAngle + 180.0f;
		if (targetDirection >= 360.0f)
		{
			targetDirection = targetDirection - 360.0f;
		}
		transform.rotation = Quaternion.Euler (transform.rotation.x, transform.rotation.y, transform.rotation.z - targetDirection);
		// MoveToTarget builds the position from these coordinates rather than from the transform,
		// so they must be set before movement starts.
		enemyCurPosX = enemySpawnX;
		enemyCurPosY = enemySpawnY;
	}

	public void MoveToTarget() {
		// Heading is measured clockwise from +Y: 90 degrees moves along +X and 0 moves along +Y.
		// Time.deltaTime inside FixedUpdate gives the fixed step length.
		enemyCurPosX = enemyCurPosX + Mathf.Sin (targetDirection * 3.1415f / 180.0f)  * movementSpeed * Time.deltaTime;
		enemyCurPosY = enemyCurPosY + Mathf.Cos (targetDirection * 3.1415f / 180.0f) * movementSpeed * Time.deltaTime;
		this.gameObject.transform.position = new Vector3 (enemyCurPosX, enemyCurPosY, 0.0f);
		// The wobble phase grows with distance travelled. The X tilt runs at twice the frequency
		// of the Y tilt, both within 1.5 degrees, while the Z rotation keeps facing the heading.
		enemyFunnyRotationArgument = enemyFunnyRotationArgument + (movementSpeed * Time.deltaTime * 50.0f);
		enemyFunnyRotationX = Mathf.Sin (enemyFunnyRotationArgument * 2.0f) * 1.5f;
		enemyFunnyRotationY = Mathf.Sin (enemyFunnyRotationArgument) * 1.5f;
		transform.rotation = Quaternion.Euler (enemyFunnyRotationX, enemyFunnyRotationY, -targetDirection);
	}
	public void TakeDamage (float damageDone , int explosionIndex )
	{
		HighlightOnHit ();
		enemyNewHealth = enemyCurrentHealth - damageDone;
		// The default factor of 1 leaves speed unchanged, while a value below 1 slows the unit on
		// each hit.
		movementSpeed = movementSpeed * movementSpeedChangeOnHit ;
		// Abs keeps the root defined once health goes negative. For example, 10 health taking 4
		// damage gives a ratio of 0.6 and scales the bar by about 0.77.
		healthScaler = Mathf.Sqrt ( Mathf.Abs ( enemyNewHealth / enemyCurrentHealth ) );
		enemyCurrentHealth = enemyNewHealth;
		GameObject siegeManager = GameObject.FindWithTag ("SiegeManager");
		Vector3 particlesPosition = new Vector3 (transform.position.x, transform.position.y, transform.position.z - 0.15f);
		siegeManager.GetComponent<SiegeManager> ().ReleaseParticles (particlesPosition, explosionIndex);
		GameObject enemyHealthBar = gameObject.transform.GetChild (0).gameObject;
		enemyHealthBar.transform.localScale = new Vector3 (enemyHealthBar.transform.localScale.x * healthScaler, enemyHealthBar.transform.localScale.y * healthScaler, enemyHealthBar.transform.localScale.z );

		// Destroy takes effect after the current frame, so the jump below still runs on a dying
		// unit.
		if (enemyCurrentHealth < 1)
		{
			GameObject playersTurret = GameObject.FindWithTag ("Turret");
			playersTurret.GetComponent <PlayersTurret> ().hasTarget = false;
			playersTurret.GetComponent <PlayersTurret> ().comboCounter = 0.0f;
			playersTurret.GetComponent <PlayersTurret> ().AddXP (xpReward);
			playersTurret.GetComponent <PlayersTurret> ().RefocusTheTurret ();
			playersTurret.GetComponent <PlayersTurret> ().PrintXPText (xpReward, this.gameObject);
			Object.Destroy (this.gameObject);
		}
		// Pushes the unit back along its path, opposite the heading, by jumpingLength.
		if (isJumping)
		{
			enemyCurPosX = enemyCurPosX - Mathf.Sin (targetDirection * 3.1415f / 180.0f)  * jumpingLength;
			enemyCurPosY = enemyCurPosY - Mathf.Cos (targetDirection * 3.1415f / 180.0f) * jumpingLength;
		}

	}

	public void Regenerate()
	{
		// With the default growth of 30, a unit at 10 health goes to 40, its bar scales by 2, and
		// its speed drops to 90% of the current value.
		enemyNewHealth = enemyCurrentHealth + enemyHealthGrowth;
		movementSpeed =  movementSpeed * movementSpeedReduction ;
		GameObject enemyHealthBar = gameObject.transform.GetChild (0).gameObject; 
		healthScaler = Mathf.Sqrt ( Mathf.Abs ( enemyNewHealth / enemyCurrentHealth ) );
		enemyHealthBar.transform.localScale = new Vector3 (enemyHealthBar.transform.localScale.x * healthScaler, enemyHealthBar.transform.localScale.y * healthScaler, enemyHealthBar.transform.localScale.z );
		enemyCurrentHealth = enemyNewHealth;
		timeStampRegeneration = Time.time + regenerationCooldown;
	}
	public void SpeakRandomPhrase()
	{
		// The integer Range excludes its upper bound, so the offset is a whole number of pixels
		// from -18 to 17.
		textOffset = Random.Range(-18, 18);
		Vector3 floatingTextPosition = new Vector3(myCamera.WorldToScreenPoint(transform.position).x + textOffset, myCamera.WorldToScreenPoint(transform.position).y, 0.0f);
		GameObject speechText = Instantiate(unitSpeechTextPrefab, floatingTextPosition , Quaternion.identity);
		speechText.transform.SetParent(speechCanvasGameObject.transform);
		// unitQuotes needs at least one entry. The spawned text is removed after 3 seconds.
		speechText.GetComponentInChildren<Text>().text = unitQuotes[Random.Range(0, unitQuotes.Length)];
		Destroy(speechText.gameObject, 3);
	}
	public void HighlightOnHit ()
	{
		gameObject.GetComponent <MeshRenderer> ().material = enemyHitMaterial;
		// Invoke finds the method by name, so renaming EndHighLighting silently stops the material
		// from reverting.
		Invoke ("EndHighLighting", 0.05f);
	}

	public void EndHighLighting ()
	{
		gameObject.GetComponent <MeshRenderer> ().material = enemyMaterial;
	}

}
