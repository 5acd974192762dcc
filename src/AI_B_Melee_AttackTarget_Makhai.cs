/*
 * Melee attack behaviour that repeatedly starts attacks with a fixed hitInterval pause while the
 * target is alive and near enough. When registered as an attacker at the melee positioning, it
 * also needs that positioning's permission to attack.
 */
using UnityEngine;

public class AI_B_Melee_AttackTarget_Makhai : AI_Behaviour {
	
	public AI_A_AttackMelee attackMelee;
	
	public AI_I_MeleeTargeting meleeTargeting;
	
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
	/// true until it exceeds maxRange. With 2 and 3, closing to 1.9 units keeps it true up to 3
	/// units away. With no target it counts as in position.
	/// </summary>
	bool inPosition
	{
		get
		{
			if( brain.attackTarget == null )
			{
				return true;
			}
			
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
		// A playing attack keeps the behaviour valid regardless of target death or permission, so
		// the swing is not dropped by the validity check.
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

		// Only entities registered as attackers are gated here; one that is not registered skips
		// this check and depends on range alone.
		if( meleeTargeting != null && meleeTargeting.meleePositioning != null )
		{
			if( meleeTargeting.meleePositioning.IsAttacker( this.navigationEntity ) )
			{
				if( ! meleeTargeting.meleePositioning.AttackAllowedFor( this.navigationEntity ) )
				{
					return false;
				}
			}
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
		
		if( wasHitting )
		{
			wasHitting = false;
			
			Wait();
		}
		
		// Starting an attack sets wasHitting at once, so the pause is armed after this attack even
		// before the action reports playing.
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
