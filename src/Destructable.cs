using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A prop that breaks once: it hides its renderers and colliders, plays its break effect at
/// effectPos and asks the tagged PickupManager for the pickups it drops. Reset puts it back whole,
/// e.g. when a PickupRespawnGroup restores its props on respawn.
/// </summary>
public class Destructable : MonoBehaviour, IResettable
{
	/// <summary>
	/// Where the break effect plays and the pickups appear; this object when unset.
	/// </summary>
	public Transform effectPos;
	public GameObject breakEffect;

	bool broken;
	List<Renderer> hiddenRenderers = new List<Renderer>();
	List<Collider> hiddenColliders = new List<Collider>();

	void Awake()
	{
		if (effectPos == null)
		{
			effectPos = transform;
		}
	}

	/// <summary>
	/// Does nothing once broken.
	/// </summary>
	public void Break()
	{
		if (broken)
		{
			return;
		}
		broken = true;

		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			if (r.enabled)
			{
				r.enabled = false;
				hiddenRenderers.Add(r);
			}
		}
		foreach (Collider c in GetComponentsInChildren<Collider>())
		{
			if (c.enabled)
			{
				c.enabled = false;
				hiddenColliders.Add(c);
			}
		}

		if (breakEffect != null)
		{
			Instantiate(breakEffect, effectPos.position, effectPos.rotation);
		}

		PickupManager pickups = Hierarchy.GetComponentWithTag<PickupManager>();
		if (pickups != null)
		{
			pickups.SpawnPickups(this);
		}
	}

	/// <summary>
	/// Shows and enables again what Break switched off.
	/// </summary>
	public void Reset()
	{
		if (!broken)
		{
			return;
		}
		broken = false;

		foreach (Renderer r in hiddenRenderers)
		{
			if (r != null)
			{
				r.enabled = true;
			}
		}
		foreach (Collider c in hiddenColliders)
		{
			if (c != null)
			{
				c.enabled = true;
			}
		}
		hiddenRenderers.Clear();
		hiddenColliders.Clear();
	}
}
