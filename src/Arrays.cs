using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Helpers for arrays, lists and enums.
/// </summary>
public static class Arrays
{
	/// <summary>
	/// A uniformly random element; the default value (null) for an empty or null list.
	/// </summary>
	public static T PickRandom<T>(IList<T> list)
	{
		if (list == null || list.Count == 0)
		{
			return default(T);
		}
		return list[Random.Range(0, list.Count)];
	}

	/// <summary>
	/// Removes a uniformly random element and returns it; the default value for an empty or null
	/// list.
	/// </summary>
	public static T PickRandomAndRemove<T>(List<T> list)
	{
		if (list == null || list.Count == 0)
		{
			return default(T);
		}
		int index = Random.Range(0, list.Count);
		T item = list[index];
		list.RemoveAt(index);
		return item;
	}

	/// <summary>
	/// Adds the item unless the list already holds it; true when it was added.
	/// </summary>
	public static bool AddUnique<T>(this List<T> list, T item)
	{
		if (list.Contains(item))
		{
			return false;
		}
		list.Add(item);
		return true;
	}

	/// <summary>
	/// The enum value step places further on in declaration order, wrapping around at either end,
	/// e.g. the last value plus 1 gives the first.
	/// </summary>
	public static System.Enum CycleEnum(System.Enum value, int step)
	{
		System.Array values = System.Enum.GetValues(value.GetType());
		int index = System.Array.IndexOf(values, value);
		int count = values.Length;
		int next = ((index + step) % count + count) % count;
		return (System.Enum)values.GetValue(next);
	}
}
