/*
 * Picks a locomotion animation for a character from how fast and in which direction it moves.
 * Start builds a VelocityTracker from the transform and launches CheckState, which once per frame
 * reads the tracked velocity and classifies it with FindSpeed, which in turn asks GetWalkDirection
 * for the heading relative to the facing. It passes the result to SwitchTo, which cross-fades only
 * when the class changes. Forget pauses the classification for a number of frames, and
 * prevForward, refreshed at the end of each frame, lets FindSpeed detect turning on the spot.
 */
using UnityEngine;
using System.Collections;

public class AIMovementAnimation : MonoBehaviour {
	
	// State of this NPC
	public enum SpeedType { none, idle, walk, run, walkBack, strafeRight, strafeLeft, rotateIdle }
	protected enum JumpDirection { none, up, down }
	public enum WalkDirection { forward, backward, left, right }
	
	
	Animation animations;
	AI_A_Grounding grounding;

	public string walkAnimation;
	public string runAnimation;
	public string idleAnimation;
	public string walkBackAnimation;
	public string strafeLeftAnimation;
	public string strafeRightAnimation;
	
	public string jumpUp;
	public string fallDown;
	
	public string rotateIdle;
	
	public bool allowStrafe = false;
	public bool allowBackward = false;
	public bool allowRotate = false;
	
	/// <summary>
	/// Speed bands, compared squared against the velocity: with the defaults, a squared speed below
	/// 0.01 is idle, below 4 is walking, and anything else is running.
	/// </summary>
	public float idleThreshold = 0.1f;
	public float walkThreshold = 2f;
	/// <summary>
	/// Cosine limit used only when allowStrafe is set: 0.7 means movement more than about 46
	/// degrees off the facing counts as a strafe, and past about 134 degrees as backward.
	/// </summary>
	public float strafeThreshold = 0.7f;
	
	/// <summary>
	/// Last classification; it stays unchanged while Forget is counting down.
	/// </summary>
	SpeedType current = SpeedType.idle;
	
	VelocityTracker velocityTracker;
	Vector3 velocity;
	/// <summary>
	/// Type whose animation is currently cross-faded. It starts as none so the first SwitchTo
	/// always plays, and CheckState resets it to none while disabled so that re-enabling replays
	/// the clip.
	/// </summary>
	SpeedType runningAnimation = SpeedType.none;
	
	public SpeedType currentAnimation {
		get { return current; }
	}
	
	/// <summary>
	/// Frames left during which CheckState skips classification.
	/// </summary>
	int forget = 0;
	
	Transform _trans;
	Transform trans {
		get {
			if (_trans == null) {
				_trans = transform;
			}
			return _trans;
		}
	}

	void Start() {
		animations = GetComponentInChildren<Animation>();
		velocityTracker = new VelocityTracker( trans, true );
		prevForward = trans.forward;
		animations.CrossFade( idleAnimation );
		
		StartCoroutine( "CheckState" );
	}
	
	Vector3 prevForward;
	void OnDrawGizmos() {
		GizmosUtils.DrawArrowXZ( trans.position, trans.forward );
		Gizmos.color = Color.cyan;
		GizmosUtils.DrawArrowXZ( trans.position, velocity.normalized );
	}
	
