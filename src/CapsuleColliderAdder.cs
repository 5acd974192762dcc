/*
 * Adds a CapsuleCollider built from the inspector settings when ColliderAdder asks for one.
 */
using UnityEngine;

public sealed class CapsuleColliderAdder : ColliderAdder
{
    public Vector3 center = Vector3.zero;
    public float radius = 1.0f;
    public float height;
    public Direction direction;

    public enum Direction
    {
        X_Axis,
        Y_Axis,
        Z_Axis,
    }

    protected override Collider CreateCollider()
    {
        var col = gameObject.AddComponent<CapsuleCollider>();
        col.center = center;
        col.radius = radius;
        col.height = height;
        // The cast relies on the enum order X, Y, Z matching CapsuleCollider's axis indices 0, 1
        // and 2.
        col.direction = (int)direction;

        return col;
    }
}
