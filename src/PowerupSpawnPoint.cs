using UnityEngine;
/*
 * Powerups can be spawned in specific permanent locations around the map using this script.
 * It picks between a list of powerups to spawn at the location & spawns it
 */
public class PowerupSpawnPoint : RespawnPoint
{
    public GameObject[] powerups; // array of powerups that could be spawned here

    // Offset value for the respawn point
    private readonly Vector3 spawnOffset = new Vector3(0f, 1f, 0f);

    public void Start()
    {
        // One powerup is picked at random when the marker starts. The array needs at least one
        // entry.
        GameObject itemToSpawn = powerups[Random.Range(0, powerups.Length)];
        Instantiate(itemToSpawn, SpawnPoint, Quaternion.identity, transform);
    }
    // Gizmo for debugging the spawn point position in the editor
    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue; // Make the gizmo visible
        Gizmos.DrawCube(SpawnPoint, new Vector3(1, 1, 1));
    }
    public override Vector3 SpawnPoint
    {
        get {
            return transform.position + spawnOffset;
        }
    }
}
