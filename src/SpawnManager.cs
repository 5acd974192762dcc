/*
 * Places a prefab instance at a point taken from a SpawnGroup, dropped onto the first ground
 * collider below it, optionally parented under spawnParent, and hands it to the flock creator.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Waves and Spawning/Spawn Manager")]
public class SpawnManager : MonoBehaviour {

	public LayerMask groundLayers;
	public FlockCreator flockCreator;
	public Transform spawnParent;
	
	[HideInInspector] public List<SpawnGroup> groups;
	
	
	
	public GameObject Spawn(GameObject prefab, SpawnGroup group, bool hostileOnSpawn)
	{
		SpawnPoint p;
		// A group with no points falls back to this manager's own position and rotation.
		if (group.points.Count == 0) {
			p = new SpawnPoint(transform);
		} else {
			p = group.GetFreePosition();
		}
		// check if there's ground:
		RaycastHit hit;
		// Casts straight down with no distance limit on groundLayers; on a miss the point keeps
		// its original height.
		if (Physics.Raycast(p.position, -Vector3.up, out hit, Mathf.Infinity, (int)groundLayers)) {
			p.position = hit.point;
		}
		
		GameObject newGo = (GameObject)GameObject.Instantiate(prefab,p.position,p.rotation);
		if (spawnParent != null) {
			newGo.transform.parent = spawnParent;
		}
		flockCreator.AddToFlock(newGo);
		
		return newGo;
	}
}
