/*
 * Runs a character's melee combat: weapon switching, chained attacks, blocking and turning toward
 * attackers. Attack starts a coroutine that plays one animation from the attack's chain and keeps
 * currentAttack set until that animation ends. Repeating the same attack while the combo window is
 * open moves to the next animation in the chain. Switching sheathes the current weapon and
 * attaches the new one, and an instant switch re-selects the old weapon after the attack. Blocking
 * blends in a defend animation and turns toward the nearest enemy that is attacking this
 * combatant.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class AttackDescription
{
	public string button = "Fire1";
	public string[] animations = new string[0];
	public bool instantSwitch = false;
}

public class CharacterCombatController : CharacterScript
{
	public Combatant combatant;
	
	public PlayerTargeting meleeTargeting;
	
	public WeaponDescription[] weapons;
	public WeaponDescription currentWeapon{ get; private set; }
	
	private AttackDescription currentAttack;
	public bool isAttacking { get { return currentAttack != null; } }
	public int linkedAttacks { get; private set; }
	public bool hasLinkedAttack
	{
		// True while another animation remains after the current one. With three animations it
		// holds for linkedAttacks 0 and 1.
		get { return isAttacking && linkedAttacks < currentAttack.animations.Length - 1; }
	}
	public bool canCombo { get; private set; }
	
	public string blockAnimation = "Defend";
	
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
	
	/// <summary>
	/// weapons must hold at least one entry. Every weapon starts hidden, and then the first one is
	/// equipped.
	/// </summary>
	private void Awake()
	{
		foreach(WeaponDescription weapon in weapons)
		{
			weapon.root.gameObject.SetActiveRecursively(false);
		}
		WeaponDescription wd = weapons[0];
		currentWeapon = wd;
		UnsheathWeapon(wd);
		currentWeapon.OnSelected();
	}
	
	public void Select(WeaponDescription wd)
	{
		Select(wd, false);
	}
	
	public void Select(WeaponDescription wd, bool instant)
	{
		// Switching is ignored during an attack or when the weapon is already equipped.
		if(wd == currentWeapon || isAttacking) return;
		
		SelectAction(wd);
		// For an instant switch, the previous weapon is queued to be re-selected once the attack
		// finishes. currentWeapon still refers to it at this point.
		if(instant) StartCoroutine("SwitchBackToWeapon", currentWeapon);
		SheathWeapon(currentWeapon, instant);
		currentWeapon.OnDeselected();
		
		currentWeapon = wd;
		UnsheathWeapon(wd, instant);
		currentWeapon.OnSelected();
	}
	
	private void SelectAction(WeaponDescription wd)
	{
		if(wd.selectionSound != null)
		{
			AudioPlayer.Blast(wd.selectionSound, cameraTrans.position);
		}
	}
	
	private IEnumerator SwitchBackToWeapon(WeaponDescription wd)
	{
		// Starting on the next frame, waits until no attack is running, then re-selects the
		// previous weapon.
		yield return null;
		while(isAttacking) yield return null;
		Select(wd, false);
	}
	
	public void Attack(AttackDescription attack)
	{
		// A new attack starts only when idle or while the combo window is open, and it replaces
		// the running attack coroutine.
		if(canCombo || !isAttacking)
		{
			StopCoroutine("_Attack");
			StartCoroutine("_Attack", attack);
		}
	}
	
	private IEnumerator _Attack(AttackDescription attack)
	{
		// Each new attack closes the window, so OpenComboWindow must be called again before the
		// next link is accepted.
		CloseComboWindow();
		StopCoroutine("PlayAnimation");
		
		// Example: repeating an attack that has three animations gives indices 0, 1, 2, then 0
		// again. A different attack, or no remaining link, resets the index to 0.
		linkedAttacks = (attack == currentAttack && hasLinkedAttack) ? linkedAttacks + 1 : 0;
		currentAttack = attack;
		
		currentWeapon.OnUsed();
		
		string anim = attack.animations[linkedAttacks];		
		yield return StartCoroutine("PlayAnimation", anim);
		
		currentAttack = null;
		CloseComboWindow();
	}
	
	private IEnumerator PlayAnimation(string anim)
	{
		AnimationState aState = character.animations[anim];
		if(aState == null) Debug.Log(anim);
		
		aState.normalizedTime = 0;
		character.animations.CrossFade(anim);
		
		// Clips set to Once are awaited until they stop playing. Clips in other wrap modes are
		// awaited through one full cycle and then faded out with a zero-weight blend.
		if(aState.wrapMode == WrapMode.Once)
			while(character.animations.IsPlaying(anim)) yield return null;
		else
		{
			while(aState.normalizedTime < 1) yield return null;
			character.animations.Blend(anim, 0);
		}
	}
	
	public bool isBlocking { get; private set; }
	
	public void StartBlock()
	{
		if(isBlocking) return;
		StopCoroutine("_FaceCombatant");
		
		isBlocking = true;
		character.animations[blockAnimation].normalizedTime = 0;
		character.animations.Blend(blockAnimation, 1);
		
		Combatant closest = FindClosestAttacker();
		if(closest != null) FaceCombatant(closest);
	}
	
	public void StopBlock()
	{
		character.animations.Blend(blockAnimation, 0);
		isBlocking = false;
	}
	
	private Combatant FindClosestAttacker()
	{
		// Only enemies that are in melee range, target this combatant and are mid-attack are
		// counted. Distances ignore height.
		List<CombatantDotLink> links = meleeTargeting.enemiesInRange;
		if(links.Count == 0) return null;
		
		List<Combatant> attackers = new List<Combatant>();
		foreach(CombatantDotLink link in links)
		{
			Combatant attacker = link.combatant;
			if(attacker.currentAttackTarget == combatant && attacker.isAttacking)
			{
				attackers.Add(attacker);
			}
		}
		
		if(attackers.Count == 0) return null;
		
		Combatant closest = null;
		float minDistance = float.PositiveInfinity;
		foreach(Combatant attacker in attackers)
		{
			float distance = Math.FlattenY(attacker.position - trans.position).sqrMagnitude;
			if(distance < minDistance)
			{
				closest = attacker;
				minDistance = distance;
			}
		}
		
		return closest;
	}
	
	public void FaceCombatant(Combatant c)
	{
		StopCoroutine("_FaceCombatant");
		StartCoroutine("_FaceCombatant", c);
	}
	
	private IEnumerator _FaceCombatant(Combatant c)
	{
		Transform t = character.rootTransform;
		Vector3 forward = t.forward;
		// Height is removed so only the yaw changes. The turn lasts 0.1 seconds and ends exactly
		// on the target direction.
		Vector3 toClosest = Math.FlattenY(c.position - t.position).normalized;
		
		Timer timer = new Timer(0.1f);
		while(timer)
		{
			t.forward = Vector3.Slerp(forward, toClosest, timer.progress);
			yield return null;
		}
		t.forward = toClosest;
	}
	
	public void OpenComboWindow()
	{
		canCombo = true;
	}
	
	public void CloseComboWindow()
	{
		canCombo = false;
	}
	
	public void SheathWeapon()
	{
		SheathWeapon(currentWeapon);
	}
	
	public void UnsheathWeapon()
	{
		UnsheathWeapon(currentWeapon);
	}
	
	public void SheathWeapon(WeaponDescription weapon)
	{
		SheathWeapon(weapon, false);
	}
	
	public void SheathWeapon(WeaponDescription weapon, bool instant)
	{
		// Sheathing plays the optional deselect animation. It then moves the weapon to its named
		// limb, or to the character root when no limb is named, and hides it.
		if(!string.IsNullOrEmpty(weapon.deselectionAnimation))
		{
			StartCoroutine(PlayAnimation(weapon.deselectionAnimation));
		}
		
		Transform parent = string.IsNullOrEmpty(weapon.deselectedParentNode) ?
			character.rootTransform :
			character.limbs.GetLimb(weapon.deselectedParentNode);
		
		ReparentTransform(weapon.root, parent, true);
		weapon.root.gameObject.SetActiveRecursively(false);
	}
	
	public void UnsheathWeapon(WeaponDescription weapon)
	{
		UnsheathWeapon(weapon, false);
	}

	public void UnsheathWeapon(WeaponDescription weapon, bool instant)
	{
		// Unsheathing reverses this: optional select animation, activation, then attachment to the
		// selected limb or to the root.
		if(!string.IsNullOrEmpty(weapon.selectionAnimation))
		{
			StartCoroutine(PlayAnimation(weapon.selectionAnimation));
		}
		
		weapon.root.gameObject.SetActiveRecursively(true);

		Transform parent = string.IsNullOrEmpty(weapon.selectedParentNode) ?
			character.rootTransform :
			character.limbs.GetLimb(weapon.selectedParentNode);
		
		ReparentTransform(weapon.root, parent, true);
	}
	
	private void ReparentTransform(Transform subject, Transform target)
	{
		ReparentTransform(subject, target, false);
	}

	/// <summary>
	/// With zeroLocal set, the subject sits exactly at the target's origin and orientation.
	/// Otherwise, the parent assignment keeps the subject's world placement.
	/// </summary>
	private void ReparentTransform(Transform subject, Transform target, bool zeroLocal)
	{
		subject.parent = target;
		if(zeroLocal)
		{
			subject.localPosition	= Vector3.zero;
			subject.localRotation	= Quaternion.identity;
		}
	}
}
