/*
 * During cutscenes, swaps the player's flocking influence range for cutsceneFlockingRange and
 * makes the character invulnerable. When the cutscene ends, it restores the range saved in Awake
 * and clears invulnerability.
 */
using UnityEngine;

public class CharacterPlayerCutscene : CharacterScript{
	
	public NavigationEntity navigationEntity;	
	public CharacterStatus characterStatus;
	public float cutsceneFlockingRange = 10;
	
	/// <summary>
	/// 0 means not captured yet; if the Awake value was itself 0, the getter reads the entity's
	/// current range again on every access.
	/// </summary>
	float _normalFlockingRange;
	float normalFlockingRange{
		get{
			if (_normalFlockingRange == 0) _normalFlockingRange = navigationEntity.flockingInfluenceRange;
			return _normalFlockingRange;
		}
	}
	
	void Awake(){
		_normalFlockingRange = navigationEntity.flockingInfluenceRange;
	}
	
	void Start(){
		GameEvents.gameStateEvent.Subscribe(OnStateChange);
	}
	
	public void OnStateChange(GameEventType eventType){
		if (eventType == GameEventType.StartCutScene){
			navigationEntity.flockingInfluenceRange = cutsceneFlockingRange;
			characterStatus.invulnerable = true;
		}
		if (eventType == GameEventType.EndCutScene){
			navigationEntity.flockingInfluenceRange = normalFlockingRange;
			characterStatus.invulnerable = false;
		}
	}
	
	void OnDrawGizmos(){
		Gizmos.color = Color.green;
		// Draws three rings, each 0.1 units wide: the saved normal range in green, the cutscene
		// range in yellow and the range in use in white.
		GizmosUtils.DrawRingXZ(trans.position, normalFlockingRange-0.05f, normalFlockingRange+0.05f);
		Gizmos.color = Color.yellow;
		GizmosUtils.DrawRingXZ(trans.position, cutsceneFlockingRange-0.05f, cutsceneFlockingRange+0.05f);
		Gizmos.color = Color.white;
		GizmosUtils.DrawRingXZ(trans.position, navigationEntity.flockingInfluenceRange-0.05f, navigationEntity.flockingInfluenceRange+0.05f);
		
	}
	
}
