using UnityEngine;

/// <summary>
/// Struct for Linking damge type to modifier.
/// </summary>
[System.Serializable]
public class DamageMultiplier
{
    /// <summary>
    /// Type of Damage
    /// </summary>
	public DamageType damageType;

    /// <summary>
    /// Multiplies the damage by the be value.
    /// </summary>
	public float multiplier = 1f;
}

/// <summary>
/// Simple damage modifier that modifies the damage based on the damame type.
/// </summary>
public class SimpleDamageModifier : DamageModifier
{
    /// <summary>
    /// Damage multipliers based on type. (If type doesn't match, no modification)
    /// </summary>
	public DamageMultiplier[] multipliers = new DamageMultiplier[0];

    /// <inheritdoc cref="DamageModifier.Modify"/>
    public override DamageInfo Modify(DamageInfo info)
    {
        // Every matching entry applies, so two entries of 2 and 3 for one type multiply 10 damage
        // to 60.
        foreach (DamageMultiplier m in multipliers)
        {
            if (m.damageType == info.damageType)
            {
                info.damage *= m.multiplier;
            }
        }

        return info;
    }
}
