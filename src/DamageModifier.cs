using UnityEngine;

/// <summary>
/// Abstaract class for producing modifications to a damage.
/// </summary>
public abstract class DamageModifier : MonoBehaviour
{
    /// <summary>
    /// Apply modification to incoming damage information; output is the new damage.
    /// </summary>
    /// <param name="info"></param>
    /// <returns>Modifier damage information.</returns>
    public abstract DamageInfo Modify(DamageInfo info);
}
