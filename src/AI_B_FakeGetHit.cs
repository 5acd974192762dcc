using UnityEngine;

public class AI_B_FakeGetHit : AI_Behaviour {

	public CharacterEvents characterEvents;

	public AI_A_GetHit_Simple getHitAction;

	bool isHit = false;
	DamageInfo lastDamageInfo;
	
	// Use this for initialization
	void Start () {
		characterEvents.damageEvent.Subscribe( DoDamage );
	}
	
	/// <summary>
	/// The hurt animation replays on every damage taken while active, stunning damage included.
	/// Only damage without stun time marks a new hit; its copy is recorded before playing, so that
	/// damage is what gets played.
	/// </summary>
	public void DoDamage( DamageInfo damageInfo )
	{
		if( damageInfo.stunTime <= 0.0f )
		{
			isHit = true;
			lastDamageInfo = damageInfo.Copy();
		}
		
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
	
	void PlayHurt()
	{
		getHitAction.DoAction( lastDamageInfo );
	}

	protected override void OnDeactivate ()
	{
		base.OnDeactivate ();

		StopAllCoroutines();
	}

	/// <summary>
	/// The hit state lasts as long as the animation plays.
	/// </summary>
	public override void Behave ()
	{
		isHit = getHitAction.isPlaying;
	}

}
