/*
 * Hit reaction that, each time it behaves, also runs the assigned flying behaviour's Behave.
 */
using UnityEngine;

public class AI_B_Instinct_TEST_GetHitFlying : AI_B_Instinct_TEST_GetHit {

	public AI_Behaviour flyingBehaviour;

	public override void Behave ()
	{
		base.Behave ();

		flyingBehaviour.Behave();
	}
}
