/*
 * Marks an object as a fire target. It registers on Start with the FireTargetRegistration found by
 * tag and unregisters when destroyed. Other code reads its position through cachedTransform.
 */
using UnityEngine;

public class FireTarget : MonoBehaviour
{
	public bool registerOnStart = true;

	private FireTargetRegistration _registration;
	
	/// <summary>
	/// Looked up by tag on first use, then cached.
	/// </summary>
	private FireTargetRegistration registration
	{
		get
		{
			if (_registration == null)
			{
				_registration = Hierarchy.GetComponentWithTag<FireTargetRegistration>();
			}

			return _registration;
		}
	}
	
	private Transform _trans;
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

	public Transform cachedTransform
	{
		get
		{
			return this.trans;
		}
	}
	
	private void Start()
	{
		if (this.registerOnStart)
		{
			this.registration.Register(this);
		}
	}
	
	private void OnSafeDestroy()
	{
		this.registration.Unregister(this);
	}
	
	/// <summary>
	/// Unregisters on destruction even when registerOnStart was false and Register never ran.
	/// </summary>
	private void OnDestroy()
	{
		if (registration != null)
			this.registration.Unregister(this);
	}
	
	/// <summary>
	/// Editor-only marker: a translucent red sphere with a solid outline, radius 0.2.
	/// </summary>
	private void OnDrawGizmosSelected()
	{
		Color c = new Color (1, 0, 0, 1);
		Gizmos.color = new Color (c.r, c.g, c.b, 0.7f);
		Gizmos.DrawSphere (this.trans.position, 0.2f);
		Gizmos.color = new Color(c.r, c.g, c.b, 1);
		Gizmos.DrawWireSphere (this.trans.position, 0.2f);
	}
}
