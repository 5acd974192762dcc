/*
 * Weapon description that can never be selected and cannot be used for any attack.
 */
using UnityEngine;

public class DummyWeaponDescription : WeaponDescription
{
    public override bool CanSelect()
    {
        return false;
    }

    public override bool CanUse(AttackDescription attack)
    {
        return false;
    }
}
