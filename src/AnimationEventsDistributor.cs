/*
 * Relays a named message to lists of GameObjects. Serialized entries pair an identifier with its
 * targets. Start copies them into a dictionary, and Add extends that dictionary at runtime,
 * merging new targets into an identifier that is already present. Forward uses its argument both
 * as the lookup key and as the message name, so Forward("Step") calls Step on every object listed
 * under "Step".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DistributionDescription {
	public string identifier = string.Empty;
	public List<GameObject> forwardTo = new List<GameObject>();
	
	public DistributionDescription(string identifier, IEnumerable<GameObject> forwardTo) {
		this.identifier = string.Intern(identifier);
		// The targets are copied, so later changes to the caller's collection do not reach this
		// entry.
		this.forwardTo = new List<GameObject>(forwardTo);
	}
}

[AddComponentMenu("Animation/Player Animation Events")]
public class AnimationEventsDistributor : MonoBehaviour {
	public bool sortAlphabetically = false;
	public SendMessageOptions mode = SendMessageOptions.DontRequireReceiver;
	
	public List<DistributionDescription> entries = new List<DistributionDescription>();
	private Dictionary<string, List<GameObject>> indexed = new Dictionary<string, List<GameObject>>();
	
	/// <summary>
	/// Entries are indexed only once here; an entry already indexed by Add keeps its targets, and for
	/// a duplicate identifier in the serialized list the last entry wins.
	/// </summary>
	private void Start() {
		foreach (DistributionDescription desc in entries) {
			// The dictionary holds the entry's own list, so targets that Add merges in also appear
			// in that serialized entry.
			indexed[desc.identifier] = desc.forwardTo;
		}
	}
	
	public bool Add(string identifier, params GameObject[] forwardTo) {
		return Add(new DistributionDescription(identifier, forwardTo));
	}
	
	public bool Add(DistributionDescription desc) {
		if (!indexed.ContainsKey(desc.identifier)) {
			entries.Add(desc);
			indexed.Add(desc.identifier, desc.forwardTo);
			return true;
		}
		List<GameObject> fwdtgt = indexed[desc.identifier];
		bool changed = false;
		foreach (GameObject go in desc.forwardTo) {
			if (!fwdtgt.Contains(go)) {
				changed = true;
				fwdtgt.Add(go);
			}
		}
		// Returns false when every given target was already listed for the identifier.
		return changed;
	}

	public void Forward(string func) {
		if (!indexed.ContainsKey(func))
			return;
		
		List<GameObject> fwdtgt = indexed[func];
		foreach (GameObject go in fwdtgt) {
			go.SendMessage(func, mode);
		}
	}
}
