/*
 * Melee hit detection for one weapon. SetLethal adds a trigger collider through ColliderAdder and
 * enables the impact finder. SetUnlethal removes both, and the owner taking damage also calls it,
 * which cuts a swing short. While lethal, every damage collider belonging to another faction is
 * hit at most once per swing. The hit uses the weapon's damage info, with the impact point from
 * the impact finder when one is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatAttackCollider : MonoBehaviour {

    public Weapon weapon;
    public CharacterEvents characterEvents;
    public CombatImpactFinder impactFinder;
    private Combatant _owner;
    Combatant owner {
        get {
            if(_owner == null) {
                _owner = Hierarchy.GetComponentInParents<Combatant>(transform);
            }
            return _owner;
        }
    }

    private ColliderAdder _col;
    ColliderAdder col {
        get {
            if(_col == null) {
                _col = GetComponent<ColliderAdder>();
            }
            return _col;
        }
    }

    List<CombatDamageCollider> hittees = new List<CombatDamageCollider>();
    
    void Awake()
    {
        SetUnlethal();
        characterEvents.damageEvent.Subscribe(Interrupt);
    }

    public void Interrupt(DamageInfo damageInfo)
    {
        SetUnlethal();
    }

    public void SetLethal()
    {
        // Clearing the list here lets a new swing hit targets that the previous swing already
        // struck.
        hittees.Clear();
        col.AddCollider();
        if(impactFinder != null) {
            impactFinder.SetLethal();
        }
    }

    public void SetUnlethal()
    {
        col.RemoveCollider();
        if(impactFinder != null) {
            impactFinder.SetUnlethal();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        CombatDamageCollider coll = other.gameObject.GetComponent<CombatDamageCollider>();
        if(coll != null) {
            // Colliders with no Combatant above them are skipped. The faction check keeps allies
            // from hitting each other.
            if(coll.owner == null)
                return;

            if(coll.owner.faction == owner.faction)
                return;

            if(!hittees.Contains(coll)) {
                hittees.Add(coll);
                CalculateImpact(coll);
            }
        }
    }

    private void CalculateImpact(CombatDamageCollider cdc)
    {
        // DamageInfo is a struct, so setting impactInfo below changes only this local copy.
        DamageInfo damageInfo = weapon.damageInfo;

        if(impactFinder != null) {
            damageInfo.impactInfo = impactFinder.CalculateImpact();
        }

        cdc.GetHit(damageInfo);
    }

    void OnDrawGizmos()
    {
        if(col == null || col.currentCollider == null)
            return;

        SphereCollider sphere = col.currentCollider as SphereCollider;
        if(sphere != null) {
            Color c = Color.red;
            Gizmos.color = new Color(c.r, c.g, c.b, 0.5f);
            Gizmos.DrawSphere(sphere.transform.position + sphere.center, sphere.radius);
        }
    }
}
