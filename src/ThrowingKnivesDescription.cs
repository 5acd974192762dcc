using UnityEngine;

/// <summary>
/// The description for Throwing Knife weapon.
/// </summary>
public class ThrowingKnivesDescription : ProjectileWeaponDescription
{
	#region WeaponDescription
	/// <summary>
	/// Throws a knife towards targeted opponent
	/// </summary>
	public void ThrowKnife()
	{
		// Stop the aiming coroutine first so it can no longer turn the character after the knife
		// has left the hand.
		StopAim();
		
		Transform limb = character.limbs.GetLimb(spawnLimbName);
		// With no target the knife follows the character's flattened facing; with a target it aims
		// from the spawn limb straight at the target, height included.
		Vector3 forward = targetTransform == null ? trans.forward.FlattenY() : (targetTransform.position - limb.position);
		Vector3 dir = forward.normalized;
		
		// Create projectile
		GameObject newObj = (GameObject)Instantiate(projectilePrefab, limb.position, Quaternion.LookRotation(dir));
		
		Projectile projectile = newObj.GetComponent<Projectile>();
		projectile.SetOwner(character.rootTransform.gameObject);
		
		Transform projTrans = newObj.transform;
		// Tilts the knife upward by aimUpOffset degrees around its own right axis, after the spawn
		// rotation is set.
		projTrans.RotateAround(-projTrans.right, aimUpOffset * Mathf.Deg2Rad);
		
		// Feed targets to the projectile
		GuidedProjectile guidedProjectile = projectile as GuidedProjectile;
		if(guidedProjectile != null)
		{
			guidedProjectile.SetTarget(targetTransform);
		}
	}

	#endregion
}
