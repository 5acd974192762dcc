/*
 * A fake fighter that forwards hits it receives to its character events. On HitOpponent it deals a
 * fresh 10-point melee hit to its opponent, if one is set.
 */
using UnityEngine;

public class FakeCombatant : MonoBehaviour
{
    private DamageInfo damageInfo
    {
        get
        {
            // Builds a new DamageInfo on every access, so each hit carries its own object.
            return new DamageInfo(DamageType.melee, 10f, null);
        }
    }

    public void GetHit(DamageInfo damageInfo)
    {
        characterEvents.OnReceivedDamage(damageInfo);
    }

    public void HitOpponent()
    {
        if (opponent == null)
            return;

        opponent.GetHit(damageInfo);
    }

    public CharacterEvents characterEvents;
    public FakeCombatant opponent;
}
