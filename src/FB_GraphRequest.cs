using System.Collections;
using UnityEngine;

/// <summary>
/// A request to Facebook's Graph API made through the page's SDK (FB.api), for the logged-in user.
/// </summary>
public class FB_GraphRequest
{
	string path;
	string httpMethod;
	Hashtable parameters;

	/// <summary>
	/// The decoded JSON answer: for a new post {"id":...}, for a failure {"error":{...}}; null until
	/// the page has answered.
	/// </summary>
	public object result { get; private set; }

	public FB_GraphRequest(string path, string httpMethod, Hashtable parameters)
	{
		this.path = path;
		this.httpMethod = httpMethod;
		this.parameters = parameters;
	}

	/// <summary>
	/// Sends the request; yield the Coroutine to wait for result.
	/// </summary>
	public Coroutine Start()
	{
		return Facebook.Call("FB_Api", Answered, path, httpMethod, JSON.JsonEncode(parameters ?? new Hashtable()));
	}

	void Answered(FacebookReturnCode code, object data)
	{
		result = data;
		if( code != FacebookReturnCode.SUCCESS )
		{
			Debug.LogWarning(string.Format("[FB] - {0} {1} failed ({2}): {3}", httpMethod, path, code, JSON.JsonEncode(data)));
		}
	}
}
