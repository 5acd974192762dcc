/*
 * Holds a list of GameObjects and switches them all on or off together, skipping null entries; the
 * list is created on first read, so objects never returns null.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Waves and Spawning/Object Group")]
public class ObjectGroup : MonoBehaviour {

	[HideInInspector]
	public List<GameObject> _objects = null;
	public string label {
		get { return (gameObject != null) ? gameObject.name : "?"; }
	}
	public List<GameObject> objects {
		get {
			if (_objects == null)
				_objects = new List<GameObject>();
			return _objects;
		}
	}
	
	public void Enable() {
		foreach (GameObject go in objects) {
			if (go != null) {
				go.active = true;
			}
		}
	}
	
	public void Disable() {
		foreach (GameObject go in objects) {
			if (go != null) {
				go.active = false;
			}
		}
	}
	
}
