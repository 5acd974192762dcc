/*
 * Keeps per-type ammo counts for one object. On Awake the inspector sets go into a dictionary
 * keyed by AmmoType, and each set gets a Regenerate coroutine. AddAmmo, HasAmmo, GetAmmo, GetMax
 * and GetAmmoPercentage all read that dictionary and treat an unknown type as empty or as a failed
 * add.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AmmoStorage : MonoBehaviour
{    
    [System.Serializable]
    public class AmmoSet
    {
        public AmmoType type;
        /// <summary>
        /// Unlimited sets pass every cost check and ignore subtractions, though additions still
        /// change the count.
        /// </summary>
        public bool unlimited = true;        
        internal int ammo;
        public int maxAmmo = 30;
        public int startingAmmo = 10;
        /// <summary>
        /// Seconds to refill from zero to maxAmmo; a negative value turns regeneration off.
        /// </summary>
        public float regenerationTime = -1;
    }
	
    public AmmoSet[] startingAmmo = new AmmoSet[0];
	
	Dictionary<AmmoType, AmmoSet> content = new Dictionary<AmmoType, AmmoSet>();
	
	protected void Awake()
	{
		AddToContent(startingAmmo);
	}

    public float GetAmmoPercentage(AmmoType ammoType)
    {
        if(!HasAmmo(ammoType)) return 0;

        AmmoSet set = content[ammoType];
        // Fraction of the maximum, e.g. 15 of 30 gives 0.5; an unlimited set passes HasAmmo even
        // at 0 ammo and returns 0 here.
        return (float)set.ammo / set.maxAmmo;
    }

	void AddToContent(IEnumerable<AmmoSet> sets)
	{
		foreach(AmmoSet set in startingAmmo)
		{			
			// A type already present keeps its existing set and only receives the starting amount,
			// clamped to that set's maximum.
			if(content.ContainsKey(set.type)) {
				AddAmmo(set.type, set.startingAmmo);
			} else {
				set.ammo = set.startingAmmo;
				content.Add(set.type, set);
			}
			
			StartCoroutine("Regenerate", set);
		}
	}
	
    IEnumerator Regenerate(AmmoSet ammoSet)
    {
		if(ammoSet.regenerationTime < 0) yield break;
		
		// Time for a single point, e.g. 6 seconds over maxAmmo 30 gives one point every 0.2
		// seconds, with a fresh Timer each loop.
		float regenPerPoint = ammoSet.regenerationTime / ammoSet.maxAmmo;
        while(true)
        {
            Timer timer = new Timer(regenPerPoint);
            while(timer) 
			{
                yield return null;
            }
			
			AddAmmo(ammoSet.type, 1);
        }
    }

	public bool AddAmmo(AmmoType type, int amount)
	{
		bool contains = content.ContainsKey(type);
		
		if(contains) {
			AmmoSet set = content[type];
			// Only removal from an unlimited set is skipped; the result is clamped to 0..maxAmmo,
			// so overspending leaves 0.
			if((amount < 0 && set.unlimited) == false) {
				set.ammo = Mathf.Clamp(set.ammo + amount, 0, set.maxAmmo);
			}
		}
		
		// Reports whether the type is stored, not whether the count changed.
		return contains;
	}

    public int GetAmmo(AmmoType type)
    {
        if (content.ContainsKey(type))
        {
            return content[type].ammo;
        }
        return 0;
    }

    public int GetMax(AmmoType type)
    {
        if (content.ContainsKey(type))
        {
            return content[type].maxAmmo;
        }
        return 0;
    }

	public bool HasAmmo(AmmoType type)
	{		
		return HasAmmo(type, 1);
	}
	
	public bool HasAmmo(AmmoType type, int costPerAttack)
	{
		if(content.ContainsKey(type)) {
			AmmoSet set = content[type];
			return set.unlimited || set.ammo >= costPerAttack;
		}
		return false;
	}
}
