using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's bridge to the Facebook JavaScript SDK in the page. Calls go out through
/// Application.ExternalCall(function, GAMEOBJECT_NAME, "OnAnswer", id, args...); the page answers
/// by SendMessage to that persistent object with {"id":id,"code":"&lt;FacebookReturnCode&gt;","data":...}.
/// </summary>
public static class Facebook
{
	public const string GAMEOBJECT_NAME = "Facebook";

	static Receiver receiver;
	static int lastId;
	static Dictionary<int, Action<FacebookReturnCode, object>> pending = new Dictionary<int, Action<FacebookReturnCode, object>>();
	static bool loggingIn;

	/// <summary>
	/// The logged-in player, or null.
	/// </summary>
	public static Person user { get; private set; }

	/// <summary>
	/// True while a login, logout or Graph request waits for the page.
	/// </summary>
	public static bool busy
	{
		get { return loggingIn || pending.Count > 0; }
	}

	public static bool IsLoggedIn()
	{
		return user != null;
	}

	/// <summary>
	/// Takes the page's session if it holds these permissions, else opens the login dialog; yield the
	/// Coroutine to wait. Afterwards user is set, or null when the login was cancelled or failed.
	/// </summary>
	public static Coroutine Login(string[] permissions)
	{
		return Coroutines.Run(DoLogin(string.Join(",", permissions)));
	}

	static IEnumerator DoLogin(string scope)
	{
		loggingIn = true;
		FacebookReturnCode code = FacebookReturnCode.UNKNOWN_ERROR;
		object data = null;
		Action<FacebookReturnCode, object> answered = delegate(FacebookReturnCode c, object d) { code = c; data = d; };
		yield return Call("FB_GetSession", answered, scope);
		if( code == FacebookReturnCode.NO_SESSION )
		{
			yield return Call("FB_Login", answered, scope);
		}
		Hashtable me = data as Hashtable;
		if( code == FacebookReturnCode.SUCCESS && me != null )
		{
			user = Person.Create(me["id"] as string, me["name"] as string, me["first_name"] as string, me["picture"] as string);
			Debug.Log("[FB] - Logged in as " + user.name);
		}
		else
		{
			user = null;
			Debug.Log("[FB] - Login ended without a session: " + code);
		}
		loggingIn = false;
	}

	/// <summary>
	/// Ends the page's session; user is cleared when the page answers.
	/// </summary>
	public static Coroutine Logout()
	{
		return Call("FB_Logout", delegate(FacebookReturnCode c, object d) { user = null; });
	}

	/// <summary>
	/// Calls the page's function with this object's name, the answer method and a new request id
	/// before args; answered gets the page's code and decoded data. Yield the Coroutine to wait.
	/// </summary>
	internal static Coroutine Call(string function, Action<FacebookReturnCode, object> answered, params object[] args)
	{
		// A standalone build has no page to answer.
		if( GameSettings.isStandalone )
		{
			answered(FacebookReturnCode.JAVASCRIPT_SDK_NOT_FOUND, null);
			return null;
		}
		if( receiver == null )
		{
			GameObject go = new GameObject(GAMEOBJECT_NAME);
			UnityEngine.Object.DontDestroyOnLoad(go);
			receiver = go.AddComponent<Receiver>();
		}
		int id = ++lastId;
		pending[id] = answered;
		object[] callArgs = new object[args.Length + 3];
		callArgs[0] = GAMEOBJECT_NAME;
		callArgs[1] = "OnAnswer";
		callArgs[2] = id;
		args.CopyTo(callArgs, 3);
		Application.ExternalCall(function, callArgs);
		return Coroutines.Run(WaitFor(id));
	}

	static IEnumerator WaitFor(int id)
	{
		while( pending.ContainsKey(id) )
		{
			yield return null;
		}
	}

	/// <summary>
	/// The persistent object the page's answers are sent to.
	/// </summary>
	class Receiver : MonoBehaviour
	{
		void OnAnswer(string message)
		{
			Hashtable answer = JSON.JsonDecode(message) as Hashtable;
			Action<FacebookReturnCode, object> answered;
			int id = answer != null && answer["id"] is double ? (int)(double)answer["id"] : 0;
			if( !pending.TryGetValue(id, out answered) )
			{
				Debug.LogWarning("[FB] - Answer to no request: " + message);
				return;
			}
			pending.Remove(id);
			string name = answer["code"] as string;
			FacebookReturnCode code = name != null && Enum.IsDefined(typeof(FacebookReturnCode), name)
				? (FacebookReturnCode)Enum.Parse(typeof(FacebookReturnCode), name) : FacebookReturnCode.UNKNOWN_ERROR;
			answered(code, answer["data"]);
		}
	}
}
