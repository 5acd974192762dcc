/*
 * Switches emission of the ParticleEmitter on this object on and off, with the stop delayed.
 * StartUp turns emission on at once and cancels any pending stop. ShutDown restarts a shutDownTime
 * countdown that then turns emission off. Subclasses hook into both changes through OnStart and
 * OnStop.
 */
using UnityEngine;
using System.Collections;

public class WaitAndStopEmit : MonoBehaviour {

	public float shutDownTime = 0.5f;
	public bool autoStop;
	
	private ParticleEmitter _emi;
	
	// Use this for initialization
	void Start () {
		// With autoStop set, emission ends shutDownTime after start.
		if (autoStop) {
			ShutDown();
		}
	}
	
	private ParticleEmitter emi { //lazy init
		get { 
			if (_emi == null) {
				_emi = particleEmitter; 
			} 
			return _emi;
		}
	}
	
	public void StartUp() {
		// Cancels a pending stop, so a StartUp during the countdown keeps emission on.
		StopCoroutine("WaitAndStop");
		emi.emit = true;
		OnStart();
	}
	
	public void ShutDown() {
		// Stopping first means repeated ShutDown calls restart the countdown and do not stack.
		StopCoroutine("WaitAndStop");
		StartCoroutine("WaitAndStop");
	}
	
	protected virtual void OnStart() {
		
	}
	
	protected virtual void OnStop() {
		
	}
	
	IEnumerator WaitAndStop() {
		Timer t = new Timer(shutDownTime);
		while (t) {
			yield return null;
		}
		emi.emit = false;
		OnStop();
	}
}
