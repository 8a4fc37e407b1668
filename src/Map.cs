using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This keeps a moving window of random segments around the boulder's highest point. Segments are
/// queued bottom-first, so the oldest is always the lowest.
/// </summary>
public class Map : MonoBehaviour
{
    // Queue to track active map segments
    private Queue<GameObject> activeSegments = new Queue<GameObject>();
    private Queue<GameObject> fogs = new Queue<GameObject>();

    // Unity Editor Variables 
    public GameObject[] mapSegments; // Array of prefabs for map segments
    public GameObject fog; // fog prefab
    public int fogLayerCount; // number of exponentially increasing intensity fog layers generated under each segment
    public BoulderMovement boulder; // reference to boulderMovement script of the single boulder

    // Tuning Values
    private float minHeight = 40f; // Minimum height above boulder
    private float maxHeight = 40f; // Maximum height above boulder
    private float respawnDepth = 20f; // How far below the boulder should players respawn in the worst case

    /// <summary>
    /// Each segment is placed 15 units up and 70 units along -z from the previous one. This same
    /// vector defines "up the mountain".
    /// </summary>
    public readonly Vector3 segmentTransform = new Vector3(0, 15, -70); // Vector3 displacement between each segment

    private Vector3 currentMaxSegmentPos; // position of the highest segment spawned
    private Vector3 currentMinSegmentPos; // position of the lowest segment spawned

    public GameObject startArea;

    void Start()
    {
        boulder = GameObject.FindWithTag("Boulder").GetComponent<BoulderMovement>();
        currentMaxSegmentPos = this.transform.position;
        currentMinSegmentPos = this.transform.position;
        GameObject fogHolder = new GameObject("fogholder");
        fogHolder.transform.parent = transform;
        // The starting fog sits one segment step below the map origin, under where the first
        // segment will go.
        fogHolder.transform.position = transform.position - segmentTransform;
        SpawnFog(fogHolder);
        // Update is called directly so the initial segments exist before the first frame.
        Update();
    }

    void Update()
    {
        // Despawn segments that fell too far below the boulder
        while (activeSegments.Count != 0 && activeSegments.Peek().transform.position.y < CurrentHeight - minHeight)
        {
            // Segments are dropped once they are more than 40 below the boulder's top. The
            // bookkeeping and startArea advance one step per removal.
            Destroy(activeSegments.Dequeue());
            currentMinSegmentPos += segmentTransform;
            startArea.transform.position += segmentTransform;
        }
        // Spawn new segments above the boulder
        while (HighestSegmentHeight < CurrentHeight + maxHeight)
        {
            // Segments keep spawning until the top is 40 above the boulder. One large jump can
            // spawn several segments in one frame.
            GameObject newSegment = Instantiate(
                mapSegments[UnityEngine.Random.Range(0, mapSegments.Length)],
                transform
            );
            newSegment.transform.position = currentMaxSegmentPos;
            activeSegments.Enqueue(newSegment);
            currentMaxSegmentPos += segmentTransform;

            SpawnFog(newSegment);
        }
    }

    // fog stuff
    void SpawnFog(GameObject parentObject)
    {
        Transform prev = null;
        for (int i = fogLayerCount; i > 0; i--)
        {
            Transform setParent = prev;
            if (prev == null)
            {
                setParent = parentObject.transform;
            }

            // Intensity is lerped, then raised to the 8th power. For i/count = 1 it is 1. For 0.5,
            // 0.55^8 ≈ 0.008, so the deeper layers dominate.
            float fogIntensity = Mathf.Lerp(0.1f, 1f, (float)i / fogLayerCount);
            fogIntensity *= fogIntensity; //quad
            fogIntensity *= fogIntensity; //octo
            fogIntensity *= fogIntensity; //hexadec ?

            // The offset runs from 0 to 7 downward, so higher i puts a layer deeper and more
            // opaque.
            float yOffset = Mathf.Lerp(0, 7, (float)i / fogLayerCount);

            GameObject currentFog = Instantiate(fog, setParent);
            currentFog.transform.position += (Vector3.down * yOffset);
            MeshRenderer currentFogRender = currentFog.GetComponent<MeshRenderer>();
            // Each layer gets its own material copy, so setting _minAlpha does not affect the
            // other layers.
            Material newMat = new Material(currentFogRender.material);
            newMat.SetFloat("_minAlpha", fogIntensity);
            List<Material> list = new List<Material>();
            list.Add(newMat);
            currentFogRender.SetMaterials(list);
            if (prev == null)
            {
                prev = setParent;
            }
        }
    }

