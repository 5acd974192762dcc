/*
 * Melee approach behaviour. While the attack target is beyond the sweet range and its current
 * polygon is reachable, it locks the travel target onto the attack target, moves there and looks
 * along the movement direction.
 */
using UnityEngine;

public class AI_B_Melee_AdvanceToHangBackRange : AI_Behaviour {

	public AI_I_TestMeleeRange ranger;
	public AI_I_MeleeTargeting meleeTargeting;

	/// <summary>
	/// Returns true only when the target is beyond maxSweetRange: with maxSweetRange 3, a squared
	/// flattened distance above 9 means still too far and worth advancing.
	/// </summary>
	bool InsideValidRange( Vector3 targetPosition )
	{
		Vector3 myPosition = Math.FlattenY( trans.position );
		Vector3 targetPos = Math.FlattenY( targetPosition );
		
		float distance = Vector3.SqrMagnitude( myPosition - targetPos );
		float maxSweetRangeSqr = ranger.meleeRange.maxSweetRange * ranger.meleeRange.maxSweetRange;

		return distance > maxSweetRangeSqr;
	}

	public override bool IsValid ()
	{
		if( brain.attackTarget == null ) return false;
		
		if( ! InsideValidRange( brain.attackTarget.navigationEntity.position ) ) return false;


		if( pathing.IsReachable( brain.attackTarget.navigationEntity.currentPolygon ) ) return true;
		
		return false;
	}

	public override void Behave ()
	{
		brain.travelTarget.LockOn( brain.attackTarget.transform );
		
		travel.MoveTo( brain.travelTarget );
		
		focus.LookAlong( travel.moveDirection );
	}

	/// <summary>
	/// Editor gizmos draw the line to the target, then three shapes around the target: the minimum
	/// range in red, the sweet-range ring in green and the maximum range in cyan.
	/// </summary>
	public override void DrawGizmos ()
	{
		if( brain.attackTarget != null )
		{
			Color cyan = Color.cyan; 
			
			Gizmos.color = cyan.SetA( 0.3f );
			
			Gizmos.DrawLine( navigationEntity.position, brain.attackTarget.navigationEntity.position );
			
			Gizmos.color = Color.red;
			GizmosUtils.DrawCircleXZ( brain.attackTarget.navigationEntity.position, ranger.meleeRange.minimumRange );
			
			Gizmos.color = Color.green;
			GizmosUtils.DrawRingXZ( brain.attackTarget.navigationEntity.position, ranger.meleeRange.minSweetRange, ranger.meleeRange.maxSweetRange );
			
			Gizmos.color = Color.cyan;
			GizmosUtils.DrawCircleXZ( brain.attackTarget.navigationEntity.position, ranger.meleeRange.maximumRange );
		}
	}

}
