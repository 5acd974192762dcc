using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Target and speed used while keeping a character aimed.
/// </summary>
internal struct TargetingInfo
{
	public Combatant target;
	public float speed;

	public TargetingInfo(Combatant target, float speed)
	{
		this.target = target;
		this.speed = speed;
	}
}

/// <summary>
/// Base behavior of the description or logic of the weapon.
/// </summary>
public class WeaponDescription : CharacterScript
{
	/// <summary>
	/// The identifier for this weapon for usage in things like translation.
	/// </summary>
	public string weaponIdentifier = "_WeaponName_";

	/// <summary>
	/// The level requirement to unlock this weapon. Leave it at 0, if no level requirement.
	/// </summary>
	public int requiredXPLevel = 1;
	
	/// <summary>
	/// The selection button.
	/// </summary>
	public string selectionButton = "Select1";
	
	/// <summary>
	/// The selection animation.
	/// </summary>
	public string selectionAnimation = string.Empty;
	
	/// <summary>
	/// The deselection animation.
	/// </summary>
	public string deselectionAnimation = string.Empty;
	
	/// <summary>
	/// The selection sound.
	/// </summary>
	public AudioAsset selectionSound;

	/// <summary>
	/// The selected node. Useful for things like adding Weapon to the hand bone.
	/// </summary>
	public string selectedParentNode = string.Empty;
	
	/// <summary>
	/// The deselected node. Useful for things like adding Weapon to the back.
	/// </summary>
	public string deselectedParentNode = string.Empty;
	
	/// <summary>
	/// The attacks that are available by this weapon. Includes things like the damage, the attack animations.
	/// </summary>
	public AttackDescription[] attacks = new AttackDescription[0];

	/// <summary>
	/// The root of the weapon, usually for spawning purposes.
	/// </summary>
	public Transform root;

	/// <summary>
	/// The current cooldown before the weapon can be used again.
	/// </summary>
	public float cooldown;

	protected Timer cooldownTimer;

	#region script

	/// <summary>
	/// Helper function to determine when to show can't select effects (i.e. 
	/// when the weapon is on cooldown or the player doesn't have enough XP)
	/// </summary>
	/// <value><c>true</c> if show cant select effect; otherwise, <c>false</c>.</value>
	public bool showCantSelectEffect { get; set; }

	/// <summary>
	/// Is this weapon currently selected?
	/// </summary>
	/// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
	public bool selected { get; private set; }

	private bool _availableForLevel;

	/// <summary>
	/// Is this weapon available for our current level (must be true in order to select)?
	/// </summary>
	/// <value><c>true</c> if available for level; otherwise, <c>false</c>.</value>
	public bool availableForLevel
	{
		get
		{ 
			// Cheats.powersUnlocked overrides the level check for every reader, including
			// CanSelect and CanUse.
			return _availableForLevel || Cheats.powersUnlocked; 
		}
		private set
		{
			_availableForLevel = value;
		}
	}

	private CharacterCombatController _combat;
	
	public CharacterCombatController combat
	{
		get
		{ 
			// Cached after the first non-null lookup; a null result is searched for again on the
			// next read.
			return _combat = _combat ?? Hierarchy.GetComponentInParents<CharacterCombatController>(trans);
		}
	}

	protected virtual void Start()
	{
		CharacterLevelMonitor levelMonitor = Hierarchy.GetComponentWithTag<CharacterLevelMonitor>();

		// Only the initial level is checked here; later level-ups arrive through xp events.
		availableForLevel = levelMonitor.initialPlayerLevel >= requiredXPLevel;

		// Weapons that are already unlocked never subscribe, so only locked weapons listen for xp
		// events.
		if(!availableForLevel)
		{
			// Wait until we level up
			GameEvents.xpEvent.Subscribe(OnXPEvent);
		}
	}
	
	public void OnXPEvent(XPInfo xpInfo)
	{
		// The level is read from save data rather than from xpInfo, so the event only acts as a
		// trigger to re-check.
		int xpLevel = PlayerSaveData.GetXPLevelForCurrentCharacter();
		
		if(xpLevel >= requiredXPLevel)
		{
			availableForLevel = true;
			
			// Unsubscribing inside the callback is allowed because EventInfo invokes its list from
			// the end backwards.
			GameEvents.xpEvent.Unsubscribe(OnXPEvent);
		}
	}
	
