using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the characters handed to it from standing in each other: each frame, two members closer
/// than the sum of their influence ranges are pushed apart on the ground plane, each by half of
/// the overlap times repulseStrength per second. Members that ask to leave, or are gone, are
/// dropped.
/// </summary>
public class FlockCreator : MonoBehaviour
{
	public float repulseStrength = 4f;

	List<IFlockMember> members = new List<IFlockMember>();

	/// <summary>
	/// Adds the flock members on the object or below it.
	/// </summary>
	public void AddToFlock(GameObject go)
	{
		foreach (IFlockMember member in go.GetComponentsInChildren<IFlockMember>())
		{
			member.removeFromFlock = false;
			members.AddUnique(member);
		}
	}

	void Update()
	{
		members.RemoveAll(m => (m as Object) == null || m.removeFromFlock);
		for (int i = 0; i < members.Count; ++i)
		{
			for (int j = i + 1; j < members.Count; ++j)
			{
				IFlockMember a = members[i], b = members[j];
				if (!a.isActive || !b.isActive)
				{
					continue;
				}
				Vector3 apart = Math.FlattenY(a.position - b.position);
				float overlap = a.influenceRange + b.influenceRange - apart.magnitude;
				if (overlap <= 0f)
				{
					continue;
				}
				Vector3 direction = apart.sqrMagnitude > 0f ? apart.normalized : Vector3.right;
				Vector3 push = direction * overlap * 0.5f * repulseStrength * Time.deltaTime;
				a.ApplyRepulseForce(push);
				b.ApplyRepulseForce(-push);
			}
		}
	}
}
