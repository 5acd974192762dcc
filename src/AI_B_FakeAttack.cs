/*
 * Repeating melee attack loop with no range or target checks: it starts an attack, waits while it
 * plays, then pauses for a random time before the next one.
 */
using UnityEngine;

public class AI_B_FakeAttack : AI_Behaviour {
	public AI_A_AttackMelee attackMelee;
	public float hitDuration = 1.0f;
	public float hitInterval = 1.0f;
	
	Timer hitTimer;
	bool wasHitting = false;
	
	Timer waitTimer;
	
	bool hitting
	{
		get
		{
			return attackMelee.isPlaying;
		}
	}
	
	bool waiting
	{
		get
		{
			return ! waitTimer.expired;
		}
	}
	
	public override bool IsValid ()
	{
		return true;
	}
	
	public override void Behave ()
	{
		if( hitting )
		{
			wasHitting = true;
			return;
		}
		
		if( waiting )
		{
			return;
		}
		
		if( wasHitting )
		{
			wasHitting = false;
			
			Wait();
		}

		if( ! hitting && ! waiting )
		{
			wasHitting = true;
			
			Hit();
		}
	}
	
	protected override void OnActivate ()
	{
	}
	
	protected override void OnDeactivate ()
	{
		wasHitting = false;
		
		attackMelee.StopAttack();
		
		StopAllCoroutines();
	}
	
	void Hit()
	{
		attackMelee.StartAttack();
	}
	
	void Wait()
	{
		// The pause is hitInterval plus up to half of it again; with hitInterval 1.0 it falls
		// between 1.0 and 1.5 seconds.
		waitTimer = new Timer( hitInterval + Random.Range( 0.0f, hitInterval / 2 ) );
	}
}
