/*
 * Keeps a static registry of every started HUDIcon and, for each camera, updates before culling
 * the icons whose layerID matches this component's. Icons of other HUD layers sit on Unity layer 0
 * while this camera renders and get their saved layer back afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDIconLayer : MonoBehaviour {
	static List<HUDIcon> icons = new List<HUDIcon>();
	static Dictionary<HUDIcon, int> iconLayers = new Dictionary<HUDIcon, int>();
	
	public static void Register(HUDIcon icon) {
		icons.Add(icon);
		iconLayers.Add(icon, icon.gameObject.layer);
	}
	
	public static void Unregister(HUDIcon icon) {
		icons.Remove(icon);
		iconLayers.Remove(icon);
	}
	
	public int layerID;
	Vector3 pos;
	Quaternion rot;
	/// <summary>
	/// State at the previous cull; the zero defaults never equal a real camera's state, so the
	/// first cull marks every icon dirty.
	/// </summary>
	Matrix4x4 pro;
	
	[HideInInspector]
	public Camera HUDCamera;
	[HideInInspector]
	public Transform HUDTransform;
	
	int width, height;
	
	void Awake() {
		HUDCamera = camera;
		HUDTransform = transform;
	}
	
	void Start() {
		Master2D.SubscribeToResolutionUpdates(this);
	}
	
	/// <summary>
	/// The first match binds the icon to this layer; UpdatePosition still returns early unless the
	/// icon is visible and dirty.
	/// </summary>
	void Recalculate(HUDIcon icon) {
		if(icon.layerID == layerID) {
			if(icon.layer == null)
				icon.layer = this;
			icon.UpdatePosition();
		}
	}
	
	void OnResolutionChanged() {
		foreach(HUDIcon icon in icons) {
			Recalculate(icon);
		}
	}
	
	void OnPreCull() {
		Vector3 camPos = HUDTransform.position;
		Quaternion camRot = HUDTransform.rotation;
		Matrix4x4 camPro = camera.projectionMatrix;
		
		foreach(HUDIcon icon in icons) {
			if(icon.layerID != layerID) {
				// Saves the current Unity layer so OnPostRender can restore it.
				iconLayers[icon] = icon.gameObject.layer;
				icon.gameObject.layer = 0;
			}
			
			if(pos != camPos || rot != camRot || pro != camPro || width != Screen.width || height != Screen.height)
				icon.dirty = true;
			Recalculate(icon);
		}
		
		// Stored after the loop so every icon is compared against the same previous state.
		width = Screen.width;
		height = Screen.height;
		
		pro = camPro;
		pos = camPos;
		rot = camRot;
	}
	
	void OnPostRender() {
		// Correct layer ID of objects
		foreach(HUDIcon icon in icons) {
			if(icon.layerID != layerID)
				icon.gameObject.layer = iconLayers[icon];
		}
	}
}
