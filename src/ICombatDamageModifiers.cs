using UnityEngine;

public class BlockingDamageModifier : SimpleDamageModifier
{
	public CharacterCombatController combatController;
	
	public override DamageInfo Modify (DamageInfo info)
	{
		if(combatController.isBlocking) {
			// While blocking, a blow from the front is Blocked and scaled by the multipliers; one
			// from behind is only Ineffective and lands in full.
			bool blocked = CheckBlocked(info);
			if(blocked) {
				info = base.Modify(info);
			}
			info.damageResult = blocked ? DamageResult.Blocked : DamageResult.Ineffective;
		}
		return info;
	}
	
	private bool CheckBlocked(DamageInfo info)
	{
		// Damage with no damager always counts as blocked.
		if(info.damager == null)
			return true;
		
		// damager needs to be in front of the defender in order to block, so that you cant block his back
		Vector3 vectToDamager = Math.FlattenY(info.damager.transform.position - transform.position).normalized;
		float dot = Vector3.Dot(vectToDamager, transform.forward);
		
		Debug.DrawLine(transform.position, transform.position + transform.forward, Color.white);
		Debug.DrawLine(transform.position, transform.position + vectToDamager, Color.green);
		
		// Dot above zero means the damager is in the front half of the defender.
		if(dot > 0.0f) {
			return true;
		}
		
		return false; 
	}
}

public class CheckAttackerDirectionModifier : DamageModifier 
{
	public Transform rootTransform;

	public override DamageInfo Modify (DamageInfo info)
	{
		// Damage without a damager is ignored, since no direction can be judged.
		if(info.damager == null) {
			info.damageResult = DamageResult.Ignored;
			return info;
		}
		
		Transform attacker = info.damager.transform;
		Vector3 fw = attacker.forward;
		Vector3 toVictim = Math.FlattenY(rootTransform.position - attacker.position).normalized;
		float dot = Vector3.Dot(fw, toVictim);
		
		// Attackers facing away from the victim do not land the hit.
		if(dot < 0.0f) {
			info.damageResult = DamageResult.Ignored;
		}
		
		return info;
	}
}
