using UnityEngine;

/// <summary>
/// Hands back the ragdoll that Ragdoll.CreateAlignedRagdoll made, once the wait on it is over.
/// </summary>
public class RagdollReturner
{
	public GameObject ragdoll;
}
