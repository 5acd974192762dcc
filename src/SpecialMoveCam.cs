/*
 * Puts the camera straight at cameraDistance from the object tagged "PlayerCharacter", along
 * cameraNormal expressed through the action axis. It looks at the player plus targetOffset. No
 * smoothing is applied: pos and forward are set outright every frame.
 */
using UnityEngine;

public class SpecialMoveCam : CameraScript
{
    public bool debug;
    public LayerMask surfaceLayers;
    private ActionAxis _actionAxis;
    public ActionAxis actionAxis{
        get{
            return _actionAxis = _actionAxis ?? Hierarchy.GetComponentWithTag<ActionAxis>();
        }
    }

    private Transform _player;
    public Transform player{
        get{
            if( _player == null )
                _player = GameObject.FindGameObjectWithTag( "PlayerCharacter" ).transform;
            return _player;
        }
    }
    public Vector3 cameraNormal = Vector3.right;
    public Vector3 targetOffset = new Vector3(0f,2f,0f);
    public float cameraDistance = 8f;

    public float fieldOfView;

    bool reset = false;
    Vector3 lastPos;

    public override void GetPositionAndLookVector( ref Vector3 pos , ref Vector3 forward , ref Vector3 up ) {
        float actualDist = cameraDistance;
        // cameraNormal is normalized first, so only its direction matters and cameraDistance alone
        // sets the length.
        Vector3 posOffset = actionAxis.MakeRelative( cameraNormal.normalized ) * actualDist;
        Vector3 newPos = player.position + posOffset;

        float heightOffset = 10f;
        float checkDist = reset ? Mathf.Infinity : heightOffset + posOffset.y;
        RaycastHit hit;
        // The ground check runs only when the camera sits above the player. A hit places it
        // posOffset.y above the surface.
        if( posOffset.y > 0f && Physics.Raycast( newPos + Vector3.up * heightOffset , -Vector3.up , out hit , checkDist , surfaceLayers ) ) {
            newPos = hit.point + Vector3.up * posOffset.y;
        }

        Vector3 lookTarget = player.position + targetOffset;

        pos = newPos;
        forward = ( lookTarget - pos ).normalized;
        up = Vector3.up;
        reset = false;
    }

    public override void GetFieldOfView( ref float fov ) {
        // Fixed at 95 degrees.
        fov = 95f;
    }

    void OnDrawGizmos() {
        if( debug && player != null ) {
            // Debug gizmo: a red ray from the offset player position shows the camera direction at
            // cameraDistance.
            Vector3 targetPos = player.position + actionAxis.MakeRelative( targetOffset );
            Vector3 camDir = actionAxis.MakeRelative( cameraNormal.normalized );
            
            Gizmos.color = Color.red;
            Gizmos.DrawRay( targetPos , camDir * cameraDistance );
        }
    }
}
