// Stand-in for the game's server: HTTP on 127.0.0.1 serving the page folder (web/), the high-score table and score submission.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace GameServer
{
	/// <summary>A small HTTP server on the loopback address; it prints each request it serves.</summary>
	public sealed class Server : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly string root;
		readonly string scoresFile;
		readonly List<User> users;
		readonly List<Score> scores;
		readonly object storeLock = new object();

		/// <summary>A test user: the same list the page's Facebook stand-in logs in with.</summary>
		public sealed class User
		{
			public string uid { get; set; }
			public string name { get; set; }
			public string first_name { get; set; }
		}

		/// <summary>A stored score: each user's best, with the character it was made with.</summary>
		public sealed class Score
		{
			public string uid { get; set; }
			public int score { get; set; }
			public int character { get; set; }
		}

		public int port { get; }

		/// <summary>The address of the game's page folder, ending in '/'.</summary>
		public string baseAddress
		{
			get { return "http://127.0.0.1:" + port + "/"; }
		}

		/// <summary>Serves the files under webRoot on the port (0: a free one); scores are kept in scoresFile, names come from usersFile.</summary>
		public Server(string webRoot, string usersFile, string scoresFile, int port = 0)
		{
			root = Path.GetFullPath(webRoot);
			this.scoresFile = scoresFile;
			users = JsonSerializer.Deserialize<List<User>>(File.ReadAllText(usersFile));
			scores = File.Exists(scoresFile) ? JsonSerializer.Deserialize<List<Score>>(File.ReadAllText(scoresFile)) : new List<Score>();
			this.port = port != 0 ? port : FreePort();
			listener.Prefixes.Add(baseAddress);
			listener.Start();
			Task.Run(Serve);
		}

		static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int p = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return p;
		}

		async Task Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					Answer(context);
				}
				catch (Exception e)
				{
					Console.WriteLine("[server] error: " + e.Message);
					context.Response.StatusCode = 500;
					context.Response.Close();
				}
			}
		}

		void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string path = Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/');
			int status = 200;
			byte[] body;
			if (path == "scripts/highscores.php")
				body = Encoding.UTF8.GetBytes(Highscores(request.QueryString["offset"], request.QueryString["limit"]));
			else if (path == "scripts/submit.php" && request.HttpMethod == "POST")
				body = Encoding.UTF8.GetBytes(Submit(ReadForm(request)));
			else
			{
				string file = Path.GetFullPath(Path.Combine(root, path));
				status = file.StartsWith(root) && File.Exists(file) ? 200 : 404;
				body = status == 200 ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes("Not Found");
			}
			Console.WriteLine("[server] " + request.HttpMethod + " " + request.Url.PathAndQuery + " " + status);
			context.Response.StatusCode = status;
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		/// <summary>One page of the stored scores, best first, with the total count.</summary>
		string Highscores(string offsetText, string limitText)
		{
			int offset, limit;
			if (!int.TryParse(offsetText, out offset) || offset < 0)
				offset = 0;
			if (!int.TryParse(limitText, out limit) || limit < 1)
				limit = 10;
			lock (storeLock)
			{
				var page = scores.OrderByDescending(s => s.score).Skip(offset).Take(limit).Select(s =>
				{
					User u = users.FirstOrDefault(x => x.uid == s.uid) ?? new User { uid = s.uid, name = s.uid, first_name = s.uid };
					return new Dictionary<string, object>
					{
						["score"] = s.score,
						["user"] = new Dictionary<string, string>
						{
							["uid"] = u.uid, ["name"] = u.name, ["first_name"] = u.first_name, ["pic_square"] = baseAddress + "pics/" + u.uid + ".png"
						}
					};
				}).ToList();
				return JsonSerializer.Serialize(new Dictionary<string, object> { ["highscores"] = page, ["total"] = scores.Count });
			}
		}

		static Dictionary<string, string> ReadForm(HttpListenerRequest request)
		{
			string text;
			using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
				text = reader.ReadToEnd();
			var form = new Dictionary<string, string>();
			foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] kv = pair.Split('=', 2);
				form[Uri.UnescapeDataString(kv[0].Replace('+', ' '))] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
			}
			return form;
		}

		/// <summary>Checks the signature (MD5 of uid, score and character run together) and keeps the user's best score.</summary>
		string Submit(Dictionary<string, string> form)
		{
			string uid, scoreText, characterText, signature;
			int score, character;
			if (!form.TryGetValue("uid", out uid) || !form.TryGetValue("score", out scoreText) || !form.TryGetValue("character", out characterText)
				|| !form.TryGetValue("signature", out signature) || !int.TryParse(scoreText, out score) || !int.TryParse(characterText, out character))
				return "missing fields";
			string expected = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(uid + scoreText + characterText))).ToLowerInvariant();
			if (signature != expected)
				return "invalid signature";
			lock (storeLock)
			{
				Score stored = scores.FirstOrDefault(s => s.uid == uid);
				if (stored == null)
					scores.Add(new Score { uid = uid, score = score, character = character });
				else if (score > stored.score)
				{
					stored.score = score;
					stored.character = character;
				}
				File.WriteAllText(scoresFile, JsonSerializer.Serialize(scores));
			}
			return "success";
		}

		public void Dispose()
		{
			listener.Close();
		}
	}
}
