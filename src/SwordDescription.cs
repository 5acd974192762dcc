/*
 * Melee weapon description that applies its targeting preset while selected. When used, it turns
 * to face the current target at targetRotateSpeed if there is one. Deselecting stops the aim and
 * clears the preset.
 */
using UnityEngine;

/// <summary>
/// Targeting attack description to be used by the PlayerAttacker.
/// </summary>
public class SwordDescription : WeaponDescription {

	public PlayerTargeting targeting;
	public TargetingPreset targetingPreset;
	public float targetRotateSpeed = 10.0f;

	public override void OnUsed()
	{
		base.OnUsed();

        if (targeting.currentTarget == null)
		    return;

		this.StartAim(targeting.currentTarget, targetRotateSpeed);
	}

	public override void OnSelected()
	{
		base.OnSelected();

		this.targeting.ApplyPreset(this.targetingPreset);
	}

	public override void OnDeselected()
	{
		base.OnDeselected();

		this.StopAim();
		this.targeting.ApplyPreset(null);
	}
}
