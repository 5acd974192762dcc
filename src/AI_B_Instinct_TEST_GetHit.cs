/*
 * Hurt reaction fed by damage events: damage without stun time marks a hit and keeps a copy of it.
 * The behaviour stays valid while hit or while the hit action plays.
 */
using UnityEngine;

public class AI_B_Instinct_TEST_GetHit : AI_Behaviour {

	public CharacterEvents characterEvents;
	
	public AI_A_GetHit getHitAction;

	DamageInfo lastDamageInfo;
	
	bool isHit = false;
	
	// Use this for initialization
	void Start () {
		characterEvents.damageEvent.Subscribe( DoDamage );
	}

	public void DoDamage( DamageInfo damageInfo )
	{
		if( damageInfo.stunTime <= 0.0f )
		{
			isHit = true;
			lastDamageInfo = damageInfo.Copy();
		}

		// While active, any damage, stunning damage included, replays the hurt action with the
		// last recorded non-stunning hit.
		if( isActive )
		{
			PlayHurt();
		}
	}
	
	public override bool IsValid ()
	{
		if( getHitAction.isPlaying )
		{
			return true;
		}

		if( isHit )
		{
			return true;
		}

		return false;
	}
	
	protected override void OnActivate ()
	{
		base.OnActivate ();

		PlayHurt();
	}
	
	protected override void OnDeactivate ()
	{
		base.OnDeactivate ();

		StopAllCoroutines();
	}
	
	public override void Behave ()
	{
		isHit = getHitAction.isPlaying;
	}

	void PlayHurt()
	{
		getHitAction.DoAction( lastDamageInfo );
	}

}
