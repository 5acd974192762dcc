/*
 * Follows the active player from a point behind it along the action axis and cameraHeight above
 * it. The camera pulls back farther with speed and shifts toward the direction the player faces.
 * Each frame it estimates a smoothed velocity from the player's last position and builds the
 * desired position. A downward raycast onto surfaceLayers then sets the camera's height, and the
 * camera lerps toward that point, or jumps there after OnStartMoving sets reset. The look
 * direction points at the player plus targetOffset, with its component along the action axis's
 * right vector removed.
 */
using UnityEngine;

public class GameCam : TargetedCameraScript
{
    public Vector3 targetOffset = new Vector3(0f,2f,0f);
    public float cameraHeight = 2f;
    public float cameraDistance = 8f;
    public float directionLookAmount = 1f;
    public float directionLookSmoothing = 1f;
    /// <summary>
    /// Extra distance per unit of speed. The default of 0 keeps the distance fixed at
    /// cameraDistance.
    /// </summary>
    public float velocityZoom;
    public float velocitySmoothing = 3f;
    public float positionSmoothing = 3f;
    public LayerMask surfaceLayers;
	
    private ActionAxis _actionAxis;
    public ActionAxis actionAxis{
        get{
            return _actionAxis = _actionAxis ?? Hierarchy.GetComponentWithTag<ActionAxis>();
        }
    }
    /// <summary>
    /// Read from the spawner on every access, so the camera follows a respawned player.
    /// </summary>
    public Transform player {
        get {
            return playerSpawner.activePlayer;
        }
    }

    private PlayerSpawner _playerSpawner;
    private PlayerSpawner playerSpawner {
        get {
            if( _playerSpawner == null )
                _playerSpawner = Hierarchy.GetComponentWithTag<PlayerSpawner>();
            return _playerSpawner;
        }
    }

    public bool debug;
    float fieldOfView;

    // Use this for initialization
    void Start ()
    {
        // The child camera's field of view is captured once and returned unchanged by
        // GetFieldOfView.
        fieldOfView = GetComponentInChildren<Camera>().fieldOfView;
        lastPos = player.position;
    }

    /// <summary>
    /// Resetting lastPos and lastVelocity makes the next velocity start at zero, instead of
    /// treating the jump from the old position as movement.
    /// </summary>
    public override void OnStartMoving() {
        reset = true;
        lastPos = player.position;
        lastVelocity = Vector3.zero;
    }

    bool reset = false;
    Vector3 lastPos;
    Vector3 lastVelocity;
    Vector3 directionLookOffset;
    Vector3 lookTarget;

    public override void GetPositionAndLookVector( ref Vector3 pos , ref Vector3 forward , ref Vector3 up ) {
        // Find velocity
        if( Mathf.Approximately( Time.deltaTime , 0f ) )
            return;
        // The early return on a zero frame time, just above, avoids dividing by zero here and
        // leaves the ref values as they were passed in.
        Vector3 velocity = Math.FlattenY(( player.position - lastPos ) / Time.deltaTime);
        // The blend factor is deltaTime times velocitySmoothing: at 60 fps and 3 it is about 0.05
        // per frame. Vector3.Lerp clamps the factor to 1, so on long frames the new velocity is
        // taken outright.
        velocity = Vector3.Lerp( lastVelocity , velocity , Time.deltaTime * velocitySmoothing );
        lastVelocity = velocity;
        lastPos = player.position;

        // Find desired camera position
        float actualDist = cameraDistance + velocity.magnitude * velocityZoom;
        // Example: cameraDistance 8, speed 2 and velocityZoom 0.5 give actualDist 9, so the offset
        // is 9 units along backward plus 2 units up.
        Vector3 posOffset = actionAxis.backward * actualDist + Vector3.up * cameraHeight;
        // On reset the look-ahead offset jumps to its full value. Otherwise it eases toward
        // player.forward times directionLookAmount.
        if( reset ) {
            directionLookOffset = player.forward * directionLookAmount;
        } else {
            directionLookOffset = Vector3.Lerp( directionLookOffset , player.forward * directionLookAmount , Time.deltaTime * directionLookSmoothing );
        }
        Vector3 newPos = player.position + directionLookOffset + posOffset;

        // The ray starts 10 units above the candidate point. On normal frames it reaches 10 plus
        // posOffset.y, roughly down to the player's own height, so lower ground is ignored. On
        // reset its length is unlimited.
        float heightOffset = 10f;
        float checkDist = reset ? Mathf.Infinity : heightOffset + posOffset.y;
        RaycastHit hit;
        if( Physics.Raycast( newPos + Vector3.up * heightOffset , -Vector3.up , out hit , checkDist , surfaceLayers ) ) {
            // The camera is kept posOffset.y above the surface that was hit.
            newPos = hit.point + Vector3.up * posOffset.y;
        }

        lookTarget = player.position + targetOffset;

        if( reset ) {
            pos = newPos;
            directionLookOffset = player.forward * directionLookAmount;
            reset = false;
        } else {
            // Lerps from the pos value passed in, so that value is the starting point of the
            // smoothing.
            pos = Vector3.Lerp( pos , newPos , Time.deltaTime * positionSmoothing );
        }

        Vector3 toTarget = lookTarget - pos;
        // Projecting onto the plane whose normal is actionAxis.right removes any sideways
        // component, so the view turns only within that plane.
        forward = Math.PlaneProjectVector( new Plane( actionAxis.right , player.position ) , toTarget ).normalized;
        up = Vector3.up;
    }

    public override void GetFieldOfView(ref float fov)
    {
        fov = fieldOfView;
    }

    /// <summary>
    /// Debug gizmos: a red unit ray and a yellow ray for the rest show the configured camera
    /// direction and distance, ignoring speed and look-ahead. The green line to lookTarget is drawn
    /// only while playing, because lookTarget is set at runtime.
    /// </summary>
    void OnDrawGizmos() {
        if( debug && player != null ) {
            Vector3 targetPos = player.transform.position + targetOffset;
            Vector3 posOffset = actionAxis.backward * cameraDistance + Vector3.up * cameraHeight;
 
            Vector3 camDir;

            // targetPos cancels out, so camDir is simply posOffset normalized.
            camDir = ( targetPos + posOffset - targetPos ).normalized ;

            Gizmos.color = Color.red;
            Gizmos.DrawRay( targetPos , camDir );
            if( cameraDistance > 1 ) {
                Gizmos.color = Color.yellow;
                Gizmos.DrawRay( targetPos + camDir , camDir * ( cameraDistance - 1f ) );
            }
            if( Application.isPlaying ) {
                Gizmos.color = Color.green;
                Gizmos.DrawLine( targetPos , lookTarget );
                Gizmos.DrawWireSphere( lookTarget , 0.2f );
            }
        }
    }
}
