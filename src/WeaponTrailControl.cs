/*
 * Starts the attack trail on each assigned trail when activated and stops it when deactivated;
 * null slots are skipped.
 */
using UnityEngine;

public class WeaponTrailControl : EffectController
{
	public WeaponTrailRenderer[] trails;
	
	protected override void SetState(bool state)
	{
		base.SetState(state);
		
		foreach( var t in trails )
		{
			if( t != null )
			{
				if( state )
				{
					t.StartAttack();
				}
				else
				{
					t.StopAttack();
				}
			}
		}
	}
	
	
}
