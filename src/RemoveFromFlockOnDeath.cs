/*
 * When the linked character dies, flags the linked flock member for removal, and logs a warning if
 * that component is not an IFlockMember.
 */
using UnityEngine;

public class RemoveFromFlockOnDeath : MonoBehaviour
{
	public CharacterEvents characterEvents;
	
	public MonoBehaviour flockMember;

	private void Start()
	{
		characterEvents.deathEvent.Subscribe(Remove);
	}

	private void Remove(DamageInfo info)
	{
		var member = flockMember as IFlockMember;

		if (member != null)
		{
			member.removeFromFlock = true;
		}
		else
		{
			Debug.LogWarning("Linked flockmember is not an actual IFlockMember", flockMember);
		}
	}
}
