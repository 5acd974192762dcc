/*
 * Gives other scripts one access point to a character's parts and to level-filtered logging. Each
 * component property searches this object and its children on first use and keeps the result.
 * Unity treats a destroyed component as equal to null, so a later access searches again. Velocity
 * comes from a tracker created in Awake over the root transform, so reading it before Awake has
 * run throws.
 */
using UnityEngine;

public class Character : MonoBehaviour {
	public const string PLAYERCHARACTER_TAG = "PlayerCharacter";
	
	private Transform _trans; 
	private LimbLookup _limbs;
	private CharacterMovementRMC _movement;
	private CharacterController _controller;
	private AnimationProperties _properties;
	private CharacterAnimationSets _animations;
	private CharacterGroundedChecker _ground;
	private CharacterCombatController _combat;
	private Combatant _combatant;
	private CharacterEvents _events;
	
	private VelocityTracker velocityTracker;
	
	public Transform rootTransform { get { 
		if (_trans == null) _trans = transform; 
		return _trans;
	} }
	public LimbLookup limbs { get {
		// A null result, for example when no child has a LimbLookup, is not kept, so each later
		// access searches again.
		if (_limbs == null) _limbs = GetComponentInChildren<LimbLookup>();
		return _limbs;
	} }
	public CharacterMovementRMC movement { get {
		if (_movement == null) _movement = GetComponentInChildren<CharacterMovementRMC>();
		return _movement;
	} }
	public CharacterController controller { get {
		if (_controller == null) _controller = GetComponentInChildren<CharacterController>();
		return _controller;
	} }
	public AnimationProperties properties { get { 
		if (_properties == null) _properties = GetComponentInChildren<AnimationProperties>();
		return _properties;
	} }
	public CharacterAnimationSets animations { get { 
		if (_animations == null) _animations = GetComponentInChildren<CharacterAnimationSets>();
		return _animations; 
	} }
	public CharacterGroundedChecker ground { get { 
		if (_ground == null) _ground = GetComponentInChildren<CharacterGroundedChecker>();
		return _ground; 
	} }
	public CharacterCombatController combat { get { 
		if (_combat == null) _combat = GetComponentInChildren<CharacterCombatController>();
		return _combat; 
	} }
	public Combatant combatant { get { 
		if (_combatant == null) _combatant = GetComponentInChildren<Combatant>();
		return _combatant; 
	} }
	public CharacterEvents events { get { 
		if (_events == null) _events = GetComponentInChildren<CharacterEvents>();
		return _events; 
	} }
	
	public Vector3 velocity { get { return velocityTracker.velocity; } }
	
	private void Awake() {
		velocityTracker = new VelocityTracker(rootTransform, true);
	}
	
	#region Debug
	public DebugLevel debugLevel = DebugLevel.ALL;
	public enum DebugLevel {
		/// <summary>
		/// The levels are cumulative: ALL passes logs, warnings and errors; WARINGS passes warnings
		/// and errors; ERRORS passes only errors; NONE passes nothing.
		/// </summary>
		NONE, ERRORS, WARINGS, ALL
	}
	
	public void Broadcast(string message) {
		Broadcast(message, null);
	}
	
	public void Broadcast(string message, object arg) {
		// The implicit bool check skips sending once the GameObject has been destroyed, and
		// receivers without a matching method are ignored rather than reported.
		if (gameObject) {
			gameObject.BroadcastMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Uses this GameObject as the log context, so selecting the console entry highlights it in the
	/// editor.
	/// </summary>
	public void Log(object message) {
		Log(message, gameObject);
	}
	
	public void Log(object message, Object context) {
		if (debugLevel == DebugLevel.ALL) {
			Debug.Log(message, context);
		}
	}
	
	public void LogWarning(object message) {
		LogWarning(message, gameObject);
	}
	
	public void LogWarning(object message, Object context) {
		if (debugLevel == DebugLevel.ALL || debugLevel == DebugLevel.WARINGS) {
			Debug.LogWarning(message, context);
		}
	}
	
	public void LogError(object message) {
		LogError(message, gameObject);
	}
	
	public void LogError(object message, Object context) {
		if (debugLevel == DebugLevel.ALL || debugLevel == DebugLevel.WARINGS || debugLevel == DebugLevel.ERRORS) {
			Debug.LogError(message, context);
		}
	}
	#endregion
}
