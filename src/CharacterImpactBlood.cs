/*
 * Spawns the blood prefab at the impact point, then casts a ray from that point mostly downward
 * along the hit direction. If the ray meets the ground layer within 20 units, a random prefab from
 * splats is placed just above the hit point, facing along the ground normal.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterImpactBlood : MonoBehaviour
{
	public GameObject blood;

	public List<GameObject> splats;

	public GameObject bloodSplat;

	public LayerMask groundLayer;

	public Transform owner;

	public float bloodDistance = 5.0f;

	public void DoEffect(CombatImpactInfo impactInfo)
	{
		Transform cam = Camera.main.transform;
		float distance = (transform.position - cam.position).sqrMagnitude;

		GameObject blood = Instantiate(this.blood, impactInfo.impactPoint, Quaternion.identity) as GameObject;

		Transform trans = owner != null ? owner.transform : blood.transform;
		Vector3 localImpactVector = impactInfo.impactVector;
		Plane plane = new Plane(-trans.forward, trans.position);
		Vector3 planeProjection = Math.PlaneProjectVector(plane, localImpactVector);
		Vector3 normalProjection = localImpactVector - planeProjection;

		bool falling = true;
		Vector3 dir = falling ? localImpactVector : planeProjection;
		// Forces the ray at least 0.8 downward, so an impact vector of (1, 0, 0) becomes (1, -0.8,
		// 0) and a sideways blow still reaches the floor.
		dir.y = Mathf.Min(dir.y, -0.8f);

		RaycastHit hit;
		if(Physics.Raycast(impactInfo.impactPoint, dir, out hit, 20, groundLayer.value)) {
			Quaternion q = Quaternion.LookRotation(hit.normal);
			if(splats.Count > 0) {
				// The 0.05 lift keeps the splat from sitting exactly on the ground surface; an
				// empty splats list places nothing.
				Instantiate(splats[Random.Range(0, splats.Count)], hit.point + new Vector3(0.0f, 0.05f, 0.0f), q);
			}
		}
	}
}
