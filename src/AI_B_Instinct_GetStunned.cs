/*
 * Stun reaction fed by damage events: damage with positive stun time marks the character stunned
 * and is stored. The behaviour stays valid while stunned or while the stun action plays.
 */
using UnityEngine;

public class AI_B_Instinct_GetStunned : AI_Behaviour {
	
	public CharacterEvents characterEvents;
	
	public AI_A_GetStunned getStunnedAction;
	bool isStunned = false;
	DamageInfo damageInfo;
	
	// Use this for initialization
	void Start () {
		characterEvents.damageEvent.Subscribe( DoDamage );
	}
	
	public void DoDamage( DamageInfo damageInfo )
	{
		if( damageInfo.stunTime > 0.0f )
		{
			isStunned = true;
			this.damageInfo = damageInfo;
		}
		
		// While active, any damage, stunning or not, replays the stun action with the last stored
		// stunning damage.
		if( isActive )
		{
			PlayStunned();
		}
	}
	
	public override bool IsValid ()
	{
		if( getStunnedAction.isPlaying )
		{
			return true;
		}
		
		if( isStunned )
		{
			return true;
		}
		
		return false;
	}
	
	protected override void OnActivate ()
	{
		base.OnActivate ();
		
		PlayStunned();
	}
	
	void PlayStunned()
	{
		getStunnedAction.GetStunned( damageInfo );
	}
	
	protected override void OnDeactivate ()
	{
		base.OnDeactivate ();
		
		StopAllCoroutines();
	}
	
	public override void Behave ()
	{
		// The stunned flag follows the stun action, so validity drops once it stops playing.
		isStunned = getStunnedAction.isPlaying;
	}
}
