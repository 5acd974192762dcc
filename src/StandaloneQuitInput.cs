/*
 * In standalone builds only, polls each frame for Escape and quits the application when it is
 * pressed.
 */
using UnityEngine;
using System.Collections;

public class StandaloneQuitInput : MonoBehaviour {

	private void Start(){
		if (GameSettings.isStandalone){
			StartCoroutine("MonitorInput");
		}
	}
	
	private IEnumerator MonitorInput(){
		while(true){
			if (Input.GetKeyDown(KeyCode.Escape)){
				Application.Quit();
			}
			yield return null;
		}
	}
}
