/*
 * Same camera logic as GameCamFromTop with a narrower default field of view of 80. The camera is
 * placed along cameraNormal from target, at a distance that grows with smoothed horizontal speed,
 * then shifted against travel and height-checked by a downward raycast onto surfaceLayers.
 * OnStartMoving sets reset so the next frame places the camera and its direction directly.
 */
using UnityEngine;

public class GameCamHigher : CameraScript
{
    public Transform target;
    public Vector3 targetOffset = new Vector3(0f,2f,0f);
    public Vector3 cameraNormal = Vector3.right;
    public float cameraDistance = 8f;
    public float velocityDistOffset = 1f;
    public float velocityPosOffset = 1f;
    public float velocityRotOffset = 1f;
    public float velocitySmoothing = 3f;
    public float positionSmoothing = 3f;
    public float rotationSmoothing = 3f;
    public float fieldOfView = 80f;
    public LayerMask surfaceLayers;

    // Use this for initialization
    void Start ()
    {
        lastPos = target.position;
    }

    public override void OnStartMoving() {
        reset = true;
    }

    bool reset = false;
    Vector3 lastPos;
    Vector3 lastVelocity;

    public override void GetPositionAndLookVector( ref Vector3 pos , ref Vector3 forward , ref Vector3 up ) {
        // Find velocity
        if( Mathf.Approximately( Time.deltaTime , 0f ) )
            return;
        // On reset the velocity is measured from the target's current position, so the camera's
        // offset from the target is not taken for movement.
        if( reset ) {
            lastPos = target.position;
        }
        Vector3 velocity = Math.FlattenY(( target.position - lastPos ) / Time.deltaTime);
        velocity = Vector3.Lerp( lastVelocity , velocity , Time.deltaTime * velocitySmoothing );
        lastVelocity = velocity;
        lastPos = target.position;

        // Find desired camera position
        float actualDist = cameraDistance + velocity.magnitude * velocityDistOffset;
        // cameraNormal is used as given, so a non-unit vector scales the distance, for example a
        // length of 2 doubles it.
        Vector3 posOffset = cameraNormal * actualDist;
        Vector3 newPos = target.position + posOffset;
        // Example: velocity (2,0,0) with velocityPosOffset 1 moves the candidate 2 units along
        // negative x.
        newPos -= velocity * velocityPosOffset;

        float heightOffset = 10f;
        // With an infinite length on reset, ground far below is still found, so the first
        // placement always rests on a surface when there is one.
        float checkDist = reset ? Mathf.Infinity : heightOffset + posOffset.y;
        RaycastHit hit;
        if( Physics.Raycast( newPos + Vector3.up * heightOffset , -Vector3.up , out hit , checkDist , surfaceLayers ) ) {
            newPos = hit.point + Vector3.up * posOffset.y;
        }

        // velocityRotOffset shifts the aim point ahead along the direction of travel.
        Vector3 lookTarget = target.position + targetOffset + velocity * velocityRotOffset;

        if( reset ) {
            pos = newPos;
            forward = ( lookTarget - pos ).normalized;
            reset = false;
        }
        else {
            // Position and direction ease from the values passed in, so a snap happens only on
            // reset frames.
            pos = Vector3.Lerp( pos , newPos , Time.deltaTime * positionSmoothing );
            forward = Vector3.Slerp( forward , ( lookTarget - pos ).normalized , Time.deltaTime * rotationSmoothing );
        }
        up = Vector3.up;
    }

    public override void GetFieldOfView( ref float fov ) {
        fov = fieldOfView;
    }
}
