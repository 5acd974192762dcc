using UnityEngine;

// removes the enemy from being targeted or attacking
// because the player is doing a charge attack on the enemy
public class CharacterUnderSpecialAttack : MonoBehaviour
{
    // cached references
    CombatantRegistration _registration;
    CombatantRegistration registration
    {
        get
        {
            if (_registration == null)
            {
                _registration = Hierarchy.GetComponentWithTag<CombatantRegistration>();
            }
            return _registration;
        }
    }

    public Combatant combatant;
    public AttackerMeleePositioning meleePositioning;

    void SpecialAttackStarted()
    {
        Debug.Log(gameObject.name + " is under special attack!");
    }

    void SpecialAttackEnded()
    {
        Debug.Log(gameObject.name + " is no longer under special attack!");
    }
}
