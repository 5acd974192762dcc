/*
 * Adds a SphereCollider with the configured center and radius for ColliderAdder.
 */
using UnityEngine;

public sealed class SphereColliderAdder : ColliderAdder
{
    public Vector3 center = Vector3.zero;
    public float radius = 1.0f;

    public bool debug;

    protected override Collider CreateCollider()
    {
        var col = gameObject.AddComponent<SphereCollider>();
        col.center = center;
        col.radius = radius;

        return col;
    }

    void OnDrawGizmosSelected()
    {
        // The gizmo is drawn only when debug is set.
        if (!debug)
            return;

        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position + center, radius);
    }
}
