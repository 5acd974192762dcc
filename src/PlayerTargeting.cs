/*
 * Picks the character's target every frame while targeting runs. Opponents from the combatant
 * registry are filtered by flat distance and by how far ahead they lie, then sorted straightest
 * first, and the first one with no obstacle in the line of sight wins. Listeners on
 * onTargetChanged hear only real changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class PlayerTargeting : CharacterScript
{
	public LayerMask obstacleLayers;
	public float minTargetRange = 0.0f;
	public float maxTargetRange = 5.0f;
	/// <summary>
	/// A candidate's dot with the facing must exceed this: -1 admits all but dead behind, 0 only
	/// the front half, 0.7 a cone of about 46 degrees either side.
	/// </summary>
	public float straightDotLimit = -1.0f;
	/// <summary>
	/// Built in Awake from the inspector values so ApplyPreset(null) can put them back.
	/// </summary>
	TargetingPreset defaultPreset;
	public EventInfo<Combatant> onTargetChanged = new EventInfo<Combatant>();
	
	public List<CombatantDotLink> enemiesInRange { get; private set; }
	
	Combatant _currentTarget;
	public Combatant currentTarget
	{
		get { return _currentTarget; }
		private set
		{
			// onTargetChanged fires only when the value differs, including a change to null.
			if( _currentTarget != value )
			{
				_currentTarget = value;
				onTargetChanged.Invoke( value );
			}
		}
	}
	
	CombatantRegistration _combatantRegistration;
	CombatantRegistration combatantRegistration
	{
		get
		{
			if( _combatantRegistration == null )
			{
				_combatantRegistration = Hierarchy.GetComponentWithTag<CombatantRegistration>();
			}
			
			return _combatantRegistration;
		}
	}
	
	void Awake()
	{
		enemiesInRange = new List<CombatantDotLink>();
		defaultPreset = new TargetingPreset(minTargetRange, maxTargetRange, straightDotLimit);
	}
	
	void Start()
	{
		StartTargeting();
	}
	
	public void StartTargeting()
	{
		// Started and stopped by name so StopCoroutine with the same string can end it.
		StartCoroutine("GetTarget");
	}
	
	public void StopTargeting()
	{
		StopCoroutine("GetTarget");
	}
	
	public void ApplyPreset(TargetingPreset preset)
	{
		if( preset == null )
		{
			preset = defaultPreset;
		}
		
		minTargetRange = preset.minRange;
		maxTargetRange = preset.maxRange;
		straightDotLimit = preset.straigthDotLimit;
	}
	
	IEnumerator GetTarget()
	{
		while( true )
		{
			UpdateTarget();
			yield return null;
		}
	}
	
	public void UpdateTarget()
	{
		// Stays null when nothing qualifies, which clears the target.
		Combatant newTarget = null;
		
		var enemies = GetEnemiesInRange(minTargetRange, maxTargetRange, straightDotLimit);
		if( enemies.Count > 0 )
		{
			enemies.Sort(StraightestDotSorter);
			
			foreach(var link in enemies)
			{
				if( CanSeeTarget(link.combatant) )
				{
					newTarget = link.combatant;
					break;
				}
			}
		}
		
		currentTarget = newTarget;
	}
	
	List<CombatantDotLink> GetEnemiesInRange(float minRange, float maxRange, float dotLimit)
	{
		// The same list is refilled on each call and is also what the gizmos draw.
		enemiesInRange.Clear();
		
		var minSqr = minRange * minRange;
		var maxSqr = maxRange * maxRange;
		
		var opponents = combatantRegistration.GetOpposingForce(character.combatant.faction);
		
		foreach(var opponent in opponents)
		{
			if( opponent == null ||
				opponent.gameStatus == CharacterGameStatus.dead ) continue;
			
			// Height is ignored, and squared lengths avoid a square root: with a range of 0 to 5,
			// an enemy 3 units away has 9, inside 0 to 25.
			var toOpponent = Math.FlattenY(opponent.cachedTransform.position - trans.position);
			float distSqr = toOpponent.sqrMagnitude;
			
			if( distSqr >= minSqr && distSqr <= maxSqr )
			{
				var dirToOpponent = toOpponent.normalized;
				
				var dotToPlayer = Vector3.Dot(dirToOpponent, trans.forward);
				
				if( dotToPlayer > dotLimit )
				{
					enemiesInRange.Add(new CombatantDotLink(opponent, dotToPlayer));
				}
			}
		}
		
		return enemiesInRange;
	}
	
	static int StraightestDotSorter(CombatantDotLink a, CombatantDotLink b)
	{
		// Comparing b to a sorts in descending order, so a dot of 0.9 comes before 0.4.
		return b.dotToPlayer.CompareTo(a.dotToPlayer);
	}
	
	/// <summary>
	/// Only an obstacle-layer hit between the character and the target counts as blocked; the ray
	/// ends at the target.
	/// </summary>
	bool CanSeeTarget(Combatant c)
	{
		RaycastHit hit;
		var towardTarget = c.cachedTransform.position - trans.position;
		// The ray starts at the character's own unflattened position, so height differences count
		// here.
		return !Physics.Raycast(trans.position, towardTarget, out hit, towardTarget.magnitude, (int)obstacleLayers);
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		DrawRangeGizmo(minTargetRange, maxTargetRange, straightDotLimit);
		
		if( enemiesInRange != null )
		{
			Gizmos.color = Color.grey;
			foreach(var enemy in enemiesInRange)
			{
				if( enemy.combatant != null )
				{
					GizmosUtils.DrawRingXZ(enemy.combatant.cachedTransform.position, 0.7f, 0.9f);
				}
			}
		}
		
		if( currentTarget != null )
		{
			Gizmos.color = Color.black;
			GizmosUtils.DrawRingXZ(currentTarget.cachedTransform.position, 0.7f, 0.9f);
		}
	}
	
	public void DrawRangeGizmo(float minRange, float maxRange, float dot)
	{
		var toward = Math.FlattenY(trans.forward).normalized;
		// Acos is only defined on -1 to 1; a dot of 0 gives 90 degrees and a normalized arc of
		// 0.5.
		dot = Mathf.Clamp(dot, -1.0f, 1.0f);
		var angle = Mathf.Acos(dot) * Mathf.Rad2Deg;
		var normalized = angle/180.0f;
		
		DrawLimit(minRange, maxRange, angle);
		DrawLimit(minRange, maxRange, -angle);
		
		GizmosUtils.DrawArcXZ(trans.position, toward * minRange, normalized);
		GizmosUtils.DrawArcXZ(trans.position, toward * maxRange, normalized);
	}
	
	void DrawLimit(float minRange, float maxRange, float angle)
	{
		// Yaw only, turning the flattened heading to one edge of the cone.
		var rot = Quaternion.Euler(0, angle, 0);
		var toward = Math.FlattenY(trans.forward).normalized;
		
		var startPos = trans.position + rot * toward * minRange;
		var endpos = trans.position + rot * toward * maxRange;
		
		Gizmos.DrawLine(startPos, endpos);
	}
	
	
}
