/*
 * Spawns blood at a sword impact and places a random splat where a downward ray meets the ground.
 * Both happen only when the main camera is within bloodDistance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ImpactEffectBlood : ImpactEffect
{
	public GameObject blood;
	public Transform bloodPos;
	public List<GameObject> splats;
	public GameObject bloodSplat;
	public LayerMask groundLayer;

	public float bloodDistance = 5.0f;

	public override IEnumerator DoEffect(Vector3 hitPosition)
	{
		Transform camTrans = Camera.main.transform;
		
		float dist = (this.transform.position - camTrans.position).sqrMagnitude;
		// Squared distances avoid a square root: with bloodDistance 5 the limit is 25, so a
		// sqrMagnitude of 30 (about 5.5 units) skips the effect.
		if (dist > this.bloodDistance * this.bloodDistance)
		{
			yield break; 
		}
		
		Vector3 pos1 = this.bloodPos.position;

		// bloodPos is sampled one frame apart and its motion gives the spray direction. If it
		// moved less than 0.01 units, its rotation is used instead.
		yield return null;

		Vector3 pos2 = this.bloodPos.position;

		Vector3 directionVector = pos2 - pos1;

		Quaternion bloodEmitDirection = (directionVector).sqrMagnitude > 0.0001f ? Quaternion.LookRotation(directionVector) : this.bloodPos.rotation;

		GameObject.Instantiate(this.blood, hitPosition, bloodEmitDirection);
		
		Transform ownerTransform = owner.transform;

		directionVector = directionVector.normalized;

		// The plane faces the owner's back and passes through the owner. Projecting onto it strips
		// the direction's component along the owner's forward axis, and vecIsOk keeps the original
		// direction only when that component points forward.
		Plane minDistPlane = new Plane(-ownerTransform.forward, ownerTransform.position);
		Vector3 planeMappedDirection = Math.PlaneProjectVector(minDistPlane, directionVector);
	
		Vector3 difVectorRealAndMapped = directionVector - planeMappedDirection;

		// If blood is going to be emitted into the body of the character which belongs to us
		bool vecIsOk = Vector3.Dot(difVectorRealAndMapped.normalized, ownerTransform.forward) > 0.0f;

		Vector3 usedVec = vecIsOk ? directionVector : planeMappedDirection;

		// Make sure it hits the ground.
		usedVec.y = Mathf.Min(usedVec.y, -0.8f);

		RaycastHit hit;

		// Because y was capped at -0.8, a direction of (1,0,0) becomes (1,-0.8,0), so this 20-unit
		// ray always angles downward.
		if (Physics.Raycast(hitPosition, usedVec, out hit, 20.0f, this.groundLayer.value))
		{
			Quaternion normalRot = Quaternion.LookRotation(hit.normal);

			if (splats.Count > 0)
			{
				// Integer Random.Range excludes the upper bound, so every splat can be picked. The
				// splat sits 0.05 units above the hit, facing along the normal.
				GameObject.Instantiate(splats[UnityEngine.Random.Range(0, splats.Count)], hit.point + new Vector3(0, 0.05f, 0), normalRot);
			}
		}
	}
}
