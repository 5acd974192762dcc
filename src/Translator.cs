using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts of one subject and language, looked up by key. The file format is
/// {"language":"us","subject":"localization","dictionary":{"_xp":"XP",...}}.
/// </summary>
public class Translator
{
	Dictionary<string, string> dictionary = new Dictionary<string, string>();

	/// <summary>
	/// The source is a name or address, used in error messages only.
	/// </summary>
	public Translator(string json, string source)
	{
		LoadDictionary(json, source);
	}

	/// <summary>
	/// Replaces the texts of this same instance, which may already have been handed out. A malformed
	/// file is logged and the current texts stay.
	/// </summary>
	public void LoadDictionary(string json, string source)
	{
		Hashtable file = JSON.JsonDecode(json) as Hashtable;
		Hashtable entries = file != null ? file["dictionary"] as Hashtable : null;
		if (entries == null)
		{
			Debug.LogError("Translator: malformed localization file from " + source);
			return;
		}

		Dictionary<string, string> loaded = new Dictionary<string, string>();
		foreach (DictionaryEntry entry in entries)
		{
			string text = entry.Value as string;
			if (text == null)
			{
				Debug.LogWarning("Translator: text for key " + entry.Key + " in " + source + " is not a string");
				continue;
			}
			loaded[(string)entry.Key] = text;
		}
		dictionary = loaded;
	}

	/// <summary>
	/// The text for the key, or the key unchanged when there is none, so already built strings pass
	/// through. A null key gives an empty string.
	/// </summary>
	public string Translate(string key)
	{
		if (key == null)
		{
			return string.Empty;
		}
		string text;
		return dictionary.TryGetValue(key, out text) ? text : key;
	}

	/// <summary>
	/// Translates the key, then puts values[i] in place of each {i}.
	/// </summary>
	public string TranslateReplace(string key, string[] values)
	{
		string text = Translate(key);
		if (values == null)
		{
			return text;
		}
		for (int i = 0; i < values.Length; i++)
		{
			text = text.Replace("{" + i + "}", values[i] ?? string.Empty);
		}
		return text;
	}
}
