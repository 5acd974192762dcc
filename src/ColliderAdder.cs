/*
 * Base for components that add a collider on demand. AddCollider creates one through the subclass
 * only when none exists and then applies the trigger and material settings; RemoveCollider
 * destroys it.
 */
using UnityEngine;

public abstract class ColliderAdder : MonoBehaviour
{
    public Collider currentCollider { get; private set; }
    public bool isTrigger;
    public PhysicMaterial material;

    protected abstract Collider CreateCollider();

    public void AddCollider()
    {
        if (currentCollider == null)
        {
            currentCollider = CreateCollider();
            currentCollider.isTrigger = isTrigger;
            currentCollider.material = material;
        }
    }

    public void RemoveCollider()
    {
        // Unity's null check treats a destroyed collider as null, so a later AddCollider can
        // create a new one.
        Destroy(currentCollider);
    }
}
