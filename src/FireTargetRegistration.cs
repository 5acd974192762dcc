using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scene's list of points that fire-breathing flyers may aim at, found by the tag
/// "FireTargetRegistration".
/// </summary>
public class FireTargetRegistration : MonoBehaviour
{
	/// <summary>
	/// Read directly by the target finders, which skip destroyed entries.
	/// </summary>
	public List<FireTarget> fireTargets = new List<FireTarget>();

	/// <summary>
	/// Registering a target twice keeps one entry.
	/// </summary>
	public void Register(FireTarget target)
	{
		if (target != null)
		{
			fireTargets.AddUnique(target);
		}
	}

	/// <summary>
	/// Does nothing for a target that is not registered.
	/// </summary>
	public void Unregister(FireTarget target)
	{
		fireTargets.Remove(target);
	}
}
