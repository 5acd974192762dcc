/*
 * Manages melee slots around a character: at start it lays out maxMeleeEnemies positions on an arc
 * in front of it and hands free ones to requesting enemies at random. Separately, enemies
 * registered as being at range take turns as the single current attacker. A coroutine rotates them
 * every attackerSwitchInterval seconds, with a short gap in which none may attack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AttackerMeleePositioning : MonoBehaviour {
	public NavigationEntity navigationEntity;
	public CharacterEvents characterEvents;
	public CombatFaction faction;
	public bool alignToActionAxis = false;
	Transform _trans;

	ActionAxis _actionAxis;
	
	public Vector3 actionForward = new Vector3( 0.0f, 0.0f, 1.0f );
	public int maxMeleeEnemies = 5;
	public float deploymentArc = 220.0f; //given in Degrees, should be an even number
	public float defaultAttackRange = 2.5f; //maximum Distance an Enemy Character can be from the position while attacking
	
	Vector3 forward
	{
		get
		{
			if( alignToActionAxis ) return actionAxis.forward;
			return actionForward;
		}
	}
	
	public Vector3 position
	{
		get
		{
			return navigationEntity.position;
		}
	}

	Transform trans { get{ if( _trans == null ) _trans = transform; return _trans; } }
	
	ActionAxis actionAxis
	{
		get
		{
			if( _actionAxis == null )
			{
				_actionAxis = Hierarchy.GetComponentWithTag<ActionAxis>();
			}
			return _actionAxis;
		}
	}

	List<AttackerMeleePosition> rangedPositions = new List<AttackerMeleePosition>();
	List<AttackerMeleePosition> freePositions = new List<AttackerMeleePosition>();
	
	public List<AttackerMeleePosition> allPositions
	{
		get
		{
			return rangedPositions;
		}
	}

	AI_MeleeCombatControl _combatControl;
	
	AI_MeleeCombatControl combatControl
	{
		get
		{
			if( _combatControl == null )
			{
				_combatControl = Hierarchy.GetComponentWithTag<AI_MeleeCombatControl>();
			}
			return _combatControl;
		}
	}

	void Start()
	{
		trans.forward = actionForward;
		
		for( int i = 0; i < maxMeleeEnemies; ++i )
		{
			// Angles are spread evenly from minus half the arc to plus half; with 5 enemies and
			// 220 degrees they are -110, -55, 0, 55 and 110.
			float degrees = -0.5f * deploymentArc + i * (deploymentArc / (maxMeleeEnemies - 1));
			
			// Each slot is actionForward turned by that angle, scaled to defaultAttackRange and
			// added to the character's position at start.
			Vector3 newDeploymentPosition = Math.RotateVectorAroundPoint( actionForward.normalized, Vector3.up, Quaternion.Euler(0, degrees, 0) ) * defaultAttackRange;
			
			newDeploymentPosition += navigationEntity.position;

			AttackerMeleePosition position = AttackerMeleePosition.CreatePosition( this, navigationEntity, newDeploymentPosition, transform );
			rangedPositions.Add( position );
			freePositions.Add( position );
		}

		combatControl.RegisterMeleePositioning( this, faction );

		characterEvents.deathEvent.Subscribe( Die );

	}

	/// <summary>
	/// Death unregisters this positioning from the melee combat control for its faction, then
	/// destroys the game object.
	/// </summary>
	public void Die( DamageInfo damageInfo )
	{
		combatControl.UnregisterMeleePositioning( this, faction );
		Hierarchy.SafeDestroy( gameObject );
	}
	
	/// <summary>
	/// Availability is separate from occupancy: an unavailable slot keeps its occupant but is
	/// skipped when free slots are rebuilt.
	/// </summary>
	public void SetAllPositionsToState( bool available )
	{
		foreach( AttackerMeleePosition position in allPositions )
		{
			position.available = available;
		}
	}
	
	/// <summary>
	/// Returns null when no slot is both available and unoccupied. Otherwise a random free slot is
	/// marked as held by the requester and taken off the free list.
	/// </summary>
	public AttackerMeleePosition RequestFreePosition( NavigationEntity requester )
	{
		RecheckPositions();
		
		if( freePositions.Count == 0 )
		{
			return null;
		}
		
		AttackerMeleePosition myPosition = Arrays.PickRandom(freePositions);
		if( myPosition == null )
		{
			return null;
		}
		
		myPosition.occupant = requester;
		
		freePositions.Remove( myPosition );
		
		return myPosition;
	}
	
	void RecheckPositions()
	{
		freePositions.Clear();
		
		foreach( AttackerMeleePosition position in allPositions )
		{
			if( position.available && position.occupant == null )
			{
				freePositions.Add( position );
			}
		}
	}
	
	/// <summary>
	/// Only the current occupant can release a slot. A slot that belongs to another positioning is
	/// logged and passed on to that positioning, which releases it there.
	/// </summary>
	public void GiveUpFreePosition( NavigationEntity requester, AttackerMeleePosition position )
	{
		if( position.occupant != requester ) return;
		
		if( ! allPositions.Contains( position ) )
		{
			Debug.LogError( "AttackerMeleePosition " + position + " does not belong here! This means the requester ("+ requester.connectedGameObject.name + ") has moved to a different attackTarget, without the script calling this function knowing about it. Unregistering at the correct place." );

			AttackerMeleePositioning correctMeleePositioning = position.meleePositioning;
			correctMeleePositioning.GiveUpFreePosition( requester, position );
			return;
		}
		
		freePositions.Add( position );
		position.occupant = null;
	}
	
	/// <summary>
	/// Only the single current attacker may attack; during a switch gap, or with no attacker set,
	/// nobody may.
	/// </summary>
	public bool AttackAllowedFor( NavigationEntity requester )
	{
		if( currentAttacker == requester ) return true;
		
		return false;
	}

	public bool IsAttacker( NavigationEntity requester )
	{
		if( enemiesAtRange.Contains( requester ) ) return true;

		return false;
	}

	List<NavigationEntity> enemiesAtRange = new List<NavigationEntity>();
	public float attackerSwitchInterval = 1.0f;
	NavigationEntity currentAttacker;


	/// <summary>
	/// Besides closing all slots, this clears the current attacker, which the switching coroutine
	/// can set again later.
	/// </summary>
	public void SetAllUnavailable()
	{
		SetAllPositionsToState( false );
		currentAttacker = null;
	}

	public void SetAllAvailable()
	{
		SetAllPositionsToState( true );
	}

	public void RegisterAtRange( NavigationEntity registrator )
	{
		if( ! enemiesAtRange.Contains( registrator ) )
		{
			enemiesAtRange.Add ( registrator );
		}
	}
	
	public void UnregisterAtRange( NavigationEntity registrator )
	{
		if( enemiesAtRange.Contains( registrator ) )
		{
			enemiesAtRange.Remove( registrator );
		}
	}

	/// <summary>
	/// True while the switching coroutine runs, so LateUpdate starts it only once per stretch with
	/// registered enemies.
	/// </summary>
	bool newEnemiesAtRange = false;

	/// <summary>
	/// When enemies first register, the first in the list becomes current attacker and the rotation
	/// coroutine starts. When the list empties, the attacker is cleared and the coroutine stopped.
	/// </summary>
	void LateUpdate()
	{
		if( ! newEnemiesAtRange )
		{
			if( enemiesAtRange.Count > 0 )
			{
				currentAttacker = enemiesAtRange[0];
				newEnemiesAtRange = true;
				
				StartCoroutine( "ManageAttackers" );
			}
		}
		
		if( enemiesAtRange.Count == 0 )
		{
			currentAttacker = null;
			newEnemiesAtRange = false;

			StopCoroutine( "ManageAttackers" );
		}



		trans.forward = alignToActionAxis ? actionAxis.forward : actionForward;
	}

	/// <summary>
	/// Every attackerSwitchInterval seconds a different registered entity is picked at random. The
	/// attacker is cleared for 0.2 seconds before the new one takes over. With only the current
	/// attacker registered, nothing changes.
	/// </summary>
	IEnumerator ManageAttackers()
	{
		while( true )
		{
			yield return new WaitForSeconds( attackerSwitchInterval );

			NavigationEntity newAttacker = GetFreeAttacker();
			if( newAttacker != null )
			{
				currentAttacker = null;

				yield return new WaitForSeconds( 0.2f );

				currentAttacker = newAttacker;
			}
		}
	}

	/// <summary>
	/// Walks the list backwards so null entries can be removed in place. The current attacker is
	/// left out of the candidates.
	/// </summary>
	NavigationEntity GetFreeAttacker()
	{
		List<NavigationEntity> availableEntities = new List<NavigationEntity>();

		for( int i = enemiesAtRange.Count - 1; i >= 0; --i )
		{
			NavigationEntity enemy = enemiesAtRange[i];
			if( enemy == null )
			{
				enemiesAtRange.RemoveAt( i );
				continue;
			}
			if( enemy != currentAttacker )
			{
				availableEntities.Add( enemy );
			}
		}

		if( availableEntities.Count == 0 ) return null;

		return Arrays.PickRandom( availableEntities );
	}


	void OnDrawGizmos()
	{
		if( rangedPositions.Count == 0 ) return;

		foreach( AttackerMeleePosition position in rangedPositions )
		{
			position.DrawGizmos();
		}

		NavigationEntity navEntity = navigationEntity;

		Gizmos.color = Color.white.SetA( 0.5f );

		int segments = 10;

		Vector3 oldPosition = Math.FlattenY( navEntity.position );
		for( int i = 0; i < segments; ++i )
		{
			float degrees = -0.5f * deploymentArc + i * (deploymentArc / (segments - 1) );

			Vector3 newPositionOnCircle = navEntity.position + Math.RotateVectorAroundPoint( forward.normalized, Vector3.up, Quaternion.Euler(0, degrees, 0) ) * defaultAttackRange;

			Gizmos.DrawLine( oldPosition, newPositionOnCircle );

			oldPosition = newPositionOnCircle;

			if( i == segments - 1 ) Gizmos.DrawLine( oldPosition, navEntity.position );
		}

	}
}
