using UnityEngine;

public class BoulderSpawnPoint : RespawnPoint
{
    // Offset values for the spawn points (individually, in case we want different values)
    private readonly Vector3 spawnOffset = new Vector3(0f, 2.4f, 0f);


    // Gizmo for debugging the spawn point position in the editor
    void OnDrawGizmos()
    {
        Gizmos.color = Color.green; // Make the gizmo visible
        Gizmos.DrawSphere(SpawnPoint, 2f);
    }
    /// <summary>
    /// The spawn position sits 2.4 units above the marker's own transform. The gizmo is drawn
    /// there, not at the marker.
    /// </summary>
    public override Vector3 SpawnPoint
    {
        get {
            return transform.position + spawnOffset;
        }
    }
}
