using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Modifies the damage based on the requesting combatant type.
/// For e.g. adding a special multiplier if the source is a player.
/// </summary>
public class CombatantTypeModifier : DamageModifier
{
    /// <summary>
    /// Iniitalized for a mapping between a request and a modifier (multiplicative)
    /// </summary>
    public List<CombatantTypeToModifier> combatantTypeMappers = new List<CombatantTypeToModifier>();

    /// <summary>
    /// Filled once in Start from the inspector list; Modify before Start leaves the damage
    /// unchanged.
    /// </summary>
    private Dictionary<CombatantType, float> mappings = new Dictionary<CombatantType, float>();

    private void Start()
    {
        // Initialize the mappings.
        foreach (var mapper in combatantTypeMappers)
        {
            // Dictionary.Add throws on a repeated combatant type, so each type may appear only
            // once in the list.
            mappings.Add(mapper.combatantType, mapper.modifier);
        }
    }

    /// <inheritdoc cref="DamageModifier.Modify"/>
    public override DamageInfo Modify(DamageInfo info)
    {
        // Damage with no source combatant passes through unmodified.
        if (info.damager == null)
        {
            return info;
        }
            
        CombatantType type = info.damager.combatantType;
        // Types with no mapping keep their damage; a modifier of 2 turns 10 damage into 20.
        if (mappings.ContainsKey(type))
        {
            info.damage *= mappings[type];
        }

        return info;
    }
}
