/*
 * Represents one slot around an owner where an attacker can stand for melee. CreatePosition builds
 * a named GameObject carrying the slot, places it at a world position and parents it; after that,
 * the slot's position simply follows its transform. Occupancy and availability are tracked
 * separately, so a slot can be free but unavailable, or occupied regardless of its availability
 * flag.
 */
using UnityEngine;

public class AttackerMeleePosition : MonoBehaviour
{
    public NavigationEntity ownerEntity;
    public NavigationEntity occupant;

    private AttackerMeleePositioning _meleePositioning;
    public AttackerMeleePositioning meleePositioning
    {
        get { return _meleePositioning; }
    }

    private bool _available = true;
    public bool available
    {
        get { return _available; }
        set
        {
            // Making a slot unavailable keeps its occupant; only new requests are refused.
            _available = value;
        }
    }

    private Transform _trans;
    private Transform trans
    {
        get
        {
            if (_trans == null)
            {
                _trans = transform;
            }
            return _trans;
        }
    }

    public bool isFree
    {
        get { return occupant == null; }
    }

    private Vector3 relativePosition;
    private Vector3 _position;
    public Vector3 position
    {
        get { return trans.position; }
    }

    public static AttackerMeleePosition CreatePosition(AttackerMeleePositioning attackerMeleePositioning,
                                                       NavigationEntity ownerEntity,
                                                       Vector3 position,
                                                       Transform parent)
    {
        // Named after the owner's GameObject plus a suffix, so slots can be identified in the
        // hierarchy.
        GameObject positionObject = new GameObject(ownerEntity.connectedGameObject.name + "_MeleePosition");
        AttackerMeleePosition meleePos = positionObject.AddComponent<AttackerMeleePosition>();

        meleePos.Initialize(attackerMeleePositioning, ownerEntity, position);

        // Parenting after placement keeps the world position set by Initialize, because Unity's
        // parent setter preserves world position.
        positionObject.transform.parent = parent;

        return meleePos;
    }

    public void Initialize(AttackerMeleePositioning attackerMeleePositioning,
                           NavigationEntity ownerEntity,
                           Vector3 position)
    {
        this._meleePositioning = attackerMeleePositioning;

        this.ownerEntity = ownerEntity;
        trans.position = position;
    }

    /// <summary>
    /// Green means free and available, red means free but unavailable, and blue means occupied;
    /// Gizmos only draw when this is called from a gizmo-drawing callback.
    /// </summary>
    public void DrawGizmos()
    {
        Color gizmoColor = Color.green;

        if (isFree)
        {
            if (available)
            {
                gizmoColor = Color.green;
            }
            if (!available)
            {
                gizmoColor = Color.red;
            }
        }
        else
        {
            gizmoColor = Color.blue;
        }

        Gizmos.color = gizmoColor;
        Gizmos.DrawSphere(position, 0.3f);
    }
}
