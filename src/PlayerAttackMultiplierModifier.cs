using UnityEngine;

/// <summary>
/// Damage modifier subclass that multiplies the damage if the
/// damager is a player.
/// </summary>
public class PlayerAttackMultiplierModifier : DamageModifier
{
    /// <summary>
    /// Multiplier for the damage
    /// </summary>
    public float playerDamageMultiplier = 2.0f;

    /// <inheritdoc cref="DamageModifier.Modify"/>
    public override DamageInfo Modify(DamageInfo info)
    {
        // Only the player type is scaled; with the default of 2, 15 damage becomes 30.
        if (info.damager.combatantType == CombatantType.Player)
        {
            info.damage *= playerDamageMultiplier;
        }

        return info;
    }
}
