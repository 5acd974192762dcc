using UnityEngine;
using System.Collections;

/// <summary>
/// Runs coroutines for code that has no MonoBehaviour of its own, on a hidden host kept across
/// level loads.
/// </summary>
public static class Coroutines
{
	static Host host;

	/// <summary>
	/// Starts the routine on the shared host; as with StartCoroutine, its first step runs before
	/// this returns. The host is created on first use and again if it was destroyed.
	/// </summary>
	public static Coroutine Run(IEnumerator routine)
	{
		// The object is checked as well, in case it was destroyed under the component.
		if (host == null || host.gameObject == null)
		{
			GameObject go = new GameObject("Coroutines");
			Object.DontDestroyOnLoad(go);
			host = go.AddComponent<Host>();
		}
		return host.StartCoroutine(routine);
	}

	/// <summary>
	/// The component the shared coroutines run on.
	/// </summary>
	class Host : MonoBehaviour
	{
	}
}
