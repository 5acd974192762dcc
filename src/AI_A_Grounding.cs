/*
 * Snaps a navigation entity's transform onto the surface below it by raycast and records the hit
 * object's tag and the grounded state. It repeats this every frame while autoGround is on.
 */
using UnityEngine;

public class AI_A_Grounding : GroundedChecker
{
    public NavigationEntity navigationEntity;
    public LayerMask surfaceLayers;

    private bool _isGrounded;
    public override bool isGrounded
    {
        get { return _isGrounded; }
        protected set { _isGrounded = value; }
    }

    public float groundRaycastDistance = 5f;

    public bool autoGround = true;

    public void Ground()
    {
        RaycastHit groundRaycast;
        // Starting 5 units above and casting 100 units finds surfaces from 5 units above the
        // entity down to about 95 units below it.
        if (Physics.Raycast(navigationEntity.connectedTransform.position + (Vector3.up * groundRaycastDistance), -Vector3.up,
                            out groundRaycast, 100f, surfaceLayers))
        {
            navigationEntity.connectedTransform.position = groundRaycast.point;

            _currentSurfaceTag = groundRaycast.transform.gameObject.tag;

            _isGrounded = true;
        }
        else
        {
            // On a miss, the position and the last surface tag stay as they were.
            _isGrounded = false;
        }
    }

    void Update()
    {
        if (autoGround)
        {
            Ground();
        }
    }
}
