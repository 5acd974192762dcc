/*
 * Breaks any Destructable found on or under an object that enters this trigger.
 */
using UnityEngine;

public class CombatBreakableCollider : MonoBehaviour {

    void OnTriggerEnter(Collider other)
	{
        Destructable d = other.GetComponentInChildren<Destructable>();
		if(d != null) {
			d.Break();
		}
	}	
}
