using UnityEngine;

/// <summary>
/// Small class that stores a string key (for translating) and the translation
/// 
/// Great to use for things like translating from animations to local animations
/// </summary>
[System.Serializable]
public class StringTranslator
{
	/// <summary>
	/// The original string used for translating
	/// 
	/// i.e. the database string
	/// </summary>
	public string original;

	/// <summary>
	/// The translation.
	/// 
	/// i.e. latest string translation
	/// </summary>
	public string translation;
}
