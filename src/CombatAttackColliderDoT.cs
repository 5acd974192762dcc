/*
 * Area damage over time. While lethal, each damage collider from another faction that enters the
 * trigger gets its own coroutine. That coroutine hits it at once and then every damageInterval
 * seconds, until the target exits or SetUnlethal clears the list. The impact point is the target's
 * position, and the direction runs from this object to the target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CombatAttackColliderDoT : MonoBehaviour
{
	public Weapon weapon;

	public float damageInterval = 1.0f;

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

	private LinkedList<CombatDamageCollider> insiders = new LinkedList<CombatDamageCollider>();

	private Transform _trans;
	Transform trans{
        get{
            if(_trans == null){
                _trans = transform;
            }
            return _trans;
        }
    }

	void Awake()
	{
		SetUnlethal();
	}

	public void SetLethal()
	{
		insiders.Clear();
		col.AddCollider();
	}

	public void SetUnlethal()
	{
		// The removed collider sends no exits, so the targets inside are dropped here to end their hit loops.
		insiders.Clear();
		col.RemoveCollider();
	}

	private void OnTriggerEnter(Collider other)
	{
		CombatDamageCollider coll = other.gameObject.GetComponent<CombatDamageCollider>();
		if(coll != null) {
			if(coll.owner == null)
				return;

			if(coll.owner.faction == owner.faction)
				return;

			// Only a target not already in the list starts a hit loop.
			if(!insiders.Contains(coll)) {
				insiders.AddLast(coll);
				StartCoroutine(DoHitsOn(coll));
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		CombatDamageCollider coll = other.gameObject.GetComponent<CombatDamageCollider>();
		if(coll != null) {
			if(coll.owner == null)
				return;
			
			if(coll.owner.faction == owner.faction)
				return;

			// Removing the target ends its loop the next time the loop wakes, so a target that
			// leaves mid-interval takes no further hits.
			insiders.Remove(coll);
		}
	}

    IEnumerator DoHitsOn(CombatDamageCollider target) {
        while (insiders.Contains(target)) {
            // A destroyed Unity object compares equal to null; it is dropped here so its loop
            // stops.
            if (target == null) {
                insiders.Remove(target);
                break;
            }

            DoHit(target);
            yield return new WaitForSeconds(damageInterval);
        }
	}

	private void DoHit(CombatDamageCollider target)
	{
		DamageInfo damageInfo = weapon.damageInfo;

		Transform hitteeTransform = target.transform;

		Vector3 attackDirection = (hitteeTransform.position - trans.position).normalized;
        Vector3 impactPoint = hitteeTransform.position;
        damageInfo.impactInfo = new CombatImpactInfo(impactPoint, attackDirection);
        target.GetHit(damageInfo);
    }
}
