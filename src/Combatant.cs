/*
 * The combat view of a character. It exposes faction, position, health and status read from the
 * CharacterStatus above it, and finds limbs, navigation and the scene registration lazily. It
 * joins the CombatantRegistration on Start when registerOnStart is set and whenever its status
 * becomes active. It leaves on any other status, on death and on destroy. Attackers register with
 * it, and the sum of their threatLevel values is kept in totalThreatReceived.
 */
using UnityEngine;
using System.Collections.Generic;


public class Combatant : MonoBehaviour {

    private Transform _trans;
    public Transform cachedTransform{
        get{
            if(_trans == null){
                _trans = transform;
            }
            return _trans;
        }
    }
    
    private NavigationEntity _navigationEntity;
    public NavigationEntity navigationEntity {
        get {
            if(_navigationEntity == null) {
                _navigationEntity = GetComponent<NavigationEntity>();
            }
            return _navigationEntity;
        }
    }

    private CharacterStatus _characterStatus;
    private CharacterStatus characterStatus {
        get {
            if(_characterStatus == null) {
                _characterStatus = Hierarchy.GetComponentInParents<CharacterStatus>(transform);
            }
            return _characterStatus;
        }
    }

    public CombatFaction faction = CombatFaction.badGuys;
    private List<Combatant> _attackers = new List<Combatant>();
    public List<Combatant> attackers {
        get {
            return _attackers;
        }
        private set {
            _attackers = value;
        }
    }

    public float threatLevel = 1.0f;
    private float _totalThreatReceived = 0.0f;
    public float totalThreatReceived {
        get {
            return _totalThreatReceived;
        }
        private set {
            _totalThreatReceived = value;
        }
    }

    /// <summary>
    /// Read through CharacterStatus on every access, with no cached value.
    /// </summary>
    public float health {
        get {
            return characterStatus.health;
        }
    }

    public float maxHealth {
        get {
            return characterStatus.maxHealth;
        }
    }

    public CharacterGameStatus gameStatus {
        get {
            return characterStatus.gameStatus;
        }
    }

    private CombatantRegistration _registration;
    private CombatantRegistration registration {
        get {
            if(_registration == null) {
                // Looked up by tag on first use and then cached.
                _registration = Hierarchy.GetComponentWithTag<CombatantRegistration>();
            }
            return _registration;
        }
    }

    public CombatantType combatantType;

    private LimbLookup _limbs;
    public LimbLookup limbs {
        get {
            if(_limbs == null) {
                _limbs = Hierarchy.GetComponentInParents<LimbLookup>(cachedTransform);
            }
            return _limbs;
        }
    }

    public Vector3 position {
        get {
            return cachedTransform.position;
        }
    }

    public Combatant currentAttackTarget {
        get {
            if(brain != null) {
                return brain.attackTarget;
            }
            return null;
        }
    }

    private bool _isAttacking; 
    /// <summary>
    /// Changed only by the character's target attack event.
    /// </summary>
    public bool isAttacking {
        get { 
            return _isAttacking;
        }
    }

    public AI_BehaviourPrioritizer brain;
    public AI_I_WeightedTargetFinding targetFinding;
    public bool registerOnStart = false;
	public CharacterEvents characterEvents;


    void Awake()
    {
		characterEvents.deathEvent.Subscribe(Die);
		characterEvents.statusChangeEvent.Subscribe (OnStatusChanged);
        characterEvents.targetAttackEvent.Subscribe(OnTargetAttackEvent);
	}
	
	void Start ()
	{
        if(registerOnStart) {
            registration.Register(this);
        }
    }

    void OnDestroy() {
        // Uses the cached field rather than the property, so destroying a combatant that never
        // touched the registration does not start a lookup.
        if(_registration != null) {
            _registration.Unregister(this);
        }
    }

    public void RegisterAsAttacker(Combatant attacker) {
        // Threat is recomputed only when AddUnique returns true, so repeated registrations leave
        // it unchanged.
        if(attackers.AddUnique(attacker)) {
            CalculateThreat();
        }
    }

    public void UnregisterAsAttacker(Combatant attacker) {
        if(attackers.Remove(attacker)) {
            CalculateThreat();
        }
    }

    /// <summary>
    /// Rebuilds the sum from scratch and skips destroyed attackers: threat levels of 1 and 2.5 give
    /// 3.5.
    /// </summary>
    private void CalculateThreat() {
        float sum = 0.0f;
        foreach(Combatant c in attackers) {
            if(c != null) {
                sum += c.threatLevel;
            }
        }

        totalThreatReceived = sum;
    }

    public void OnTargetAttackEvent(bool attacking)
    {
        this._isAttacking = attacking;
    }

	/// <summary>
	/// Active status joins the registration; any other status leaves it.
	/// </summary>
	public void OnStatusChanged(CharacterGameStatus newStatus)
	{
		if(newStatus == CharacterGameStatus.active) {
            registration.Register(this);
        }
		else {
            registration.Unregister(this);
        }
	}
	
	public void Die(DamageInfo damageInfo)
	{
        // The target comes from the brain's attack target, so a combatant without a brain has
        // nothing to unregister from.
        if(currentAttackTarget != null) {
            currentAttackTarget.UnregisterAsAttacker(this);
        }
        registration.Unregister(this);
        if(navigationEntity != null) {
            navigationEntity.removeFromFlock = true;
        }
    }
}
