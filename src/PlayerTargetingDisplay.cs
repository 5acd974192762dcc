using UnityEngine;

/// <summary>
/// Follows a PlayerTargeting's target changes and passes them to SetTarget only while enabled;
/// enabling catches up with the current target and disabling clears it.
/// </summary>
public abstract class PlayerTargetingDisplay : CharacterScript
{
	public bool startEnabled;
	public PlayerTargeting targeting;
	
	Combatant _currentTarget;
	protected Combatant currentTarget
	{
		get { return _currentTarget; }
		private set { _currentTarget = value; }
	}
	
	void Awake()
	{
		targeting.onTargetChanged.Subscribe(OnTargetChanged);
		
		if( !startEnabled )
		{
			enabled = false;
		}
	}
	
	void OnEnable()
	{
		if( targeting.currentTarget != null )
		{
			_SetTarget(targeting.currentTarget);
		}
	}
	
	void OnDisable()
	{
		if( currentTarget != null )
		{
			_SetTarget(null);
		}
	}
	
	void OnTargetChanged(Combatant newTarget)
	{
		if( enabled )
		{
			_SetTarget(newTarget);
		}
	}
	
	void _SetTarget(Combatant newTarget)
	{
		// Filters repeats, so subclasses see each change once; currentTarget still holds the old
		// target during SetTarget.
		if( newTarget == currentTarget )
		{
			return;
		}
		
		SetTarget(newTarget);
		currentTarget = newTarget;
	}
	
	public abstract void SetTarget(Combatant newTarget);
}
