/*
 * Calls cameraControl.UpdateCamera from OnPreRender, just before the camera on this object renders
 * each frame.
 */
using UnityEngine;

public class UpdateCameraControl : MonoBehaviour{
	public CameraControl cameraControl;
	
	void OnPreRender(){
		cameraControl.UpdateCamera();
	}
}
