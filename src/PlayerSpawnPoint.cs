using UnityEngine;
/*
 * If you assign this script to a gameobject prefab, you can place that autonomously in your world as a player's respawnpoint.
 */
public class PlayerSpawnPoint : RespawnPoint
{
    // Offset value for the respawn point
    private readonly Vector3 spawnOffset = new Vector3(0f, 1.2f, 0f);

    // Gizmo for debugging the spawn point position in the editor
    void OnDrawGizmos()
    {
        Gizmos.color = Color.green; // Make the gizmo visible
        Gizmos.DrawCube(SpawnPoint, new Vector3 (1,2,1));
    }

    /// <summary>
    /// The player spawn point is 1.2 units above the marker, which is where the 1×2×1 gizmo box is
    /// drawn.
    /// </summary>
    public override Vector3 SpawnPoint
    {
        get
        {
            return transform.position + spawnOffset;
        }
    }
}
