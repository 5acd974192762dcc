using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Finds a character's limbs (bones and holder nodes such as "Torso", "weapon_right" or "saddle")
/// among the transforms below it by name, ignoring case, so "Torso" and "torso" are the same limb.
/// </summary>
public class LimbLookup : MonoBehaviour
{
	Dictionary<string, Transform> limbs = new Dictionary<string, Transform>(System.StringComparer.OrdinalIgnoreCase);

	/// <summary>
	/// The transform below this object with that name, the shallowest first; null for an unknown
	/// or empty name. A found limb is remembered until it is destroyed.
	/// </summary>
	public Transform GetLimb(string limbName)
	{
		if (string.IsNullOrEmpty(limbName))
		{
			return null;
		}

		Transform limb;
		if (limbs.TryGetValue(limbName, out limb) && limb != null)
		{
			return limb;
		}

		limb = FindLimb(limbName);
		if (limb != null)
		{
			limbs[limbName] = limb;
		}
		return limb;
	}

	/// <summary>
	/// Breadth-first over all descendants, inactive ones included.
	/// </summary>
	Transform FindLimb(string limbName)
	{
		Queue<Transform> open = new Queue<Transform>();
		open.Enqueue(transform);
		while (open.Count > 0)
		{
			Transform current = open.Dequeue();
			for (int i = 0; i < current.childCount; ++i)
			{
				Transform child = current.GetChild(i);
				if (string.Equals(child.name, limbName, System.StringComparison.OrdinalIgnoreCase))
				{
					return child;
				}
				open.Enqueue(child);
			}
		}
		return null;
	}
}
