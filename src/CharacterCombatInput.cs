/*
 * Each frame, turns button presses into weapon selection, attacks and blocking on the combat
 * controller. Each weapon's selection button selects that weapon if it is allowed. Each attack
 * button attacks with the selected weapon, or, for instant-switch attacks, selects the weapon and
 * attacks at once. Refused actions play a can't-select effect and sound.
 */
using UnityEngine;

public class CharacterCombatInput : MonoBehaviour
{
	public CharacterCombatController combat;
	public CharacterMovementRMC movementRMC;
	public CharacterInput characterInput;
	
	public AudioAsset cantSelectSound;
	public AudioAsset selectSound;
	
	public string blockButton = "Block";
	
	private Transform _cameraTrans;
	
	private Transform cameraTrans
	{
		get
		{
			if(_cameraTrans == null)
			{
				_cameraTrans = Camera.main.transform;
			}
			return _cameraTrans;
		}
	}
	
	private void Awake()
	{
		if(combat == null) combat = GetComponentInChildren<CharacterCombatController>();
	}
	
	public void Update()
	{
		foreach(WeaponDescription wd in combat.weapons)
		{
			bool weaponSelected = wd == combat.currentWeapon;
			bool canSelect = wd.CanSelect();
			//Switch to weapon
			if(!string.IsNullOrEmpty(wd.selectionButton) && characterInput.GetButtonDown(wd.selectionButton))
			{
				if(canSelect)
				{
					combat.Select(wd);
				}
				else
				{
					InvalidAction(wd);
				}
			}
			
			// Selection still works while blocking. Only attacks are skipped.
			if(combat.isBlocking) continue;
			//Combos
			foreach(AttackDescription attack in wd.attacks)
			{
				//Do attack?
				if(characterInput.GetButtonDown(attack.button))
				{
					bool canUse = wd.CanUse(attack);
					if(weaponSelected)
					{
						if(canUse)
						{
							combat.Attack(attack);
						}
						else
						{
							InvalidAction(wd);
						}
					}
					else if(attack.instantSwitch)
					{
						// From an unselected weapon, only instant-switch attacks fire. The
						// controller switches back once the attack ends.
						if(canSelect && canUse)
						{
							combat.Select(wd, true);
							combat.Attack(attack);
						}
						else
						{
							InvalidAction(wd);
						}
					}
				}
			}
		}
		
		// Blocking needs a block animation and must not happen while jumping, and it starts only
		// when no attack is running. The release is read even when input is disabled, because
		// GetButtonUp is not gated.
		if(!string.IsNullOrEmpty(combat.blockAnimation) && !movementRMC.isJumping)
		{
			if(characterInput.GetButton(blockButton) && !combat.isAttacking)
			{
				combat.StartBlock();
			}
			else if(characterInput.GetButtonUp(blockButton))
			{
				combat.StopBlock();
			}
		}
	}
	
	private void SelectAction(WeaponDescription wd)
	{
		if(wd == combat.currentWeapon) return;
		if(wd.selectionSound != null)
		{
			AudioPlayer.Blast(wd.selectionSound, cameraTrans.position);
		}
		else
		{
			Debug.LogError("ACHTUNG: " + wd.weaponIdentifier + " has no selection sound!!");
		}
	}
	
	private void InvalidAction(WeaponDescription wd)
	{
		wd.DoCantSelectEffect();
		AudioPlayer.Blast(cantSelectSound, cameraTrans.position);
	}
}
