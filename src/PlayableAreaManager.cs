/*
 * Keeps registries of playable areas, non-playable areas and members, which these objects add and
 * remove themselves. Every frame the Manage coroutine checks each member against its recorded
 * area. A member that has left that area switches to another area containing it, or is pulled back
 * by the closest area. Any non-playable area containing the member then pushes it out, and the
 * area chosen is stored for the next frame.
 */
using UnityEngine;

using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class PlayableAreaManager : MonoBehaviour
{
	private List<PlayableArea> playableAreas = new List<PlayableArea>();
	private List<NonPlayableArea> nonPlayableAreas = new List<NonPlayableArea>();
	private List<IPlayableAreaMember> members = new List<IPlayableAreaMember>();

	/// <summary>
	/// Every entry in members also has an entry here, because AddMember and RemoveMember update
	/// both, so the lookup in Manage never misses. A value may be null while no playable area
	/// exists.
	/// </summary>
	private Dictionary<IPlayableAreaMember, PlayableArea> memberLocations = new Dictionary<IPlayableAreaMember, PlayableArea>();

	public bool lockGizmos = false;

	private void Awake()
	{
		StartCoroutine(Manage());
	}

	private IEnumerator Manage()
	{
		while (true)
		{
			foreach (var m in members)
			{
				var pa = memberLocations[m];

				// A member stored without an area (none existed when it joined, or the last one was
				// removed) gets one once an area exists, and is left alone until then.
				if (pa == null) pa = GetBestPlayableArea(m);
				if (pa == null) continue;

				if (!pa.Contains(m.trans.position))
				{
					var newPa = GetContainingPlayableArea(m);

					if (newPa == null)
					{
						// The member is outside every area, so the nearest one pulls it back. pa
						// keeps the old area for this frame.
						GetClosestPlayableArea(m).Relocate(m);
					}
					else
					{
						pa = newPa;
					}
				}

				// Non-playable areas are applied after the playable check and are given the area
				// just chosen, so their push-out comes last in the frame.
				foreach (var na in nonPlayableAreas)
				{
					if (na.Contains(m.trans.position))
					{
						na.Relocate(m, pa);
					}
				}

				memberLocations[m] = pa;
			}

			yield return null;
		}
	}

	public bool AddMember(IPlayableAreaMember member)
	{
		// Only a newly added member gets a location entry, since Dictionary.Add throws on a key
		// that is already present.
		var memberAdded = Arrays.AddUnique(members, member);
		if (memberAdded)
		{
			// If there are no playable areas, the closest search returns null and that null is
			// stored until Manage finds an area for the member.
			memberLocations.Add(member, GetBestPlayableArea(member));
		}

		return memberAdded;
	}

	public bool RemoveMember(IPlayableAreaMember member)
	{
		memberLocations.Remove(member);
		return members.Remove(member);
	}

	public bool AddPlayableArea(PlayableArea area)
	{
		return Arrays.AddUnique(playableAreas, area);
	}

	public bool RemovePlayableArea(PlayableArea area)
	{
		var removed = playableAreas.Remove(area);

		if (removed)
		{
			foreach (var member in members)
			{
				// Members recorded against the removed area are moved to the best remaining area,
				// which is null if none is left.
				if (memberLocations[member] == area)
				{
					memberLocations[member] = GetBestPlayableArea(member);
				}
			}
		}

		return removed;
	}

	public bool AddNonPlayableArea(NonPlayableArea area)
	{
		return Arrays.AddUnique(nonPlayableAreas, area);
	}

	public bool RemoveNonPlayableArea(NonPlayableArea area)
	{
		return nonPlayableAreas.Remove(area);
	}

	private PlayableArea GetContainingPlayableArea(IPlayableAreaMember member)
	{
		foreach (var area in playableAreas)
		{
			if (area.Contains(member.trans.position))
			{
				return area;
			}
		}
		
		return null;
	}

	private PlayableArea GetClosestPlayableArea(IPlayableAreaMember member)
	{
		PlayableArea closest = null;
		var closestDist = float.PositiveInfinity;

		foreach (var area in playableAreas)
		{
			// Measures to the area's outer edge (unsafeRadius), not its centre, in full 3D. A
			// member 30 from an area with edge 12 scores 18 and beats one 20 from an area with
			// edge 1, which scores 19. Inside the edge the score is negative.
			var newDist = (area.trans.position - member.trans.position).magnitude - area.unsafeRadius;
			if (newDist < closestDist)
			{
				closestDist = newDist;
				closest = area;
			}
		}

		return closest;
	}

	/// <summary>
	/// An area that already contains the member wins over nearness. The result is null only when no
	/// playable area is registered.
	/// </summary>
	private PlayableArea GetBestPlayableArea(IPlayableAreaMember member)
	{
		var containing = GetContainingPlayableArea(member);

		if (containing == null)
		{
			containing = GetClosestPlayableArea(member);
		}

		return containing;
	}

	/// <summary>
	/// Returns a zone whose inner unsafe radius holds the position before one that holds it only
	/// within its outer margin ring.
	/// </summary>
	private NonPlayableArea GetNonPlayableArea(IPlayableAreaMember member)
	{
		// Try to find zones that contain unsafely first
		foreach (var area in nonPlayableAreas)
		{
			if (area.ContainsUnsafe(member.trans.position))
			{
				return area;
			}
		}

		// If none could be found, return any in safe area, or null
		foreach (var area in nonPlayableAreas)
		{
			if (area.Contains(member.trans.position))
			{
				return area;
			}
		}

		return null;
	}

	private void OnDrawGizmos()
	{
		if (lockGizmos)
		{
			DrawGizmos();
		}
	}

	private void OnDrawGizmosSelected()
	{
		if (!lockGizmos)
		{
			DrawGizmos();
		}
	}

	/// <summary>
	/// Draws every registered area, whatever the areas' own lockGizmos settings.
	/// </summary>
	public void DrawGizmos()
	{
		foreach (var area in playableAreas)
		{
			area.DrawGizmos();
		}

		foreach (var na in nonPlayableAreas)
		{
			na.DrawGizmos();
		}
	}
}