	/// <summary>
	/// Thresholds are squared so they compare with sqrMagnitude without a square root; for example,
	/// speed 1.5 gives 2.25, which lies between 0.01 and 4, so walk. Direction comes from the
	/// FlattenY result, while the speed uses the full velocity.
	/// </summary>
	protected SpeedType FindSpeed(Vector3 velocity) {
		Vector3 normalizedVelocity = Math.FlattenY(velocity).normalized;
		WalkDirection walkDir = GetWalkDirection(normalizedVelocity);
		float sqrMag = velocity.sqrMagnitude;
		if( sqrMag < idleThreshold*idleThreshold ) {
			if( allowRotate ) {
				// Turn rate is estimated from the change of the forward vector since the last
				// CheckState frame; for example, a change of 0.002 over a 0.02 s frame gives 0.1,
				// above 0.05, so rotateIdle.
				Vector3 angVel = (trans.forward - prevForward)/Time.deltaTime;
				float angle = angVel.magnitude;
				if( angle > 0.05f ) {
					return SpeedType.rotateIdle;
				}
				return SpeedType.idle;
			} else {
				return SpeedType.idle;
			}
		} else if( sqrMag < walkThreshold*walkThreshold ) { 
			// walking:
			if( walkDir == WalkDirection.forward ) {
				return SpeedType.walk;
			} else if( walkDir == WalkDirection.backward ) {
				return SpeedType.walkBack;
			} else if( walkDir == WalkDirection.right ) {
				return SpeedType.strafeRight;
			} else if( walkDir == WalkDirection.left ) {
				return SpeedType.strafeLeft;
			} else {
				return SpeedType.walk;
			}
		} else {
			// running:
			if( walkDir == WalkDirection.forward ) {
				return SpeedType.run;
			} else if( walkDir == WalkDirection.backward ) {
				return SpeedType.walkBack;
			} else if( walkDir == WalkDirection.right ) {
				return SpeedType.strafeRight;
			} else if( walkDir == WalkDirection.left ) {
				return SpeedType.strafeLeft;
			} else {
				return SpeedType.run;
			}
		}
	}

	private WalkDirection GetWalkDirection(Vector3 moveDirection) {
		// Both vectors are unit length, so frvalue is the cosine of the angle between movement and
		// facing: 1 straight ahead, 0 sideways, -1 straight back.
		float frvalue = Vector3.Dot(moveDirection, trans.forward);
		
		if( allowStrafe == false ) {
			if( allowBackward == false ) {
				return WalkDirection.forward;
			} else {
				if( frvalue < 0f ) {
					return WalkDirection.backward;
				} else {
					return WalkDirection.forward;
				}
			}
		} else {
			if( frvalue > strafeThreshold ) {
				return WalkDirection.forward;
			} else if( frvalue < strafeThreshold && frvalue > -strafeThreshold ) {
				// The sign of the dot with the right vector picks the side, and zero counts as
				// left.
				float rtValue = Vector3.Dot(trans.right, moveDirection);
				if( rtValue > 0f ) {
					return WalkDirection.right;
				} else {
					return WalkDirection.left;
				}
			} else {
				if( allowBackward ) {
					return WalkDirection.backward;
				} else {
					return WalkDirection.forward;
				}
			}
		}
	}

	protected void SwitchTo(SpeedType t) {
		
		// Repeating the same type does nothing, so the cross-fade is not restarted every frame;
		// none matches no case, so passing it only records none.
		if( t != runningAnimation ) {
			switch( t ) {
			case SpeedType.walk:
				animations.CrossFade(walkAnimation);
				break;
			case SpeedType.run:
				animations.CrossFade(runAnimation);
				break;
			case SpeedType.walkBack:
				animations.CrossFade(walkBackAnimation);
				break;
			case SpeedType.strafeLeft:
				animations.CrossFade(strafeLeftAnimation);
				break;
			case SpeedType.strafeRight:
				animations.CrossFade(strafeRightAnimation);
				break;
			case SpeedType.idle:
				animations.CrossFade(idleAnimation);
				break;
			case SpeedType.rotateIdle:
				animations.CrossFade( rotateIdle );
				break;
			}
			runningAnimation = t;
		}
	}
	
	private IEnumerator CheckState() {
		while (true) {
			// Coroutines keep running while the component is disabled, so this check stops
			// classification during that time and resets runningAnimation.
			if (enabled) {
				velocity = velocityTracker.velocity;
				// Forget(3) skips three frames: forget goes 3, 2, 1 down to 0 with no
				// classification, and the fourth frame classifies again.
				if (forget == 0) {
					SpeedType speed = FindSpeed(velocity);
					SwitchTo(speed);
					current = speed;
				}
				
				if (forget > 0) {
					forget -= 1;
				}
			} else {
				runningAnimation = SpeedType.none;
			}
			// Updated after classification so that FindSpeed always compares against the previous
			// frame's facing.
			prevForward = trans.forward;
			
			yield return null;
		}
	}
	
	public void Forget(int frames) {
		forget = frames;
	}
}
