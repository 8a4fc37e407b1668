using System.Collections.Generic;
using UnityEngine;


[RequireComponent(typeof(Camera))]
public class MultipleTargetCamera : MonoBehaviour
{
    public List<Transform> targets;
    public Vector3 offset;
    public float smoothTime = 0.5f;
    public float zoomIncrement = 0.1f; // How much the camera zooms out at once.
    // edges of screen. if target gets within these boundaries then zoom out
    public float maxEdgeThreshold = 0.9f;
    public float minEdgeThreshold = 0.1f;
    // if all targets are within these boundaries then zoom in
    public float safeZoneMax = 0.8f;
    public float safeZoneMin = 0.2f;
    private float initialZOffset; // inspector-assigned default offset on z
    private Vector3 velocity;
    private Camera camera;
    private Vector3 newPosition;

    private void Start()
    {
        camera = GetComponent<Camera>();
        initialZOffset = offset.z;
    }

    /// <summary>
    /// LateUpdate runs after all targets have moved this frame. An empty list leaves the camera
    /// still.
    /// </summary>
    private void LateUpdate()
    {
        if (targets.Count == 0)
        {
            return;
        }

        MoveCamera();
        ZoomCamera();
    }

    private void MoveCamera()
    {
        // Calculate the center point and move the camera
        Vector3 centerPoint = GetCenterPoint();
        newPosition = centerPoint + offset;
        // The camera lags toward the target position. The zoom check below uses the target
        // position, not this lagging one.
        transform.position = Vector3.SmoothDamp(transform.position, newPosition, ref velocity, smoothTime);
    }

    private void ZoomCamera()
    {
        // The camera is moved to newPosition only for the viewport test and is restored before the
        // frame renders.
        Vector3 actualCamPos = transform.position;

        // Temporarily move the camera to zoom to the perfect position
        transform.position = newPosition;

        // Determine if the camera should zoom
        bool closeToEdge = false;
        bool inSafeZone = true;
        foreach (var target in targets)
        {
            Vector3 viewPos = camera.WorldToViewportPoint(target.position);
            closeToEdge = closeToEdge || IsTargetTooCloseToEdge(viewPos);
            inSafeZone = inSafeZone && IsTargetInView(viewPos);
        }

        // Adjust camera zoom based on target positions
        if (inSafeZone)
        {
            // Zooming in is never allowed to go past the inspector's starting z offset.
            offset.z = Mathf.Max(offset.z - zoomIncrement, initialZOffset);
        }
        else if (closeToEdge)
        {
            // This adds 0.1 per frame by default. A target between the safe zone (0.2–0.8) and the
            // edge band (<0.1 or >0.9) causes no change.
            offset.z += zoomIncrement;
        }
        
        // Move the camera back to its actual position
        transform.position = actualCamPos;
    }

    private bool IsTargetTooCloseToEdge(Vector3 viewPos)
    {
        return viewPos.y < minEdgeThreshold || viewPos.y > maxEdgeThreshold || viewPos.x < minEdgeThreshold || viewPos.x > maxEdgeThreshold;
    }

    private bool IsTargetInView(Vector3 viewPos)
    {
        return viewPos.y >= safeZoneMin && viewPos.y <= safeZoneMax && viewPos.x >= safeZoneMin && viewPos.x <= safeZoneMax;
    }

    private Vector3 GetCenterPoint()
    {
        // Add all targets to a bounding box to get its center
        if (targets.Count == 1)
        {
            return targets[0].position;
        }

        var bounds = new Bounds(targets[0].position, Vector3.zero);
        
        for (int i = 0; i < targets.Count; i++)
        {
            bounds.Encapsulate(targets[i].position);
        }

        return bounds.center;
    }
}
