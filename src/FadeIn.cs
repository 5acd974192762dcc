using UnityEngine;
using System.Collections;

/// <summary>
/// Calls Maxxed on the chosen fader in Awake, then after an optional delay fades it to 0 over time
/// seconds and clears it.
/// </summary>
public class FadeIn : MonoBehaviour {

	public FaderMode mode;
	public float delay;
	public float time=0.5f;
	
	void Awake(){
		if (mode == FaderMode.MESH_FADER){
			Fader.Maxxed();
		}else{
			FaderOnGUI.Maxxed();
		}
	}	
	
	IEnumerator Start () {
		if (delay > 0){
			yield return new WaitForSeconds(delay);
		}
		if (mode == FaderMode.MESH_FADER){
			yield return Fader.FadeTo(0, time);
			Fader.Clear();
		}else{
			yield return FaderOnGUI.FadeTo(0, time);
			FaderOnGUI.Clear();
		}
	}
	
}
