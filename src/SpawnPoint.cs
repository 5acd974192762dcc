/*
 * Value pair of spawn position and rotation, copied from a Transform when constructed.
 */
using UnityEngine;

public struct SpawnPoint {
	public Vector3 position;
	public Quaternion rotation;
	
	public SpawnPoint(Transform t) {
		this.position = t.position;
		this.rotation = t.rotation;
	}
}
