using UnityEngine;

// monitors the velocity of a given transform

public class VelocityMonitor : MonoBehaviour
{
    public Transform trackTransform;                    // the transform we want to check the velocity of (defaults to this object if null)
    
    private VelocityTracker tracker;                    // our tracker instance
    
    public Vector3 velocity { get { return tracker.velocity; } }

    void Start()
    {
        // Falls back to this object's own transform when no transform was assigned.
        trackTransform = trackTransform ?? transform;
        tracker = new VelocityTracker(trackTransform);
    }

    void OnDrawGizmosSelected()
    {
        // Before Start (in the editor outside play mode) there is nothing tracked yet.
        if (tracker == null) return;
        // Near-zero velocity has no usable direction, so the grey ray shows the transform's
        // forward instead.
        var v = velocity.sqrMagnitude < 0.0001f ? trackTransform.forward : velocity.normalized;
        Gizmos.color = Color.grey;
        Gizmos.DrawRay(trackTransform.position, v * 5f);
        Gizmos.color = Color.blue;
        Gizmos.DrawRay(trackTransform.position, velocity * 5f);
    }
}
