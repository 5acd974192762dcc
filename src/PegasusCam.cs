/*
 * Chase camera for the object tagged "Pegasus". The camera and aim offsets are taken through the
 * target's transform with Math.MakeRelativeTo, it rolls with steering, and its field of view
 * widens with throttle. Each frame, position, forward and up are lerped from the values stored on
 * the previous frame, so the first frames ease in from zero vectors.
 */
using UnityEngine;

public class PegasusCam : CameraScript
{
    public Transform target{
        get{
            if( _target == null ){
                _target = GameObject.FindGameObjectWithTag( "Pegasus" ).transform;
            }
            return _target;
        }
    }

    public PegasusInput input{
        get{
            if( _input == null ){
                _input = target.GetComponentInChildren< PegasusInput >();
            }
            return _input;
        }
    }

    public CombatantRegistration comReg{
        get{
            if( _comReg == null ){
                // Looked up among this camera's own children, not the target's.
                _comReg = GetComponentInChildren< CombatantRegistration >();
            }
            return _comReg;
        }
    }

    private Vector3 _pos;
    private Vector3 _forward;
    private Vector3 _up;
    private Vector3 _targetPos;
    
    private Transform _target;
    private PegasusInput _input;
    private CombatantRegistration _comReg;

    public Vector3 cameraOffset = new Vector3(0f, 3f, -10f);
    public Vector3 targetOffset = Vector3.zero;
    public float bankingAngle = 10f;
    public float defaultFov = 90f;
    public float additionalFov = 10f;
    public float smooting = 4f;
    

    public override void GetPositionAndLookVector( ref Vector3 pos , ref Vector3 forward , ref Vector3 up ) {
        pos = target.position + Math.MakeRelativeTo( target , cameraOffset );
        Vector3 relativeTarget = target.position + Math.MakeRelativeTo( target , targetOffset );
        forward = (relativeTarget - pos).normalized;
        // Example: steering 0.5 and bankingAngle 10 roll the up vector 5 degrees around
        // -target.forward.
        up = Quaternion.AngleAxis( input.steering * bankingAngle , -target.forward ) * Vector3.up;

        // Vector3.Lerp clamps t to 1. forward and up are blended linearly without renormalizing,
        // so they can come out shorter than unit length.
        float t = smooting * Time.deltaTime;
        pos = Vector3.Lerp( _pos , pos , t );
        forward = Vector3.Lerp( _forward , forward , t );
        up = Vector3.Lerp( _up , up , t );
        
        _pos = pos;
        _up = up;
        _forward  = forward;
        _targetPos = relativeTarget;
    }

    public override void GetFieldOfView( ref float fov ) {
        // Example: throttle 1 with the defaults gives 90 + 10 = 100 degrees.
        fov = defaultFov + input.throttle * additionalFov;
    }
	
    void OnDrawGizmosSelected() {
        Gizmos.color = Color.cyan;
        Gizmos.DrawSphere( _targetPos , 0.3f);
    }
}
