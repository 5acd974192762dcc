/*
 * Represents a spot that one NavigationEntity at a time can occupy. ClaimPosition sets the
 * occupant unless another entity holds it, FreePosition clears it only for the current occupant,
 * and both log an error instead of changing anything when that rule is broken.
 * CreateMeleeRangePosition builds a new GameObject at a point, carrying this component and a
 * NavigationEntity placed there.
 */
using UnityEngine;

public class AI_MeleeRangePosition : MonoBehaviour {
	public NavigationEntity occupant;
	
	public NavigationEntity navigator;
	
	public bool available {
		get {
			return occupant == null;
		}
	}
	
	public void FreePosition(NavigationEntity claimant) {
		if(occupant == claimant) {
			occupant = null;
		}
		else {
			Debug.LogError("NavigationEntity '" + claimant + "' tries to liberate a Position that he does not occupy!", claimant.connectedGameObject);
		}
	}
	
	public void ClaimPosition(NavigationEntity claimant) {
		// A repeated claim by the current occupant is accepted and changes nothing.
		if(occupant != null && occupant != claimant) {
			Debug.LogError("NavigationEntity '" + claimant + "' tries to claim a Position that is already occupied by '" + occupant + "!", claimant.connectedGameObject);
		}
		else {
			occupant = claimant;
		}
	}
	
	public static AI_MeleeRangePosition CreateMeleeRangePosition(Vector3 position) {
		GameObject go = new GameObject("MeleeRangePosition");
		go.transform.position = position;
		AI_MeleeRangePosition rp = go.AddComponent<AI_MeleeRangePosition>();
		rp.navigator = go.AddComponent<NavigationEntity>();
		rp.navigator.position = position;
		return rp;
	}
	
}
