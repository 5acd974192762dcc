/*
 * Camera script that stays at its own transform and looks at a target, either a Transform or a
 * stored position, or else along its own forward axis.
 */
using UnityEngine;

public class CameraFixedSpot : TargetedCameraScript
{
    public bool forceWorldUp;    
    
    Transform _trans;
    Transform trans
    {
        get
        {
            if (_trans == null)
                _trans = transform;
            return _trans;
        }
    }
    
    public override void GetPositionAndLookVector(ref Vector3 pos, ref Vector3 fwd, ref Vector3 up)
    {
        pos = trans.position;
        
        if (target != null)
        {
            // The position is copied on every call, so after the target is cleared the last seen
            // position is still aimed at.
            targetPosition = target.position;
        }
        
        // A position of exactly zero is read as having no target position, which falls back to the
        // transform's forward axis.
        if (targetPosition != Vector3.zero)
        {
            fwd = (targetPosition - pos).normalized;
        }
        else
        {
            fwd = trans.forward;
        }
        
        if (forceWorldUp)
        {
            up = Vector3.up;
        }
        else
        {
            up = transform.up;
        }
    }
}
