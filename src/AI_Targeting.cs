/*
 * Creates standalone NavigationEntity objects at given points and groups them under one shared
 * parent transform.
 */
using UnityEngine;

/// <summary>
/// This class helps with creating AI target Transforms ("fake immortals")
/// </summary>
public static class AI_Targeting {
	
	static Transform _groupingTransform;
	
	public static Transform groupingTransform {
		get {
			// The parent is created on first use, and again if it has been destroyed, since a
			// destroyed Unity object compares equal to null.
			if( _groupingTransform == null ) {
				GameObject go = new GameObject("AI Targets");
				_groupingTransform = go.transform;
			}
			return _groupingTransform;
		}
	}
	
	public static INavigationEntity CreateTarget(Vector3 pos) {
		GameObject go = new GameObject("Navigation target");
		
		INavigationEntity navigator = go.AddComponent<NavigationEntity>();
		
		navigator.connectedTransform.parent = groupingTransform;
		navigator.position = pos;
		
		return navigator;
	}
}
