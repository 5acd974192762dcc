using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Ignore certain damage from certain combatant types.
/// </summary>
public class IgnoreCombatantTypeModifier : DamageModifier
{
    /// <summary>
    /// Combatant types to ignore.
    /// </summary>
    public List<CombatantType> combatantTypesToIgnore = new List<CombatantType>();

    /// <inheritdoc cref="DamageModifier.Modify"/>
    public override DamageInfo Modify(DamageInfo info)
    {
        // Marks the hit as ignored but leaves the damage value as it was; a null damager is not
        // checked here.
        if (combatantTypesToIgnore.Contains(info.damager.combatantType))
        {
            info.damageResult = DamageResult.Ignored;
            return info;
        }

        return info;
    }
}
