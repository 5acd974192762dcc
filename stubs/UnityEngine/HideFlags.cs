// Part of the stand-in for the Unity engine: HideFlags, kept on every object as plain data.
using System;

namespace UnityEngine
{
	/// <summary>Whether an object shows in the editor and is saved with the scene; nothing reads them here.</summary>
	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSave = 4,
		NotEditable = 8,
		HideAndDontSave = HideInHierarchy | HideInInspector | DontSave | NotEditable
	}
}
