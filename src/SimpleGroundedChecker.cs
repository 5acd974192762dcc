/*
 * Each frame, casts a ray down from castOffset above connectedTransform. It reports grounded, and
 * the tag of the object hit, when something on raycastLayers lies within castLength.
 */
using UnityEngine;
using System.Collections;

public class SimpleGroundedChecker : GroundedChecker
{
	public Transform connectedTransform;

	public float castOffset = 5.0f;
	public float castLength = 5.2f;
	public LayerMask raycastLayers;

	public override bool isGrounded { get; protected set; }

	private IEnumerator CheckGrounded()
	{
		while (true)
		{
			RaycastHit hit;
			// With the defaults the ray starts 5 units up and ends 0.2 units below the transform.
			if (Physics.Raycast(connectedTransform.position + Vector3.up * castOffset, -Vector3.up, out hit, castLength, raycastLayers.value))
			{
				_currentSurfaceTag = hit.transform.gameObject.tag;
				isGrounded = true;
			}
			else
			{
				_currentSurfaceTag = string.Empty;
				isGrounded = false;
			}

			yield return null;
		}
	}
}
