/*
 * Always-valid flying behaviour that takes a position from the scene's FlyingPositions and flies
 * toward it. Whenever the current one is within minimumRange, it picks a new one.
 */
using UnityEngine;

public class AI_B_FlyToFlyingPosition : AI_Behaviour {

	public AI_A_Fly flying;

	CombatantRegistration _registration;
	FlyingPositions _flyingPositions;

	Transform nextFlyingPos;

	public float minimumRange = 5f;

	CombatantRegistration registration { get { if( _registration == null ) _registration = Hierarchy.GetComponentWithTag<CombatantRegistration>(); return _registration; } }

	FlyingPositions flyingPositions { get { if( _flyingPositions == null ) _flyingPositions = Hierarchy.GetComponentWithTag<FlyingPositions>(); return _flyingPositions; } }

	bool IsCloseEnough()
	{
		if( nextFlyingPos == null ) return false;

		// Arrival compares the squared length of the FlattenY offset with minimumRange squared;
		// with minimumRange 5 anything under 25 counts.
		if( Math.FlattenY( nextFlyingPos.position - trans.position ).sqrMagnitude < minimumRange * minimumRange )
		{
			return true;
		}

		return false;
	}

	public override bool IsValid ()
	{
		// Target selection happens during the validity check, not in Behave, so a position is
		// fetched or replaced on each check.
		if( nextFlyingPos == null )
		{
			nextFlyingPos = flyingPositions.GetFlyingPosition();
		}

		if( IsCloseEnough() )
		{
			nextFlyingPos = flyingPositions.GetFlyingPosition();
		}

		return true;
	}

	protected override void OnDeactivate ()
	{

	}

	public override void Behave()
	{
		if( nextFlyingPos == null ) return;

		flying.FlyTo( nextFlyingPos.position );
	}
}
