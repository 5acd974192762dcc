/*
 * Flying variant that moves between flying positions while firing. It is valid only while the
 * fire-target finder has a current target. It starts firing at that target on activation and stops
 * firing on deactivation.
 */
using UnityEngine;

public class AI_B_FlyToFlyingPosition_Firing : AI_Behaviour {

	public AI_I_FireTargetFinding fireTargeting;
	public AI_A_Fly flying;
	public AI_A_FireAtTargetFlying firing;

	CombatantRegistration _registration;
	FlyingPositions _flyingPositions;

	Transform nextFlyingPos;

	public float minimumRange = 5f;

	FireTarget lastTarget = null;

	CombatantRegistration registration { get { if( _registration == null ) _registration = Hierarchy.GetComponentWithTag<CombatantRegistration>(); return _registration; } }
	
	FlyingPositions flyingPositions { get { if( _flyingPositions == null ) _flyingPositions = Hierarchy.GetComponentWithTag<FlyingPositions>(); return _flyingPositions; } }

	bool IsCloseEnough()
	{
		if( nextFlyingPos == null ) return false;
	
		// Arrival compares the squared length of the FlattenY offset with minimumRange squared,
		// for example under 25 for a range of 5.
		if( Math.FlattenY( nextFlyingPos.position - trans.position ).sqrMagnitude < minimumRange * minimumRange )
		{
			return true;
		}

		return false;
	}

	public override bool IsValid ()
	{
		if( nextFlyingPos == null )
		{
			nextFlyingPos = flyingPositions.GetFlyingPosition();
		}
		
		// The flying position is picked or replaced before the target check, so it still advances
		// on calls that return false.
		if( IsCloseEnough() )
		{
			nextFlyingPos = flyingPositions.GetFlyingPosition();
		}

		if( fireTargeting.currentTarget == null ) return false;

		return true;
	}
	
	protected override void OnDeactivate ()
	{
		firing.StopFire();
	}

	protected override void OnActivate ()
	{
		// The target is handed to the firing action only here; a later change of currentTarget
		// affects only validity and movement.
		firing.FireAtTarget( fireTargeting.currentTarget );
	}

	public override void Behave()
	{
		if( fireTargeting.currentTarget == null ) return;

		flying.FlyTo( nextFlyingPos.position );
	}
}
