/*
 * Chimera hovering-attack phase: it becomes valid once the move-into-view action is in position,
 * starts the hovering fire action at the brain's attack target on activation, and keeps facing
 * that target while it behaves.
 */
using UnityEngine;

public class AI_B_Chimera_AttackPlayer_Hovering : AI_Behaviour {
	
	ChimeraControl _chimeraControl;
	
	GameObject _player;
	
	public AI_A_ChimeraMoveIntoView moveIntoView;
	
	public AI_A_FireAtPlayer_Hovering fireAtPlayer;
	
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
	
	public override bool IsValid ()
	{
		// Once active, the behaviour stays valid only while the fire action still reports
		// attacking, so a finished attack ends it even while still in position.
		if( isActive && ! fireAtPlayer.attacking )
		{
			return false;
		}

		return moveIntoView.inPosition;
	}
	
	protected override void OnDeactivate ()
	{
		// Deactivation resets the move-into-view action, then reports this combatant to the
		// chimera control as finished.
		moveIntoView.Reset();

		chimeraControl.RegisterAsFinished( combatant );
		
		base.OnDeactivate ();
	}
	
	protected override void OnActivate ()
	{
		if( brain.attackTarget == null || brain.attackTarget.navigationEntity == null ) return;
		
		base.OnActivate ();

		fireAtPlayer.StartAttack( brain.attackTarget.navigationEntity );
	}
	
	public override void Behave ()
	{
		if( brain.attackTarget != null && brain.attackTarget.navigationEntity != null && brain.attackTarget.gameStatus != CharacterGameStatus.dead )
		{
			focus.LookAt ( brain.attackTarget.navigationEntity );
		}
	}
	
	
	
}
