/*
 * Trigger volume that records an entry: On activates its collider's GameObject and clears the
 * flag, and the first entry switches it off while setting the flag, so it fires once until On is
 * called again.
 */
using UnityEngine;

[AddComponentMenu("Waves and Spawning/Wave Trigger")]
public class WaveTrigger : MonoBehaviour {

	protected bool _triggered;
	public bool triggered { 
		get { return _triggered; } 
		set { _triggered = value; }
	}
	
	public string playerTag = "Player";
	
	public void On() {
		collider.gameObject.active = true;
		triggered = false;
	}
	
	public void Off() {
		collider.gameObject.active = false;
		triggered = false;
	}
	
	void OnTriggerEnter(Collider other) {
		// Off clears the flag, so it has to run before the flag is set.
		Off();
		_triggered = true;
	}
	
	void OnTriggerExit(Collider other) {
		_triggered = false;
	}
}
