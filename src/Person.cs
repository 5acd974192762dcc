using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A player known by the game's server or Facebook: id, names and profile picture.
/// </summary>
public class Person
{
	static Dictionary<string, Person> people = new Dictionary<string, Person>();

	public string id { get; private set; }
	public string name { get; private set; }
	public string firstName { get; private set; }
	public string pictureUrl { get; private set; }

	/// <summary>
	/// A placeholder until LoadPicture's download ends, then the downloaded image.
	/// </summary>
	public Texture2D picture { get; private set; }

	bool pictureRequested;

	Person(string uid)
	{
		id = uid;
		picture = new Texture2D(2, 2);
	}

	/// <summary>
	/// One Person per uid; a later call updates the names and picture address.
	/// </summary>
	public static Person Create(string uid, string name, string firstName, string pictureUrl)
	{
		Person person;
		if (!people.TryGetValue(uid, out person))
		{
			person = new Person(uid);
			people.Add(uid, person);
		}
		if (person.pictureUrl != pictureUrl)
		{
			person.pictureRequested = false;
		}
		person.name = name;
		person.firstName = firstName;
		person.pictureUrl = pictureUrl;
		person.picture.name = name + " picture";
		return person;
	}

	/// <summary>
	/// Starts the picture download once per address; picture keeps the placeholder on failure.
	/// </summary>
	public Coroutine LoadPicture()
	{
		if (pictureRequested || string.IsNullOrEmpty(pictureUrl))
		{
			return null;
		}
		pictureRequested = true;
		return Coroutines.Run(DownloadPicture());
	}

	IEnumerator DownloadPicture()
	{
		WWW www = new WWW(pictureUrl);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogWarning("Picture of " + name + " not loaded from " + pictureUrl + ": " + www.error);
			yield break;
		}
		www.LoadImageIntoTexture(picture);
	}
}
