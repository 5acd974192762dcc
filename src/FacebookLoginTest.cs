using UnityEngine;
using System.Collections;

public class FacebookLoginTest : MonoBehaviour
{
	/// <summary>
	/// Starts with OnGUI hidden; the toggle coroutine keeps running while the component is
	/// disabled.
	/// </summary>
	void Awake()
	{
		enabled = false;
		StartCoroutine(CheckToggle());
	}
	
	void OnGUI()
	{
		var r = new Rect(10, 10, 150, 25);
		GUI.Box(r, Facebook.busy ? "busy..." : "ready");
		r.y += r.height + 4;
		
		var loggedIn = Facebook.IsLoggedIn();
		GUI.enabled = !Facebook.busy;
		if( GUI.Button(r, loggedIn ? "LOGOUT" : "LOGIN") )
		{
			if( loggedIn )
			{
				Facebook.Logout();
			}
			else
			{
				Facebook.Login(new string[] { "publish_stream" });
			}
		}
	}
	
	IEnumerator CheckToggle()
	{
		while(true)
		{
			var t = new Timer(3);
			// A fresh timer on each pass; the loop also ends as soon as Y is not held, and enabled
			// flips only when it ends with t.expired reporting true.
			while( t && Input.GetKey(KeyCode.Y) )
			{
				yield return null;
			}
			
			if( t.expired )
			{
				enabled = !enabled;
			}
			
			yield return null;
		}
	}
	
	
}
