/*
 * Ties a weapon to an ammo pool, so it can be selected or used only while ammoStorage holds at
 * least costPerAttack of ammoType. Each use subtracts that cost. A coroutine then waits for the
 * attack to end and switches combat to selectOnEmpty if the ammo ran out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AmmoBasedWeaponDescription : WeaponDescription
{
    // configuration
    public AmmoType ammoType;
    public AmmoStorage ammoStorage;
    public WeaponDescription selectOnEmpty;
    public int costPerAttack = 1;

    public override bool CanSelect()
    {
        return base.CanSelect() && CanUse(null);
    }

    public override bool CanUse(AttackDescription attack)
    {
        return base.CanUse(attack) && ammoStorage.HasAmmo(ammoType, costPerAttack);
    }
	
	public override void OnUsed()
	{
        base.OnUsed();

        // A negative amount subtracts; AmmoStorage clamps the count at zero and leaves unlimited
        // sets untouched.
        ammoStorage.AddAmmo(ammoType, -costPerAttack);

        // we need to wait a little bit
        StartCoroutine("CheckAmmo");
	}

    public override void OnDeselected()
    {
        // Stops a pending empty-ammo switch so it cannot fire after another weapon is selected.
        StopCoroutine("CheckAmmo");
    }

    // selects selectOnEmpty when you run out of ammo
    IEnumerator CheckAmmo()
    {
        while (combat.isAttacking)
        {
            yield return null;
        }

        if (!ammoStorage.HasAmmo(ammoType, costPerAttack) && selectOnEmpty != null && selectOnEmpty.CanSelect())
        {
            combat.Select(selectOnEmpty);
        }
    }	
}
