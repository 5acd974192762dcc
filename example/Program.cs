using System;
using System.Globalization;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using WebPage;

namespace Example
{
	/// <summary>The program's start: sets the engine stand-in up, registers the scenes, loads scene 0 and runs typed commands.</summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string prefs = Environment.GetEnvironmentVariable("GAME_PREFS_FILE") ?? Path.Combine(Directory.GetCurrentDirectory(), "game.prefs");
			Host.Start(prefs);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (!Host.Run(line))
					break;
			}
			return 0;
		}
	}

	/// <summary>The host's part: engine settings, the scene table and the typed commands.</summary>
	public static class Host
	{
		public const float FrameStep = 1f / 30f;

		/// <summary>Real seconds each level takes to stream in.</summary>
		public const float StreamingSeconds = 2f;

		/// <summary>The game server stand-in, started once per run on a loopback port (GAME_SERVER_PORT, else a free one).</summary>
		public static Server server;

		/// <summary>
		/// The page stand-in; its init variables come from GAME_PAGE_PARAMS (default "language=us"), the test user its
		/// Facebook login dialog logs in from GAME_FACEBOOK_USER (unset: cancelled), and GAME_FACEBOOK_FEED=fail refuses feed posts.
		/// </summary>
		public static Page page;

		/// <summary>
		/// Resets the engine, points the player at the game server's page (or, standalone, at web/ as its data folder
		/// with no page) and registers the scenes; loads scene 0 unless told not to. GAME_STANDALONE=1 runs standalone,
		/// GAME_EDITOR=1 as in the editor (no page, the files read from web/);
		/// GAME_PAGE_ADDRESS puts the page at another address, such as the developers' one.
		/// </summary>
		public static void Start(string prefsFile, bool load = true, string pageParameters = null, bool? standalone = null)
		{
			EngineHost.Reset(FrameStep);
			EngineHost.UsePrefsFile(prefsFile);
			// As in the web player, the next level streams in while the loader's bar fills.
			EngineHost.streamingSeconds = StreamingSeconds;
			string data = Path.Combine(WebFolder(), "..", "stubs", "GameServer");
			if (server == null)
			{
				int port;
				int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port);
				string scores = Environment.GetEnvironmentVariable("GAME_SCORES_FILE") ?? Path.Combine(Directory.GetCurrentDirectory(), "game-scores.json");
				if (!File.Exists(scores))
					File.Copy(Path.Combine(data, "scores.json"), scores);
				server = new Server(WebFolder(), Path.Combine(data, "users.json"), scores, port);
			}
			page = new Page { parameters = pageParameters ?? Environment.GetEnvironmentVariable("GAME_PAGE_PARAMS") ?? "language=us" };
			page.facebook = new FacebookSdk(Path.Combine(data, "users.json"))
			{
				loginUser = Environment.GetEnvironmentVariable("GAME_FACEBOOK_USER"),
				feedFails = Environment.GetEnvironmentVariable("GAME_FACEBOOK_FEED") == "fail"
			};
			if (standalone ?? Environment.GetEnvironmentVariable("GAME_STANDALONE") == "1")
				EngineHost.Configure(RuntimePlatform.WindowsPlayer, "", WebFolder());
			else if (Environment.GetEnvironmentVariable("GAME_EDITOR") == "1")
				EngineHost.Configure(RuntimePlatform.WindowsEditor, "", WebFolder());
			else
			{
				page.Attach();
				EngineHost.Configure(RuntimePlatform.WindowsWebPlayer, Environment.GetEnvironmentVariable("GAME_PAGE_ADDRESS") ?? server.baseAddress + "game.unity3d", WebFolder());
			}
			Scenes.Register();
			if (load)
				EngineHost.LoadFirst();
		}

		/// <summary>The repository's web/ folder, which the game reads as its page folder.</summary>
		public static string WebFolder()
		{
			for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string web = Path.Combine(dir.FullName, "web");
				if (File.Exists(Path.Combine(dir.FullName, "Game.sln")) && Directory.Exists(web))
					return web;
			}
			return Path.Combine(Directory.GetCurrentDirectory(), "web");
		}

		/// <summary>Runs one typed command; false on quit.</summary>
		public static bool Run(string line)
		{
			string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				return true;
			switch (w[0])
			{
				case "wait":
					EngineHost.Step(w.Length > 1 ? int.Parse(w[1]) : 1);
					break;
				case "hold":
					int frames;
					bool counted = w.Length > 2 && int.TryParse(w[w.Length - 1], out frames);
					string[] names = w.Skip(1).Take(w.Length - (counted ? 2 : 1)).ToArray();
					EngineHost.Hold(names);
					EngineHost.Step(counted ? int.Parse(w[w.Length - 1]) : 1);
					EngineHost.Release(names);
					break;
				case "press":
					EngineHost.Hold(w.Skip(1).ToArray());
					EngineHost.Step();
					EngineHost.Release(w.Skip(1).ToArray());
					break;
				case "click":
					EngineHost.Click(Number(w[1]), Number(w[2]));
					break;
				case "screen":
					Console.WriteLine("[screen] level " + Application.loadedLevel + " '" + Application.loadedLevelName + "', frame " + Time.frameCount);
					foreach (string item in EngineHost.DescribeScreen().Concat(Application.loadedLevel == 2 ? Level.Describe() : new string[0]))
						Console.WriteLine("[screen] " + item);
					break;
				case "quit":
					return false;
				default:
					Console.WriteLine("unknown command: " + line + " (wait N, hold NAME... N, press NAME, click X Y, screen, quit)");
					break;
			}
			return !EngineHost.quitRequested;
		}

		static float Number(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}
	}
}
