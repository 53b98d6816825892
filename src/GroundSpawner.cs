/*
 * Each time the cooldown elapses, instantiates a randomly chosen prefab from groundTiles at a
 * fixed spawn position, using this object's rotation.
 */
using UnityEngine;

public class GroundSpawner : MonoBehaviour
{
    public GameObject[] groundTiles;
    public int groundTileID;
    public float timeStampGroundTileSpawn;
    public float groundTileSpawnCooldown;
    public float groundTileSpawnX;
    public float groundTileSpawnY;
    public float groundTileSpawnZ;

    void Start()
    {
    }

    void Update()
    {
        // spawn tiles irregularly and randomly in a series
        if (timeStampGroundTileSpawn <= Time.time)
        {
            GenerateGroundTileType();
            SpawnGroundTile(groundTileID);
        }
    }
    public void SpawnGroundTile(int groundTileID)
    {
        Instantiate(groundTiles[groundTileID], new Vector3(groundTileSpawnX, groundTileSpawnY, groundTileSpawnZ), transform.rotation);
        // The next spawn is scheduled only after a tile has been placed.
        timeStampGroundTileSpawn = Time.time + groundTileSpawnCooldown;
    }

    public void GenerateGroundTileType()
    {
        // With int bounds Random.Range excludes the maximum, so IDs run from 0 to Length-1. An
        // empty array yields 0, which SpawnGroundTile cannot index.
        groundTileID = Random.Range(0, groundTiles.Length);
    }
}
