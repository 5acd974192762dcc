using UnityEngine;

// script for when the player is being targeted
// allows you to locate a character's body part for ranged attacks
public class CharacterTargetLocator : MonoBehaviour
{
    public LimbLookup limbLookUp;
    public string rangedTargetLocation;

    Transform _targetTransform;
    public Transform targetTransform
    {
        get
        {
            if (_targetTransform == null)
            {
                // The lookup result is cached; if the limb is missing, it is retried on every
                // access.
                _targetTransform = limbLookUp.GetLimb(rangedTargetLocation);
            }
            return _targetTransform;
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.magenta;
        // 0.1 is the radius of the gizmo sphere drawn at the target limb.
        Gizmos.DrawWireSphere(targetTransform.position, 0.1f);
    }
}
