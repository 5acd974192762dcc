/*
 * On a RespawnPlayer game event, calls Reset on every IResettable component that Awake found on
 * this object and its children. Components added after Awake are not included.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDResetter : MonoBehaviour, IResettable {
	
	List<IResettable> resettables = new List<IResettable>();
	
	void Awake(){
		MonoBehaviour[] resettableObjects = gameObject.GetComponentsInChildren<MonoBehaviour>();
		foreach (MonoBehaviour mono in resettableObjects) {
			IResettable resettable = mono as IResettable;
			// Excluding itself keeps Reset from calling itself without end.
			if (resettable != null && resettable != this){
				resettables.Add(resettable);	
			}
		}
		GameEvents.gameStateEvent.Subscribe(OnRespawn);
	}
	
	public void OnRespawn(GameEventType eventType){
		if (eventType == GameEventType.RespawnPlayer){
			Reset();
		}
	}
	
	public void Reset () {
		foreach (IResettable resettable in resettables){
			resettable.Reset();
		}
	}
}
