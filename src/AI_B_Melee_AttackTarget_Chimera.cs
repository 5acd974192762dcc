/*
 * Chimera close-combat behaviour that repeatedly starts melee attacks with a fixed hitInterval
 * pause between them. It does so while the target is alive, near enough, and firing is not allowed
 * instead.
 */
using UnityEngine;

public class AI_B_Melee_AttackTarget_Chimera : AI_Behaviour {

	public AI_I_ChimeraFiringPermission firePermission;

	public AI_A_AttackMelee attackMelee;

	public float minRange = 2.0f;
	public float maxRange = 3.0f;

	public float hitDuration = 1.0f;
	public float hitInterval = 1.0f;

	Timer hitTimer;
	bool wasHitting = false;

	Timer waitTimer;

	bool hitting
	{
		get
		{
			return attackMelee.isPlaying;
		}
	}

	bool waiting
	{
		get
		{
			return ! waitTimer.expired;
		}
	}

	bool _closeEnough = false;
	/// <summary>
	/// Hysteresis: this becomes true once the flattened distance drops below minRange and stays
	/// true until it exceeds maxRange. With 2 and 3, a target reached at 1.9 units keeps it true
	/// until it is past 3. With no target it counts as in position.
	/// </summary>
	bool inPosition
	{
		get
		{
			if( brain.attackTarget == null ) return true;

			Vector3 myPosition = Math.FlattenY( trans.position );
			Vector3 targetPos = Math.FlattenY( brain.attackTarget.position );
			
			float distance = Vector3.SqrMagnitude( myPosition - targetPos );
			float minRangeSqr = minRange * minRange;
			float maxRangeSqr = maxRange * maxRange;

			if( ! _closeEnough )
			{
				if( distance < minRangeSqr )
				{
					_closeEnough = true;
				}
			}
			else
			{
				if( _closeEnough )
				{
					//Check against max range
					if( distance > maxRangeSqr )
					{
						_closeEnough = false;
					}
				}
			}

			return _closeEnough;
		}
	}
	
	public override bool IsValid ()
	{
		// An attack already playing keeps the behaviour valid even if the target died or firing
		// became allowed, so a swing is not dropped by the validity check.
		if( hitting )
		{
			return true;
		}
		
		if( brain.attackTarget == null || brain.attackTarget.gameStatus == CharacterGameStatus.dead )
		{
			return false;
		}
		
		if( hitting || waiting ) 
		{
			return true;
		}

		if( firePermission.isAllowedToFire )
		{
			return false;
		}
		
		return inPosition;
	}
	
	public override void Behave ()
	{
		if( brain.attackTarget != null )
		{
			focus.LookAt( brain.attackTarget.navigationEntity );
		}
		
		if( hitting )
		{
			wasHitting = true;
			return;
		}
		
		if( waiting )
		{
			return;
		}
		
		// After an attack ends, the first call starts the pause. The first call after the pause
		// starts the next attack and sets wasHitting at once, so the following pause is armed even
		// before the action reports playing.
		if( wasHitting )
		{
			wasHitting = false;
			
			Wait();
		}
		
		if( ! hitting && ! waiting )
		{
			wasHitting = true;
			
			Hit( brain.attackTarget.navigationEntity );
		}
	}

	void OnDrawGizmosSelected()
	{
		if( brain.attackTarget == null ) return;

		Gizmos.color = Color.red;
		GizmosUtils.DrawCircleXZ( navigationEntity.position, minRange );

		Gizmos.DrawSphere( brain.attackTarget.position, 0.2f );
	}

	protected override void OnActivate ()
	{
	}
	
	protected override void OnDeactivate ()
	{
		wasHitting = false;
		
		attackMelee.StopAttack();
		
		StopAllCoroutines();
	}

	void Hit( NavigationEntity target )
	{
		attackMelee.StartAttack();
	}
	
	void Wait()
	{
		waitTimer = new Timer( hitInterval );
	}
}
