using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Struct for Linking damge type to modifier.
/// </summary>
[System.Serializable]
public class DamageTypeToModifier
{
    /// <summary>
    /// Type of damage.
    /// </summary>
    public DamageType damageType;

    /// <summary>
    /// Damage multiplier.
    /// </summary>
    public float modifier = 1.0f;
}

/// <summary>
/// Modifies the damge for a given DamageInfo based on the DamageType.
/// </summary>
public class DamageTypeModifier : DamageModifier
{
    /// <summary>
    /// Damage type modifications list (if none, then there will be no changes.)
    /// </summary>
    public List<DamageTypeToModifier> damageTypeMappers = new List<DamageTypeToModifier>();

    // The dictionary for faster lookup.
    private Dictionary<DamageType, float> mappings = new Dictionary<DamageType, float>();

    /// <summary>
    /// Built once at Start, so edits to the list after Start have no effect.
    /// </summary>
    private void Start()
    {
        // Initialize the mappings.
        foreach (var mapper in damageTypeMappers)
        {
            // A damage type listed twice makes Add throw and stops the remaining entries from
            // loading.
            mappings.Add(mapper.damageType, mapper.modifier);
        }
    }

    /// <inheritdoc cref="DamageModifier.Modify"/>
    public override DamageInfo Modify(DamageInfo info)
    {
        DamageType type = info.damageType;
        // Unlisted damage types are returned untouched.
        if (mappings.ContainsKey(type))
        {
            info.damage *= mappings[type];
        }

        return info;
    }
}
