/*
 * Collects, once in Awake, every IResettable script on this object and its children, and forwards
 * Reset to each. Children added later are not included.
 */
using UnityEngine;
using System.Collections.Generic;

public class PickupRespawnGroup : MonoBehaviour, IResettable 
{
	List<IResettable> _resettables = new List<IResettable>();
	public List<IResettable> itemsToReset
	{
		get
		{
			return _resettables;
		}
	}
	
	void Awake()
	{
		MonoBehaviour[] scripts = gameObject.GetComponentsInChildren<MonoBehaviour>();
		foreach (MonoBehaviour script in scripts)
		{
			IResettable resettable = script as IResettable;
			if (resettable == null)
			{
				continue;
			}
			
			// Its own Reset is skipped so the call doesn't recurse into itself.
			if (resettable != this)
			{
				_resettables.Add(resettable);
			}
		}
	}

	public void Reset ()
	{
		foreach (IResettable item in itemsToReset)
		{
			item.Reset();
		}
	}
}