	/// <summary>
	/// Start keeping our character aimed at specified target
	/// </summary>
	/// <param name="target">Target.</param>
	protected Coroutine StartAim(Combatant target)
	{
		// Default targeting speed of 2.0.
		return StartAim(target, 2.0f);
	}

	/// <summary>
	/// Start keeping our character aim at specified target, with targeting 
	/// speedMultiplier (assuming characterInput is an AICharacterInput)
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="targetingSpeed">How quickly to rotate target to aim</param>
	protected Coroutine StartAim(Combatant target, float targetingSpeed)
	{
		StopAim();

		// Started by name so that StopAim can stop it by name; StopCoroutine with a string only
		// stops coroutines started with a string.
		return StartCoroutine("KeepAimed", new TargetingInfo(target, targetingSpeed));
	}

	/// <summary>
	/// Stop trying to keep our character aimed if we're currently doing so
	/// </summary>
	protected void StopAim()
	{
		StopCoroutine("KeepAimed");
	}

	/// <summary>
	/// Keep our character aimed at a specific target
	/// </summary>
	/// <returns>The aiming coroutine.</returns>
	/// <param name="info">Info.</param>
	private IEnumerator KeepAimed(TargetingInfo info)
	{
		if (info.target == null)
		{
			yield break;
		}

		Transform t = character.rootTransform;

		Vector3 flatForward = t.forward;
		// The direction is captured once, so target movement during the turn is not followed.
		Vector3 totarg = (info.target.cachedTransform.position - t.position).FlattenY();
		
		Timer timer = new Timer(0.2f);
		// Turns over 0.2 seconds and ends early if the target dies.
		while(timer && info.target.gameStatus != CharacterGameStatus.dead)
		{
			t.forward = Vector3.Slerp(flatForward, totarg, timer.progress);

			yield return null;
		}

		// Snap to the exact final direction, since the last Slerp frame may not reach progress 1.
		if(info.target.gameStatus != CharacterGameStatus.dead)
		{
			t.forward = totarg;
		}
	}

	/// <summary>
	/// Actually try to show an effect for not being able to select something.
	/// Right now, this does nothing except set a flag for character controller to
	/// detect and show red flashing text over the character
	/// </summary>
	public void DoCantSelectEffect()
	{
		// Restarting resets the 0.1 second window, so repeated failed selections keep the flag
		// raised.
		StopCoroutine("CantSelectEffect");
		StartCoroutine("CantSelectEffect");
	}

	/// <summary>
	/// Only set showCantSelectEffect to be true for a short moment
	/// </summary>
	/// <returns>The select effect.</returns>
	private IEnumerator CantSelectEffect()
	{
		showCantSelectEffect = true;
		
		yield return new WaitForSeconds(0.1f);
		
		showCantSelectEffect = false;
	}

	/// <summary>
	/// Can this weapon be selected? (i.e. is it available for our current level?)
	/// </summary>
	/// <returns>Whether this weapon can be selected or not</returns>
	public virtual bool CanSelect()
	{
		return availableForLevel;
	}
	
	/// <summary>
	/// Determines whether this weapon can be used to attack.
	/// </summary>
	/// <returns><c>true</c> if this instance can use the specified attack; otherwise, <c>false</c>.</returns>
	/// <param name="attack">Attack.</param>
	public virtual bool CanUse(AttackDescription attack)
	{
		// Requires both level availability and an expired cooldown; the cooldown is started in
		// OnUsed.
		return availableForLevel && cooldownTimer.expired;
	}

	/// <summary>
	/// Called when selected.
	/// </summary>
	public virtual void OnSelected()
	{
		selected = true;
	}

	/// <summary>
	/// Called when deselected.
	/// </summary>
	public virtual void OnDeselected()
	{
		selected = false;
	}

	/// <summary>
	/// Called when used.
	/// </summary>
	public virtual void OnUsed()
	{
		// A new timer restarts the cooldown from its full duration on every use.
		cooldownTimer = new Timer(cooldown);
	}

	private void OnSafeDestroy()
	{
		// Also removes the listener for weapons that never unlocked and are still subscribed.
		GameEvents.xpEvent.Unsubscribe(OnXPEvent);
	}
	#endregion
}
