/*
 * Moves the player into a fixed spot and back out again, swapping that spot with the object tagged
 * Pegasus. Start parks that object at playerPosition. EntombPlayer moves the player there,
 * disables combat input and returns the tagged object to its saved place, and ReleasePlayer
 * reverses this. Each call saves the position that the other call restores.
 */
using UnityEngine;

public class CharacterCrypt : MonoBehaviour {
	
	private Transform _playerTrans;
	/// <summary>
	/// Finds the player by tag on first use; FindWithTag returns null when no object has the tag,
	/// and this line then throws.
	/// </summary>
	public Transform playerTrans { get {
		if (_playerTrans == null)
			_playerTrans = GameObject.FindWithTag(Character.PLAYERCHARACTER_TAG).transform;
		return _playerTrans;
	} }
	
	public Transform playerPosition;
	
	private CharacterCombatInput _combatInput;
	public CharacterCombatInput combatInput { get {
		if (_combatInput == null)
			_combatInput = playerTrans.GetComponentInChildren<CharacterCombatInput>();
		return _combatInput;
	} }

	private Transform _pegaTrans;
	public Transform pegaTrans { get {
		if (_pegaTrans == null)
			_pegaTrans = GameObject.FindWithTag("Pegasus").transform;
		return _pegaTrans;
	} }
	
	void Start () {
		previousPegaPosition = pegaTrans.position;
		pegaTrans.position = playerPosition.position;
	}
	
	private Vector3 previousPlayerPosition;
	private Vector3 previousPegaPosition;
	
	public void EntombPlayer() {
		previousPlayerPosition = playerTrans.position;
		playerTrans.position = playerPosition.position;
		combatInput.enabled = false;
		pegaTrans.position = previousPegaPosition;
	}
	
	public void ReleasePlayer() {
		// Cloth is switched off while the player is moved to 1 unit above the saved spot, and
		// switched on again afterwards.
		SetClothState(playerTrans.gameObject, false);
		playerTrans.position = previousPlayerPosition + Vector3.up * 1;
		combatInput.enabled = true;
		SetClothState(playerTrans.gameObject, true);
		
		previousPegaPosition = pegaTrans.position;
		pegaTrans.position = playerPosition.position;
	}
	
	private void SetClothState(GameObject go, bool state) {
		Cloth[] cloth = go.GetComponentsInChildren<Cloth>();
		foreach (Cloth c in cloth) {
			c.enabled = state;
		}
	}
}
