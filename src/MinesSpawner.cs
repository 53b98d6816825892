/*
 * Places a mine at a random angle on a circle around the world origin each time the cooldown
 * elapses, and copies its own damage and slow values into the new Mine. Start schedules the first
 * spawn one cooldown away and picks the radius; the radius changes only when
 * RecalculateMineSpawnRadius is called again.
 */
using UnityEngine;

public class MinesSpawner : MonoBehaviour
{
    public float minesCounter;
    public float timeStampMineSpawn;
    public float mineSpawnCooldown = 150f;
    public GameObject mineGameObject;
    public float mineSpawnRadiusBase = 1f;
    public float mineSpawnAngle;
    public float mineSpawnX;
    public float mineSpawnY;
    public float mineSpawnRadius;

    public float mineDamage = 100f;
    public float mineSlow = 1f;

    // Start is called before the first frame update
    void Start()
    {
        timeStampMineSpawn = Time.time + mineSpawnCooldown;
        RecalculateMineSpawnRadius();
    }

    // Update is called once per frame
    void Update()
    {
        if (timeStampMineSpawn <= Time.time)
        {
            SpawnMine(mineDamage, mineSlow);
            timeStampMineSpawn = Time.time + mineSpawnCooldown;
            minesCounter++;
        }
    }

    public void SpawnMine(float mineDamage, float mineSlow)
    {
        mineSpawnAngle = Random.Range(0f, 360f);
        // The angle is converted to radians; sin for x and cos for y measure it clockwise from +y,
        // so 90 degrees gives (radius, 0).
        mineSpawnX = Mathf.Sin(mineSpawnAngle * 3.1415f/180f) * mineSpawnRadius;
        mineSpawnY = Mathf.Cos(mineSpawnAngle * 3.1415f/180f) * mineSpawnRadius;

        var myMine = Instantiate(mineGameObject, new Vector3(mineSpawnX, mineSpawnY, 0), transform.rotation);
        myMine.GetComponent<Mine>().mineRealDamage = mineDamage;
        myMine.GetComponent<Mine>().mineSlow = mineSlow;
    }

    public void RecalculateMineSpawnRadius()
    {
        // With base 1 the first pick is exactly 1 and the second lies in 0.2..1, so with no mines
        // placed the radius is (1.2..2) * 3/2, which is 1.8 to 3. Each placed mine widens later
        // radii.
        mineSpawnRadius = (Random.Range(1f,mineSpawnRadiusBase) + Random.Range(0.2f,mineSpawnRadiusBase))*(3 + minesCounter)/2;
    }
}
