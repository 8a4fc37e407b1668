using UnityEngine;

public class BoulderMovement : MonoBehaviour
{
    private Vector3 highestPosition; // highest position (by y) the boulder has reached

    void Awake()
    {
        highestPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Only a new highest point is kept, so rolling back down does not lower it
        if (transform.position.y > highestPosition.y)
        {
            highestPosition = transform.position;
        }
    }

    /// <summary>
    /// Map reads this for its window of segments, CurrentHeight, RespawnHeight and
    /// GetRespawnPoint.
    /// </summary>
    public Vector3 HighestPosition
    {
        get { return highestPosition; }
    }
}
