/*
 * Three small scene behaviours. One sets the scene's ambient light at start. Another switches the
 * bloodOn flag with two input buttons. BurningTent burns for burnTime, then turns the fire
 * particles off, switches the smoulder particles on and hides its light.
 */
using UnityEngine;
using System.Collections;

public class AmbientAdjustment : MonoBehaviour{

	public Color ambientVal;

	void Start(){
		RenderSettings.ambientLight = ambientVal;
	}
	

}

public class BloodManager : MonoBehaviour{
	
	internal bool bloodOn;

	void Start() {
        
    }

    void Update() {
		if(Input.GetButtonUp("1")){
			bloodOn = false;
		}
		// Checked after button "1", so if both are released in the same frame, bloodOn ends up
		// true.
		if(Input.GetButtonUp("2")){
			bloodOn = true;
		}
    }
}
public class BurningTent : MonoBehaviour {
	
	public GameObject fireFx;
	public GameObject smoulderFx;
	public ManagedLight fireLight;
	public float burnTime;

	// Use this for initialization
	void Start () {
		// Only the fire emits at first; the smoulder starts later in WaitAndKillFire.
		SwitchActivationFX(smoulderFx, false);
		StartCoroutine(WaitAndKillFire());
	}
	
	/// <summary>
	/// Sets emit on every ParticleEmitter under fx.
	/// </summary>
	void SwitchActivationFX(GameObject fx, bool value){
		var fxparts = fx.GetComponentsInChildren<ParticleEmitter>();
		foreach(var fxpart in fxparts){
			fxpart.emit = value;
		}
	}
	
	IEnumerator WaitAndKillFire(){
		yield return new WaitForSeconds(burnTime);
		SwitchActivationFX(fireFx, false);
		SwitchActivationFX(smoulderFx, true);
		fireLight.Unsubscribe();
		fireLight.Hide();
		yield return null;
	}
}
