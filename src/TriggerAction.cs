/*
 * Base for actions run by a trigger collider. Each entry starts a coroutine that waits delay
 * seconds, calls the subclass's OnTrigger, then marks the action triggered. With triggerOnce set,
 * entries after the first completed run are ignored.
 */
using UnityEngine;
using System.Collections;

public abstract class TriggerAction : MonoBehaviour {
	
	public bool triggerOnce = false;
	
	public float delay = 0f;
	
	public bool triggered { get; private set; }
	
	private Transform _trans;
	
	void OnTriggerEnter(Collider c) {
		// triggered is set only after the delay, so with triggerOnce, entries during the delay
		// each start a run of their own.
		if (!triggered || !triggerOnce) {
			StartCoroutine("TriggerDelayed", c);
		}
	}
	
	IEnumerator TriggerDelayed(Collider c) {
		var t = new Timer(delay);
		yield return t.Wait();
		OnTrigger(c);
		triggered = true;
	}
	
	public void Cancel() {
		// The runs are started by name, so this stops every pending delayed run on this object.
		StopCoroutine("TriggerDelayed");
	}
	
	protected abstract void OnTrigger(Collider c);
	
	public Transform trans {
		get {
			if (_trans == null) _trans = transform;
			return _trans;
		}
	}
	
}
