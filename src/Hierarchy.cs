using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lookups through the scene and the transform hierarchy, and destruction that warns the object
/// first.
/// </summary>
public static class Hierarchy
{
	/// <summary>
	/// The scene's single T, found on (or under) the object tagged with the type's name, e.g.
	/// "CutsceneManager"; null if there is none.
	/// </summary>
	public static T GetComponentWithTag<T>() where T : Component
	{
		return GetComponentWithTag<T>(typeof(T).Name);
	}

	/// <summary>
	/// The first T on or under an object with the tag; null if there is none.
	/// </summary>
	public static T GetComponentWithTag<T>(string tag) where T : Component
	{
		foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
		{
			T component = go.GetComponentInChildren<T>();
			if (component != null)
			{
				return component;
			}
		}
		return null;
	}

	/// <summary>
	/// Every T on or under the objects with the tag, each once; a new list the caller may change.
	/// </summary>
	public static List<T> GetComponentsWithTag<T>(string tag) where T : Component
	{
		List<T> result = new List<T>();
		foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
		{
			foreach (T component in go.GetComponentsInChildren<T>())
			{
				result.AddUnique(component);
			}
		}
		return result;
	}

	/// <summary>
	/// The first T on the transform itself or on one of its ancestors; null if there is none.
	/// </summary>
	public static T GetComponentInParents<T>(this Transform transform) where T : Component
	{
		for (Transform current = transform; current != null; current = current.parent)
		{
			T component = current.GetComponent<T>();
			if (component != null)
			{
				return component;
			}
		}
		return null;
	}

	/// <summary>
	/// Sends "OnSafeDestroy" to the object and its children, so they can unsubscribe or detach,
	/// then destroys it. Does nothing for null.
	/// </summary>
	public static void SafeDestroy(GameObject go)
	{
		if (go == null)
		{
			return;
		}
		go.BroadcastMessage("OnSafeDestroy", SendMessageOptions.DontRequireReceiver);
		Object.Destroy(go);
	}
}
