/*
 * Always-valid fallback that, on activation, takes the player's Combatant as attack target and
 * then keeps facing it.
 */
using UnityEngine;

public class AI_B_Chimera_FireAtPlayer : AI_Behaviour {

	public override bool IsValid ()
	{
		return true;
	}
	
	protected override void OnActivate ()
	{
		brain.attackTarget = GameObject.FindWithTag( "PlayerCharacter" ).GetComponentInChildren<Combatant>();
	}
	
	public override void Behave ()
	{
		focus.LookAt ( brain.attackTarget.navigationEntity );
	}
}
