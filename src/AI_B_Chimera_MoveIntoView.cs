/*
 * Chimera phase that brings it into view of the player. On activation it tells the player a
 * special attack started, targets the player's Combatant and starts the move action. Deactivation
 * sends the matching end message.
 */
using UnityEngine;

public class AI_B_Chimera_MoveIntoView : AI_Behaviour {

	ChimeraControl _chimeraControl;

	public AI_A_ChimeraMoveIntoView moveIntoView;

	GameObject _player;

	ChimeraControl chimeraControl
	{
		get
		{
			if( _chimeraControl == null )
			{
				_chimeraControl = Hierarchy.GetComponentWithTag<ChimeraControl>();
			}
			return _chimeraControl;
		}
	}

	GameObject player
	{
		get
		{
			if( _player == null )
			{
				_player = GameObject.FindWithTag( "PlayerCharacter" );
			}
			return _player;
		}
	}
	
	/// <summary>
	/// Order matters: being in position always ends the phase, and a move already under way keeps
	/// it valid without clearance. Otherwise it can start only with attack clearance from the
	/// chimera control.
	/// </summary>
	public override bool IsValid ()
	{
		if( chimeraControl == null ) return false;

		if( moveIntoView.inPosition ) return false;
		
		if( moveIntoView.moving ) return true;
		
		if( ! chimeraControl.HasAttackClearance( combatant ) ) return false;

		if ( ! isActive ) return true;
		
		return moveIntoView.moving;
	}
	
	protected override void OnActivate ()
	{
		player.SendMessage( "SpecialAttackStarted", SendMessageOptions.DontRequireReceiver );
		
		brain.attackTarget = player.GetComponentInChildren<Combatant>();
		
		moveIntoView.MoveIntoView();
	}
	
	protected override void OnDeactivate ()
	{		
		player.SendMessage( "SpecialAttackEnded", SendMessageOptions.DontRequireReceiver );
	}
	
	public override void Behave ()
	{
	}
}
