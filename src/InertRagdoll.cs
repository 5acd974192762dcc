using UnityEngine;

/// <summary>
/// Marks a ragdoll prefab: its base body (the pelvis) is what a killing blow pushes.
/// </summary>
public class InertRagdoll : MonoBehaviour
{
	public Rigidbody baseBody;
	public Transform baseTransform;
}
