/*
 * Death instinct that is valid when the character status reports dead, or when no status is
 * assigned, and starts the death action on activation.
 */
using UnityEngine;

public class AI_B_Instinct_TEST_Dead : AI_Behaviour {

	public CharacterStatus characterStatus;
	
	public Animation animation;

	public AI_A_GetDead deathAction;

	public string deathAnimation = "die";

	public override bool IsValid ()
	{
		if( characterStatus == null ) return true;

		if( characterStatus.gameStatus == CharacterGameStatus.dead ) return true;

		return false;
	}
	
	protected override void OnActivate ()
	{
		deathAction.DoAction();
	}
	
	public override void Behave ()
	{
	}

}
