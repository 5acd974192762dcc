/*
 * Moves a fire projectile in a straight line at constant velocity and linecasts each frame's step
 * against impactLayers. It flies on through colliders owned by the fire mouth's own combatant. Any
 * other hit damages a CombatDamageCollider if one is there, snaps the projectile to the impact
 * point, reports the hit to the fire mouth and destroys the projectile. Launch must be called
 * before movement starts.
 */
using UnityEngine;

public class FireProjectile : MonoBehaviour
{
	public DamageType damageType = DamageType.environmental;
	public float damage = 10.0f;
	public LayerMask impactLayers;
	
	private Transform _trans;
	private Vector3 velocity;
	private Vector3 lastPosition;
	
	[HideInInspector]
	public ChimeraFireMouth fireMouth;

	private Transform trans
	{
		get
		{
			if (_trans == null)
			{
				_trans = this.transform;
			}

			return _trans;
		}
	}
	
	/// <summary>
	/// Sets the velocity and the start point of the first linecast segment.
	/// </summary>
	public void Launch(Vector3 velocity)
	{
		this.velocity = velocity;
		this.lastPosition = this.trans.position;
	}
	
	private void Update()
	{
		// The step for this frame; for example, velocity (0,0,10) at 0.02 s moves 0.2 units.
		Vector3 newPosition = this.lastPosition + this.velocity * Time.deltaTime;
		
		RaycastHit info;
		if (Physics.Linecast(this.lastPosition, newPosition, out info, this.impactLayers.value))
		{
			CombatDamageCollider cdc = info.collider.GetComponent<CombatDamageCollider>();
			if (cdc != null && cdc.owner == fireMouth.combatant)
			{
				this.trans.position = newPosition;
			}
			else
			{
				if (cdc != null)
					cdc.GetHit(new DamageInfo(damageType, damage, fireMouth.combatant));
				
				// Impact at point
				this.trans.position = info.point;
				
				if (this.fireMouth != null)
				{
					this.fireMouth.OnHit(info, this.velocity);
				}
				
				Hierarchy.SafeDestroy(this.gameObject);
			}				
		}
		else
		{
			// No collision event
			this.trans.position = newPosition;
		}
		Debug.DrawLine(this.lastPosition, newPosition, Color.red);
		
		// Next frame's linecast starts where this one ended, so the segments chain with no gaps.
		this.lastPosition = newPosition;
	}
}
