using UnityEngine;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Facts about where and on what the game runs, and the hash shared with the game's server.
/// </summary>
public static class Support
{
	/// <summary>
	/// The address of the folder the player was loaded from, ending in '/', e.g.
	/// "http://host/game/" for "http://host/game/game.unity3d"; "" when there is none.
	/// </summary>
	public static string absoluteAddress
	{
		get
		{
			string url = Application.absoluteURL;
			if (string.IsNullOrEmpty(url))
			{
				return string.Empty;
			}
			int end = url.IndexOfAny(new char[] { '?', '#' });
			if (end >= 0)
			{
				url = url.Substring(0, end);
			}
			int slash = url.LastIndexOf('/');
			return slash < 0 ? string.Empty : url.Substring(0, slash + 1);
		}
	}

	/// <summary>
	/// The MD5 digest of the text's UTF-8 bytes as 32 lower-case hex digits.
	/// </summary>
	public static string GetHash(string text)
	{
		byte[] digest;
		using (MD5 md5 = MD5.Create())
		{
			digest = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
		}
		StringBuilder hex = new StringBuilder(digest.Length * 2);
		foreach (byte b in digest)
		{
			hex.Append(b.ToString("x2"));
		}
		return hex.ToString();
	}

	/// <summary>
	/// The running engine's version, e.g. 4.3.4.1 for "4.3.4f1".
	/// </summary>
	public static Version unityVersion
	{
		get { return Version.FromString(Application.unityVersion); }
	}
}
