using UnityEngine;

/// <summary>
/// Keeps its object on a bone: the bone's position and rotation are copied every frame.
/// </summary>
public class FollowBone : MonoBehaviour
{
	public Transform bone;

	void LateUpdate()
	{
		if (bone != null)
		{
			transform.position = bone.position;
			transform.rotation = bone.rotation;
		}
	}
}
