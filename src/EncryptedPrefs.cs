/*
 * Keeps a process-wide string dictionary in memory and persists it as one PlayerPrefs string of
 * key|value| pairs. A second PlayerPrefs string holds a hash of that text combined with a hash of
 * a constant. The dictionary is read lazily on first access, and every Set rewrites both entries.
 * Getters with defaults add the default only in memory, until the next Set or GetData saves it.
 * GetData and SetData move both strings together as one text joined by '#'.
 */
using System;
using System.Text;
using System.Collections.Generic;

using UnityEngine;

public class EncryptedPrefs {
	
	/// <summary>
	/// Keys and values must not contain '|' or '#', because those characters separate the pairs and
	/// the exported parts.
	/// </summary>
	static Dictionary<string, string> content = new Dictionary<string, string>();
	static bool loaded = false;
	
	public static void Set(string key, int value) {
		Set(key, value.ToString());
	}
	public static void Set(string key, string value) {
		Load();
		if(!content.ContainsKey(key)) {
			content.Add(key, value);
		}else{
			content[key] = value;
		}
		Save();
	}
	/// <summary>
	/// Without a default, a missing key throws KeyNotFoundException, and unparsable text throws
	/// from Parse.
	/// </summary>
	public static string Get(string key) {
		Load();
		return content[key];
	}
	public static float GetFloat(string key) {
		Load();
		return float.Parse(content[key]);
	}
	public static bool GetBool(string key) {
		Load();
		return bool.Parse(content[key]);
	}
	public static int GetInt(string key) {
		Load();
		return int.Parse(content[key]);
	}
	public static uint GetUInt(string key) {
		Load();
		return uint.Parse(content[key]);
	}

	/// <summary>
	/// A missing key is filled with the default in memory only, then the stored text is returned or
	/// parsed as usual.
	/// </summary>
	public static string Get(string key, string def) {
		Load();
		if(!content.ContainsKey(key)) {
			content[key] = def;
		}
		return content[key];
	}
	public static float GetFloat(string key, float def) {
		Load();
		if(!content.ContainsKey(key)) {
			content[key] = def.ToString();
		}
		return float.Parse(content[key]);
	}
	public static bool GetBool(string key, bool def) {
		Load();
		if(!content.ContainsKey(key)) {
			content[key] = def.ToString();
		}
		return bool.Parse(content[key]);
	}
	public static int GetInt(string key, int def) {
		Load();
		if(!content.ContainsKey(key)) {
			content[key] = def.ToString();
		}
		return int.Parse(content[key]);
	}
	public static uint GetUInt(string key, uint def) {
		Load();
		if(!content.ContainsKey(key)) {
			content[key] = def.ToString();
		}
		return uint.Parse(content[key]);
	}

	public static void DebugContent(string pre) {
		StringBuilder sb = new StringBuilder(pre);
		foreach(KeyValuePair<string, string> kvp in content) {
			sb.Append(kvp.Key);
			sb.Append(":");
			sb.Append(kvp.Value);
			sb.Append("\n");
		}
		Debug.Log(sb.ToString());
	}

	/// <summary>
	/// Loads once per run, and again after SetData. A missing or mismatched hash leaves the store
	/// empty, discarding all edited data.
	/// </summary>
	private static void Load() {
		if(!loaded) {
			content.Clear();
			if((PlayerPrefs.HasKey(key) && PlayerPrefs.HasKey(hash))) {
				
				string c = PlayerPrefs.GetString(key);
				string h = PlayerPrefs.GetString(hash);
				
				if(Support.GetHash(c + Support.GetHash(pass)) == h) {
					// The text ends with a separator, so splitting gives an odd count whose empty
					// last item the loop ignores: a|1|b|2| yields (a,1) and (b,2). A repeated key
					// in the text makes Add throw.
					string[] items = c.Split(mainSep);
					for(int i = 0; i < items.Length - 1; i += 2) {
						content.Add(items[i], items[i + 1]);
					}
				}
			}
			loaded = true;
		}
	}
	private static void Save() {
		StringBuilder sb = new StringBuilder();
		foreach(KeyValuePair<string, string> kvp in content) {
			sb.Append(kvp.Key);
			sb.Append(mainSep);
			sb.Append(kvp.Value);
			sb.Append(mainSep);
		}
		
		PlayerPrefs.SetString(key, sb.ToString());
		// Appending the constant's hash after storing the content reproduces exactly the text that
		// Load hashes.
		sb.Append(Support.GetHash(pass));
		PlayerPrefs.SetString(hash, Support.GetHash(sb.ToString()));
	}
	public static string GetData() {
		// Saving first makes the prefs include defaults that were only added in memory.
		Load();
		Save();
		StringBuilder sb = new StringBuilder();
		sb.Append(PlayerPrefs.GetString(key));
		sb.Append(xtSep);
		sb.Append(PlayerPrefs.GetString(hash));
		return sb.ToString();
	}
	
	/// <summary>
	/// Imports GetData output; the store is read again, so the imported data replaces what was
	/// in memory.
	/// </summary>
	public static void SetData(string data) {
		// Any '#' inside the data yields more than two parts, so the import is rejected and
		// nothing changes.
		string[] parts = data.Split(xtSep);
		if(parts.Length != 2) {
			Debug.Log("incorrect data format saving to encprf");
			return;
		}
		PlayerPrefs.SetString(key, parts[0]);
		PlayerPrefs.SetString(hash, parts[1]);
		loaded = false;
		Load();
	}
	
	const string key = "_ep";
	const string hash = "_sp";
	
	/// <summary>
	/// Mixed into every hash; changing it makes all previously saved data fail the check in Load
	/// and be dropped.
	/// </summary>
	const string pass = "PREFS_HASH_SECRET_PLACEHOLDER";
	
	const char mainSep = '|';
	const char xtSep = '#';
}
