/*
 * Ammo-based weapon description that aims at the target chosen by PlayerTargeting. Selecting it
 * subscribes to target changes, applies the targeting preset and shows the display; deselecting
 * undoes these. Each target change resolves targetTransform to a named limb, and using the weapon
 * starts aiming only when that transform exists.
 */
using UnityEngine;

/// <summary>
/// Specific attack description for throwing weapons.
/// </summary>
public abstract class ProjectileWeaponDescription : AmmoBasedWeaponDescription {

	public PlayerTargeting targeting;
    public PlayerTargetingDisplay targetingDisplay;
    public TargetingPreset targetingPreset;

	public GameObject projectilePrefab;

	public float targetingSpeed = 1.0f;

	public float aimUpOffset = 7.0f;

    public string targetLimbName = "Torso";
    public string spawnLimbName = "weapon_right";

    protected Transform targetTransform { get; private set; }

    public override void OnSelected()
    {
        base.OnSelected();
        // Must stay paired with the Unsubscribe in OnDeselected, or each reselection adds another
        // handler.
        this.targeting.onTargetChanged.Subscribe(OnNewTarget);
        this.targeting.ApplyPreset(this.targetingPreset);
        if (this.targetingDisplay != null)
        {
            this.targetingDisplay.enabled = true;
        }
        FindTarget();
    }

    public override void OnDeselected()
    {
        base.OnDeselected();
        this.targeting.onTargetChanged.Unsubscribe(OnNewTarget);
        // A null preset reverts what OnSelected applied.
        this.targeting.ApplyPreset(null);
        if (this.targetingDisplay != null)
        {
            this.targetingDisplay.enabled = false;
        }
    }

    private void OnDrawGizmosSelected()
    {
        if (targeting != null)
        {
            Gizmos.color = Color.Lerp(Color.green, Color.black, 0.5f);
            targeting.DrawRangeGizmo(targetingPreset.minRange, targetingPreset.maxRange,
                targetingPreset.straigthDotLimit);
        }
    }

    public override void OnUsed()
	{
		base.OnUsed();

        if (this.targetTransform != null)
        {
            // Aims at the combatant itself at targetingSpeed; targetTransform only decides whether
            // aiming starts.
            this.StartAim(targeting.currentTarget, targetingSpeed);
        }
    }

    private void OnNewTarget(Combatant newTarget)
    {
        FindTarget();
    }

    /// <summary>
    /// No current target gives null. A target without a LimbLookup in its parents gives its own
    /// transform. Otherwise the limb named targetLimbName is used, or the transform if that limb is
    /// missing.
    /// </summary>
    protected void FindTarget()
    {
        if (targeting.currentTarget == null)
        {
            this.targetTransform = null;
            return;
        }

        Transform targetTransform = targeting.currentTarget.cachedTransform;
        LimbLookup limbLookup = targetTransform.GetComponentInParents<LimbLookup>();
        if (limbLookup == null)
        {
            this.targetTransform = targetTransform;
            return;
        }

        this.targetTransform = limbLookup.GetLimb(targetLimbName) ?? targetTransform;
    }
}
