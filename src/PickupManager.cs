using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DestructableToPickups
{
	public Destructable destructable;
	public GameObject pickupToSpawn;
	public int numberofPickups = 1;
}

public class PickupManager : MonoBehaviour, IResettable 
{
	public List<DestructableToPickups> destructables;
	Dictionary<Destructable, DestructableToPickups> dict;
	
	public PickupRespawnGroup currentPickupRespawnGroup;
	
	void Start()
	{
		dict = new Dictionary<Destructable, DestructableToPickups>();
		foreach (DestructableToPickups destPick in destructables)
		{
			dict.Add(destPick.destructable, destPick);
		}
		
		GameEvents.gameStateEvent.Subscribe(OnStateChange);
	}
	
	void OnDestroy()
	{
		GameEvents.gameStateEvent.Unsubscribe(OnStateChange);
	}
	
	public void OnStateChange(GameEventType eventType)
	{
		if (eventType == GameEventType.RespawnPlayer)
		{
			Reset();
		}
	}
	
	public void SpawnPickups(Destructable requester)
	{
		if (dict.ContainsKey(requester))
		{
			DestructableToPickups destPick = dict[requester];
			Transform t = destPick.destructable.effectPos;
			for (int i = 0; i < destPick.numberofPickups; i++)
			{
				Instantiate(destPick.pickupToSpawn, t.position, t.rotation);
			}
		}
	}

	public void Reset ()
	{
		if(currentPickupRespawnGroup != null)
		{
			currentPickupRespawnGroup.Reset();
		}
	}

	public bool cleanUp;
	
	void OnDrawGizmos()
	{
		if (cleanUp)
		{
			cleanUp = false;
			CleanUpList();
		}
		
		foreach (DestructableToPickups destPick in destructables)
		{
			Vector3 pos = destPick.destructable.transform.position;
			for (int i = 0; i < destPick.numberofPickups; i++)
			{
				Gizmos.DrawSphere(pos + Vector3.up * 0.31f * i, 0.15f);
			}
		}
	}
	#if UNITY_EDITOR
	void OnDrawGizmosSelected()
	{
		foreach (DestructableToPickups destPick in destructables)
		{
			Vector3 pos = destPick.destructable.transform.position;
			for (int i = 0; i < destPick.numberofPickups; i++)
			{
				UnityEditor.Handles.Label(pos + Vector3.up * 0.31f * i + Vector3.up * 0.17f, destPick.pickupToSpawn.name);
			}
		}
	}
	#endif
	void CleanUpList()
	{
		for (int i = destructables.Count - 1; i >= 0; i--)
		{
			var dts = destructables[i];
			if (dts.destructable == null)
			{
				destructables.Remove(dts);
			}
		}
	}
}
