using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps count of the cutscenes that are playing, found by the tag "CutsceneManager". Each
/// cutscene registers itself as the key while it plays; adding the same key twice counts once.
/// </summary>
public class CutsceneManager : MonoBehaviour
{
	HashSet<object> cutscenes = new HashSet<object>();

	/// <summary>
	/// True while any cutscene is registered.
	/// </summary>
	public bool inCutscene
	{
		get { return cutscenes.Count > 0; }
	}

	public void AddCutscene(object cutscene)
	{
		cutscenes.Add(cutscene);
	}

	/// <summary>
	/// Does nothing for a key that is not registered.
	/// </summary>
	public void RemoveCutscene(object cutscene)
	{
		cutscenes.Remove(cutscene);
	}
}
