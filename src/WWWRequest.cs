using System.Collections;
using UnityEngine;

/// <summary>
/// A request to the game's server: a subclass makes the WWW and parses the answer into a result.
/// </summary>
public abstract class WWWRequest<T>
{
	/// <summary>
	/// The parsed answer; default(T) until the request has ended.
	/// </summary>
	public T result { get; protected set; }

	protected abstract WWW CreateRequest();

	protected abstract T ParseResponse(string message);

	/// <summary>
	/// Makes the request and sets result once it has ended; yield the returned Coroutine to wait.
	/// </summary>
	public Coroutine Start()
	{
		return Coroutines.Run(Run());
	}

	IEnumerator Run()
	{
		WWW www = CreateRequest();
		yield return www;
		// A failed request passes an empty body, which every subclass parses as a failure.
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogWarning("Request to " + www.url + " failed: " + www.error);
			result = ParseResponse(string.Empty);
		}
		else
		{
			result = ParseResponse(www.text);
		}
	}
}