    /// <summary>
    /// Only the tags "Player" and "Boulder" are handled. Any other tag logs an error and returns
    /// Vector3.zero.
    /// </summary>
    public Vector3 GetRespawnPoint(GameObject respawningObject)
    {
        if (respawningObject.tag == "Player")
        {
            return GetRespawnPoint(respawningObject, FindObjectsOfType<PlayerSpawnPoint>());
        }
        else if (respawningObject.tag == "Boulder")
        {
            return GetRespawnPoint(respawningObject, FindObjectsOfType<BoulderSpawnPoint>());
        }
        Debug.LogError("No tag on object to determine respawnpoint");
        return Vector3.zero;
    }

    // Given an array of spawnpoints a gameobject will respawn at, 
    // pick one relative to the top of the boulder, or fall back to another spawnpoint if there is none.
    Vector3 GetRespawnPoint(GameObject respawningObject, RespawnPoint[] respawnPoints)
    {
        if ( respawnPoints.Length == 0 )
        {
            Debug.LogError("No respawnpoints provided", respawningObject);
        }
        Vector3 boulderTopPos = boulder.HighestPosition;
        Vector3 highestGoodSpawnPoint = new Vector3(0, float.MinValue, 0);
        Vector3 lowestSpawnPoint = new Vector3(0, float.MaxValue, 0);
        foreach (RespawnPoint respawnPoint in respawnPoints)
        {
            if (IsFurtherUpThan(boulderTopPos, respawnPoint.SpawnPoint) &&
                IsFurtherUpThan(respawnPoint.SpawnPoint, highestGoodSpawnPoint))
            {
                highestGoodSpawnPoint = respawnPoint.SpawnPoint;
            }
            if (IsFurtherUpThan(lowestSpawnPoint, respawnPoint.SpawnPoint))
            {
                lowestSpawnPoint = respawnPoint.SpawnPoint;
            }
        }
        // float.MinValue is the "none found" marker. An empty array also falls through to the else
        // branch.
        if (highestGoodSpawnPoint.y != float.MinValue)
        {
            return highestGoodSpawnPoint;
        }
        else
        {
            return lowestSpawnPoint;
        }
    }

    // Helper Methods

    // Returns if A is further up the mountain than B
    public bool IsFurtherUpThan(GameObject A, GameObject B)
    {
        return IsFurtherUpThan(A.transform.position, B.transform.position);
    }

    // Returns if A is further up the mountain than B
    public bool IsFurtherUpThan(Vector3 A, Vector3 B)
    {
        // "Up" means a positive component along segmentTransform, so sideways offsets do not
        // count.
        return (Vector3.Dot(A - B, MountainDirection) > 0);
    }

    // Returns the distance in A up the mountain from B
    public float DistanceUpMountain(Vector3 A, Vector3 B)
    {
        // project A and B onto the mountain direction to ignore non-upward movement
        Vector3 projA = Vector3.Project(A, segmentTransform);
        Vector3 projB = Vector3.Project(B, segmentTransform);

        // compare height on the mountain
        float heightA = projA.magnitude * Mathf.Sign(
            Vector3.Dot(projA, segmentTransform)
            ); //this sign mess determines if both vectors are facing up the same side of the mountain
        
        float heightB = projB.magnitude * Mathf.Sign(
            Vector3.Dot(projB, segmentTransform)
            );

        return heightA - heightB;
    }

    public float CurrentHeight
    {
        get { return boulder.HighestPosition.y; } // current height of boulder
    }
    
    float HighestSegmentHeight 
    {
        get { return currentMaxSegmentPos.y; } // used to determine when to spawn more segments
    }

    float LowestSegmentHeight 
    {
        get { return currentMinSegmentPos.y; } // height of the lowest segment spawned
    }

    /// <summary>
    /// For example, a boulder top at y = 100 gives a respawn height of 80.
    /// </summary>
    public float RespawnHeight
    {
        get { return boulder.HighestPosition.y - respawnDepth; } // lowest a player can go before respawning measured from top of boulder
    }

    public Vector3 MountainDirection
    {
        get {
            return Vector3.Normalize(segmentTransform); // direction vector from the base to the highest point of the mountain
        }
    }
}
