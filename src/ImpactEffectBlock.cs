/*
 * Spawns the blockEffect prefab, unrotated, at the impact point found by ImpactEffect.
 */
using UnityEngine;
using System.Collections;

public class ImpactEffectBlock : ImpactEffect
{
	public GameObject blockEffect;

	public override IEnumerator DoEffect(Vector3 hitPosition)
	{
		GameObject.Instantiate(this.blockEffect, hitPosition, Quaternion.identity);

		yield return null; 
	}
}
