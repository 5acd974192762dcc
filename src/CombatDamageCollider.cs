/*
 * Receives hits for one character. GetHit ignores hits that arrive while the grace timer is still
 * running, passes the rest through the modifiers, sets the victim and raises the received-damage
 * event. When disableColliderOnDeath is set, status changes turn the collider on and off.
 * RepulseForce pairs a duration with a force for DamageInfo to carry.
 */
using UnityEngine;

public struct RepulseForce {
    public float repulseTime;
    public Vector3 repulseForce;

    public RepulseForce(float repulseTime, Vector3 repulseForce) {
        this.repulseTime = repulseTime;
        this.repulseForce = repulseForce;
    }
}

public class CombatDamageCollider : MonoBehaviour {

	public CharacterEvents characterEvents;
    public bool disableColliderOnDeath = true;
	public DamageModifier[] modifiers = new DamageModifier[0];

	public float graceTime = 0.2f;
	private Timer graceTimer;
	
	private Collider _attachedCollider;
	Collider attachedCollider{
		get{
			if(_attachedCollider == null){
				_attachedCollider = collider;
			}
			return _attachedCollider;
		}
	}

	private Combatant _owner;
	public Combatant owner {
		get {
			if(_owner == null) {
				_owner = Hierarchy.GetComponentInParents<Combatant>(transform);
			}
			return _owner;
		}
	}
	
	void Start(){
		characterEvents.deathEvent.Subscribe(Die);
		characterEvents.statusChangeEvent.Subscribe (OnStatusChanged);
		graceTimer = new Timer(graceTime);
	}
	
	public void OnStatusChanged(CharacterGameStatus newStatus){
		if(gameObject == null) {
			return;
		}

		if(!disableColliderOnDeath)
			return;

		// With disableColliderOnDeath set, the collider is enabled only while the status is active.
		if(newStatus == CharacterGameStatus.active) {
			if(attachedCollider != null) {
				attachedCollider.enabled = true;
			}
		}
		else {
			if(attachedCollider != null) {
				attachedCollider.enabled = false;
			}
		}
	}
	
	public void Die(DamageInfo damageInfo){
	}

	public DamageInfo GetHit(DamageInfo damageInfo)
	{
		// A hit inside the grace window comes back as Ignored, with no modifiers applied and no
		// event raised; an accepted hit restarts the timer.
		if(!graceTimer.expired) {
			damageInfo.damageResult = DamageResult.Ignored;
			return damageInfo;
		}

		graceTimer = new Timer(graceTime);

		// Each modifier receives the previous modifier's result, so the order of the array decides
		// the final outcome.
		foreach(DamageModifier modifier in modifiers) {
			damageInfo = modifier.Modify(damageInfo);
		}

		if(owner != null && owner.gameObject != null) {
			damageInfo.victim = owner;
		}

		characterEvents.OnReceivedDamage(damageInfo);
		return damageInfo;
	}
}
