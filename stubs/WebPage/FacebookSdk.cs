// Stand-in for the Facebook JavaScript SDK on the page that embeds the player, with the page's glue that answers the game's Facebook calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace WebPage
{
	/// <summary>
	/// Answers FB_GetSession, FB_Login, FB_Logout and FB_Api(path, method, parameters JSON), each called as
	/// (objectName, methodName, id, args...), by SendMessage(objectName, methodName, {"id","code","data"}).
	/// </summary>
	public sealed class FacebookSdk
	{
		/// <summary>A test user (the game server's list).</summary>
		public sealed class User
		{
			public string uid { get; set; }
			public string name { get; set; }
			public string first_name { get; set; }
		}

		/// <summary>A story posted on a feed: its new id, its author and the Graph parameters.</summary>
		public sealed class Post
		{
			public string id;
			public string uid;
			public Dictionary<string, string> fields;
		}

		readonly List<User> users;
		User session;
		string granted = "";

		/// <summary>The test user (uid) who logs in when the login dialog opens; null: the player cancels the dialog.</summary>
		public string loginUser;

		/// <summary>True: the Graph API refuses feed posts.</summary>
		public bool feedFails;

		/// <summary>Every story posted, in order.</summary>
		public readonly List<Post> posts = new List<Post>();

		public FacebookSdk(string usersFile)
		{
			users = JsonSerializer.Deserialize<List<User>>(File.ReadAllText(usersFile));
		}

		/// <summary>Answers a Facebook call of the player; false when the function is not one of the SDK glue's.</summary>
		public bool Answer(string function, object[] args)
		{
			if (!function.StartsWith("FB_", StringComparison.Ordinal) || args.Length < 3)
				return false;
			string code = "SUCCESS";
			object data = null;
			string scope = args.Length > 3 ? (string)args[3] : "";
			switch (function)
			{
				case "FB_GetSession":
					// FB.getLoginStatus: connected with every asked permission granted.
					bool connected = session != null && scope.Split(',').All(p => granted.Split(',').Contains(p));
					code = connected ? "SUCCESS" : "NO_SESSION";
					data = connected ? Me() : null;
					break;
				case "FB_Login":
					// FB.login: the dialog is answered by the test user, or cancelled.
					session = users.FirstOrDefault(u => u.uid == loginUser);
					granted = session != null ? scope : "";
					code = session != null ? "SUCCESS" : string.IsNullOrEmpty(loginUser) ? "REQUEST_CANCELLED" : "UNKNOWN_ERROR";
					data = session != null ? Me() : null;
					break;
				case "FB_Logout":
					session = null;
					break;
				case "FB_Api":
					data = Api((string)args[3], (string)args[4], (string)args[5], out code);
					break;
				default:
					return false;
			}
			Console.WriteLine("[page] FB " + function + "(" + string.Join(", ", args.Skip(3)) + ") -> " + code);
			string answer = JsonSerializer.Serialize(new Dictionary<string, object> { ["id"] = args[2], ["code"] = code, ["data"] = data });
			EngineHost.SendMessageFromPage((string)args[0], (string)args[1], answer);
			return true;
		}

		Dictionary<string, string> Me()
		{
			return new Dictionary<string, string> { ["id"] = session.uid, ["name"] = session.name, ["first_name"] = session.first_name };
		}

		/// <summary>FB.api: only POST /me/feed is known; it stores the story and answers its new id.</summary>
		object Api(string path, string method, string parameters, out string code)
		{
			code = "UNKNOWN_ERROR";
			if (session == null)
			{
				code = "NO_SESSION";
				return Error("An active access token must be used.");
			}
			if (path != "/me/feed" || method != "POST")
				return Error("Unknown path " + method + " " + path + " (the stand-in knows POST /me/feed).");
			if (feedFails || !granted.Split(',').Contains("publish_stream"))
				return Error("(#200) The user hasn't authorized the application to perform this action");
			var post = new Post { id = session.uid + "_" + (posts.Count + 1), uid = session.uid, fields = JsonSerializer.Deserialize<Dictionary<string, string>>(parameters) };
			posts.Add(post);
			Console.WriteLine("[page] FB feed post " + post.id + " by " + session.name + ": " + string.Join(" | ", post.fields.Select(f => f.Key + "=" + f.Value)));
			code = "SUCCESS";
			return new Dictionary<string, string> { ["id"] = post.id };
		}

		static object Error(string message)
		{
			return new Dictionary<string, object> { ["error"] = new Dictionary<string, string> { ["message"] = message, ["type"] = "OAuthException" } };
		}
	}
}
