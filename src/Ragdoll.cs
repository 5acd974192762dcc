using UnityEngine;
using System.Collections;

/// <summary>
/// Swaps a character for its ragdoll in the same pose.
/// </summary>
public static class Ragdoll
{
	/// <summary>
	/// Makes the ragdoll at the character and gives each of its bones the local pose of the
	/// character's bone of the same name; the ragdoll is handed back through ret once the physics
	/// has had a step to take it over.
	/// </summary>
	public static Coroutine CreateAlignedRagdoll(GameObject character, GameObject ragdollPrefab, RagdollReturner ret)
	{
		return Coroutines.Run(Create(character, ragdollPrefab, ret));
	}

	static IEnumerator Create(GameObject character, GameObject ragdollPrefab, RagdollReturner ret)
	{
		Transform source = character.transform;
		GameObject ragdoll = (GameObject)Object.Instantiate(ragdollPrefab, source.position, source.rotation);
		foreach (Transform bone in ragdoll.GetComponentsInChildren<Transform>())
		{
			Transform match = Find(source, bone.name);
			if (match != null && bone != ragdoll.transform)
			{
				bone.localPosition = match.localPosition;
				bone.localRotation = match.localRotation;
			}
		}
		yield return new WaitForFixedUpdate();
		ret.ragdoll = ragdoll;
	}

	static Transform Find(Transform root, string boneName)
	{
		foreach (Transform t in root.GetComponentsInChildren<Transform>())
		{
			if (t.name == boneName)
			{
				return t;
			}
		}
		return null;
	}
}
