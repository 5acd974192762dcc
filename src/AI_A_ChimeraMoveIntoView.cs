using UnityEngine;
using System.Collections;

//
// Moves the Chimera into view.
// 
public class AI_A_ChimeraMoveIntoView : MonoBehaviour {

	public LayerMask groundLayers;
	
	public AI_BehaviourPrioritizer brain;
	
	bool _moving = false;
	public bool moving {
		get {
			return _moving;
		}
	}
	
	bool _inPosition = false;
	public bool inPosition {
		get {
			return _inPosition;
		}
	}
	
	Camera _cam;
	Camera cam {
		get {
			if( _cam == null ) {
				_cam = Camera.main;
			}
			return _cam;
		}
	}
	
	public CharacterAttackSounds attackSounds;
	
	public Transform rootTransform;

	public float minDistanceToGround = 10f;
	public float attackHeightOffset = 3f;
	public float viewportOffset = 0.1f;
	public float attackDistance = 30f;
	
	Vector3 endPosition;
	Vector3 startPosition;
	
	Vector3 camForward;
	Vector3 targetForward;
	
	/// <summary>
	/// A second call while moving is ignored so two moves never run at once.
	/// </summary>
	public void MoveIntoView() {
		if( ! moving ) {
			StartCoroutine("DoMoveIntoView");
		}
	}
	
	
	IEnumerator DoMoveIntoView() {
		
		float rnd = Random.Range(-1f,1f);
		// Random side: -1 or +1; Sign returns 1 for zero, so the right side is chosen then.
		float dir = Mathf.Sign(rnd);

		GetMovePositions(dir);

		attackSounds.PlayAttackSound();
		
		_moving = true;
		_inPosition = false;
		
		// Fixed two-second swoop; position and heading follow the same eased progress.
		float duration = 2.0f;

		Timer timer = new Timer(duration);
		Vector3 forward = rootTransform.forward; 
		while(timer) {
			
			// Linearly interpolate towards the position
			float prog = EasingFunction.easeOut.Ease(timer.progress);
			
			// Move
			rootTransform.position = Vector3.Lerp( startPosition, endPosition, prog );
			
			// Turn towards the player
			forward = Vector3.Slerp( camForward, targetForward,  prog );
			rootTransform.forward = forward;
			
			// Slight banking when accelerating
			float bank = dir * 125 * (1.0f-prog*prog);
			bank *= Mathf.Deg2Rad;
			// Rotation is applied after setting forward each frame, so the bank does not add up
			// across frames.
			rootTransform.RotateAround(rootTransform.forward, bank);

			yield return null;
		}
		
		_moving = false;
		_inPosition = true;
	}
	
	void GetMovePositions(float direction) {
		camForward 	 = Math.FlattenY( cam.transform.forward );
		targetForward = Math.FlattenY( -cam.transform.forward );

		// With viewportOffset 0.1 the start is at viewport x 1.1 or -0.1, just outside the screen
		// on the chosen side.
		float xvp = 0.5f + viewportOffset;
		float xvp_mv = 0.5f + (xvp*direction);
		
		// Aim at the player (height middle ("aesthetic"))
		// Moves up/down just-in-case. Can be optimized
		endPosition = cam.ViewportToWorldPoint( new Vector3(0.5f, 0.6f, attackDistance) );
		startPosition = cam.ViewportToWorldPoint( new Vector3(xvp_mv, 0.6f, attackDistance) );
		
		RaycastHit hit;
		// Cast from 50 units above the end point so ground under a high end position is still
		// found.
		if( Physics.Raycast( endPosition + Vector3.up*50, -Vector3.up, out hit, Mathf.Infinity, groundLayers) ) {
			// Avoid terrain, keep attacker above terrain
			bool isBelowTerrain = endPosition.y - hit.point.y < minDistanceToGround;
			if(isBelowTerrain) {
				endPosition = hit.point + Vector3.up*minDistanceToGround;
			}
		}
		
		// Actual target height offset (such that we can shoot stuff):
		startPosition.y = endPosition.y + attackHeightOffset;
		
		// Teleport to startPosition:
		rootTransform.position = startPosition;

		// Rotate a bit towards the player ("seek")
		camForward = Math.RotateVectorAroundPoint( camForward, Vector3.up, Quaternion.Euler( 0, -direction*5, 0 ) );

		// Point forward vector towards the clamped "forward vector"
		rootTransform.forward = camForward;
	}
	
	public void Reset() {
		_inPosition = false;
		_moving = false;
	}
	
}
