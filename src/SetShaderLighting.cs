/*
 * Runs in edit mode too. Start disables the component unless myLight is a directional light.
 * Update writes the light's forward direction into the _WorldLight vector of this renderer's
 * material.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetShaderLighting : MonoBehaviour {

	public Light myLight;
	
	private Material m;
	private Transform t;
	
	void Start () {
		Shader.globalMaximumLOD = 5600;
		if ( myLight == null ) {
			enabled = false;
		} else if ( myLight.type != LightType.Directional ) {
			Debug.Log(myLight.name + " is not a directional light!");
			enabled = false;
		} else {
			// A shared material, so every renderer that uses it gets the same light direction.
			m = renderer.sharedMaterial;
			t = myLight.transform;
		}
	}
	
	void Update () {
		if (t) {
			m.SetVector("_WorldLight", t.forward);
		} else {
			// Switches itself off once the light's transform is gone.
			enabled = false;
		}
	}
}
