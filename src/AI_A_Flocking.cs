/*
 * Exposes a NavigationEntity's isActive flag as enableFlocking, reading and writing it directly.
 */
using UnityEngine;

//
// Small wrapper class around NavigationEntity
//
public class AI_A_Flocking : AI_Action {
	
	public NavigationEntity navigationEntity;
	public bool enableFlocking {
		get {
			return navigationEntity.isActive;
		}
		set {
			navigationEntity.isActive = value;
		}
	}
}
