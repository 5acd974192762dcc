using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sets Time.timeScale from the modifiers its owners add: the product of all of them, 1 when there
/// are none.
/// </summary>
public static class TimeManager
{
	static List<Modifier> modifiers = new List<Modifier>();
	static Watcher watcher;

	/// <summary>
	/// Adding again with the same owner replaces its factor. A modifier is dropped when its owner
	/// is a destroyed Object, e.g. after a level load, so a pause cannot outlive its screen.
	/// </summary>
	public static void AddTimeModifier(object owner, float factor)
	{
		modifiers.RemoveAll(m => Equals(m.owner, owner));
		modifiers.Add(new Modifier(owner, factor));
		if (watcher == null || watcher.gameObject == null)
		{
			GameObject go = new GameObject("TimeManager");
			Object.DontDestroyOnLoad(go);
			watcher = go.AddComponent<Watcher>();
		}
		Apply();
	}

	/// <summary>
	/// Removing an owner that has no modifier does nothing.
	/// </summary>
	public static void RemoveTimeModifier(object owner)
	{
		modifiers.RemoveAll(m => Equals(m.owner, owner));
		Apply();
	}

	static void Apply()
	{
		modifiers.RemoveAll(m => m.ownerDestroyed);
		float scale = 1f;
		foreach (Modifier m in modifiers)
		{
			scale *= m.factor;
		}
		if (Time.timeScale != scale)
		{
			Time.timeScale = scale;
		}
	}

	class Modifier
	{
		public readonly object owner;
		public readonly float factor;

		public Modifier(object owner, float factor)
		{
			this.owner = owner;
			this.factor = factor;
		}

		/// <summary>
		/// True when the owner is an engine Object that has been destroyed (it then equals null).
		/// </summary>
		public bool ownerDestroyed
		{
			get
			{
				Object unityObject = owner as Object;
				return !ReferenceEquals(unityObject, null) && unityObject == null;
			}
		}
	}

	/// <summary>
	/// Persistent component that drops the modifiers of destroyed owners every frame and after a
	/// level load.
	/// </summary>
	class Watcher : MonoBehaviour
	{
		void Update()
		{
			if (modifiers.Count > 0)
			{
				Apply();
			}
		}

		void OnLevelWasLoaded(int level)
		{
			Apply();
		}
	}
}
