/*
 * Always-valid fallback that only faces the attack target whenever one is set.
 */
using UnityEngine;


public class AI_B_Idle : AI_Behaviour {
	
	public override bool IsValid ()
	{
		return true;
	}
	
	public override void Behave ()
	{
		if( brain.attackTarget != null )
		{
			focus.LookAt ( brain.attackTarget.navigationEntity );
		}
	}
}
