/*
 * Spawns the block effect prefab, unrotated, at the point where the blocked hit landed.
 */
using UnityEngine;

public class CharacterImpactBlock : MonoBehaviour
{
	public GameObject blockEffect;

	public void DoEffect(CombatImpactInfo impactInfo)
	{
		Instantiate(blockEffect, impactInfo.impactPoint, Quaternion.identity);
	}
}
