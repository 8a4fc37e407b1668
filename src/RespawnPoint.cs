using UnityEngine;

/// <summary>
/// Base of the player, boulder and powerup spawn points. Map.GetRespawnPoint compares them by
/// SpawnPoint, the position that each kind offsets from its own marker.
/// </summary>
public abstract class RespawnPoint : MonoBehaviour
{
    public abstract Vector3 SpawnPoint { get; }
}
