using UnityEngine;

/// <summary>
/// A lightning bolt from its parent to its target: it stands at the parent and points at the
/// target every frame, for as long as it lives. Whoever made it destroys it.
/// </summary>
public class ElectricArc : MonoBehaviour
{
	public Transform target;
	public Transform parent;
	public float lifeTime = 1.0f;

	void Update()
	{
		if (parent == null || target == null)
		{
			return;
		}
		transform.position = parent.position;
		Vector3 toTarget = target.position - parent.position;
		if (toTarget.sqrMagnitude > 0f)
		{
			transform.rotation = Quaternion.LookRotation(toTarget);
		}
	}
}
