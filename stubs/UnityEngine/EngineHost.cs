// Part of the stand-in for the Unity engine: the host's side (scene table, frame stepping, input, page, engine reset).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>What the program that runs the game (the example, the tests) uses to drive the engine.</summary>
	public static class EngineHost
	{
		/// <summary>The page's answer to Application.ExternalCall (function name, arguments); null prints the call.</summary>
		public static Action<string, object[]> externalCall;

		/// <summary>The page's answer to Application.ExternalEval; null prints the script.</summary>
		public static Action<string> externalEval;

		/// <summary>Real seconds a web-player level takes to stream in; 0 means every level is there at once.</summary>
		public static float streamingSeconds;

		public static readonly List<string> openedURLs = new List<string>();
		public static bool quitRequested;

		/// <summary>Every clip an AudioSource started, with the source, in order.</summary>
		public static readonly List<(AudioSource source, AudioClip clip)> played = new List<(AudioSource, AudioClip)>();

		/// <summary>Every line Debug wrote since the last reset.</summary>
		public static IReadOnlyList<string> log
		{
			get { return Debug.lines; }
		}

		/// <summary>Puts the whole engine back to its starting state: no objects, time 0, no input, memory-only prefs.</summary>
		public static void Reset(float frameStep = 1f / 30f, int screenWidth = 960, int screenHeight = 600)
		{
			Engine.Reset();
			Time.Reset(frameStep);
			Input.Reset();
			Screen.Reset(screenWidth, screenHeight);
			AudioListener.Reset();
			PlayerPrefs.Open(null);
			Random.InitState(1);
			Debug.lines.Clear();
			openedURLs.Clear();
			played.Clear();
			pageMessages.Clear();
			quitRequested = false;
			externalCall = null;
			externalEval = null;
			streamingSeconds = 0f;
			Application.platform = RuntimePlatform.WindowsWebPlayer;
			Application.absoluteURL = "";
			Application.dataPath = "";
			Application.unityVersion = "4.3.4f1";
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
		}

		public static void Configure(RuntimePlatform platform, string absoluteURL, string dataPath, string unityVersion = "4.3.4f1")
		{
			Application.platform = platform;
			Application.absoluteURL = absoluteURL ?? "";
			Application.dataPath = dataPath ?? "";
			Application.unityVersion = unityVersion;
		}

		/// <summary>Keeps PlayerPrefs in this file from now on, loading what it already holds.</summary>
		public static void UsePrefsFile(string path)
		{
			PlayerPrefs.Open(path);
		}

		/// <summary>Like the project's Script Execution Order: lower numbers run their messages first.</summary>
		public static void SetExecutionOrder(Type scriptType, int order)
		{
			Engine.executionOrder[scriptType] = order;
		}

		/// <summary>Adds a scene to the build list; its builder makes the scene's objects when the level loads.</summary>
		public static void RegisterScene(int index, string name, Action build)
		{
			Engine.scenes.RemoveAll(s => s.index == index);
			Engine.scenes.Add((index, name, build));
		}

		/// <summary>Makes the object a prefab asset: it stays inactive (no messages, not found), and Instantiate gives active copies.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.SetActive(false);
			go.isPrefab = true;
			return go;
		}

		/// <summary>Loads the first scene of the build list, as the player does at start.</summary>
		public static void LoadFirst()
		{
			Engine.LoadNow(0);
		}

		/// <summary>Runs this many frames.</summary>
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
			{
				DeliverPageMessages();
				Engine.Frame();
			}
		}

		static readonly Queue<(string objectName, string method, string value)> pageMessages = new Queue<(string, string, string)>();

		/// <summary>The page's SendMessage(objectName, method, value) into the player; it arrives before the next frame.</summary>
		public static void SendMessageFromPage(string objectName, string method, string value)
		{
			pageMessages.Enqueue((objectName, method, value));
		}

		static void DeliverPageMessages()
		{
			while (pageMessages.Count > 0)
			{
				var m = pageMessages.Dequeue();
				GameObject target = GameObject.Find(m.objectName);
				if (target == null)
					Debug.LogError("SendMessage: object " + m.objectName + " not found!");
				else
					target.SendMessage(m.method, m.value);
			}
		}

		/// <summary>Holds keys (KeyCode names), buttons (their input names) or axes ("Name=value") until released.</summary>
		public static void Hold(params string[] names)
		{
			foreach (string n in names)
				Input.Hold(n, true);
		}

		public static void Release(params string[] names)
		{
			foreach (string n in names)
				Input.Hold(n, false);
		}

		public static void ReleaseAll()
		{
			Input.ReleaseAll();
		}

		/// <summary>Moves the mouse to a point in GUI coordinates (pixels, origin top-left).</summary>
		public static void MoveMouse(float x, float y)
		{
			Input.mousePosition = new Vector3(x, Screen.height - y, 0f);
		}

		/// <summary>A left click at a point in GUI coordinates: one frame down, one frame up.</summary>
		public static void Click(float x, float y)
		{
			MoveMouse(x, y);
			Input.Hold("Mouse0", true);
			Step();
			Input.Hold("Mouse0", false);
			Step();
		}

		/// <summary>What the player would see after the last frame, a line an item (filled by the rendering and GUI parts).</summary>
		public static List<string> DescribeScreen()
		{
			var lines = new List<string>();
			foreach (Func<IEnumerable<string>> describe in screenParts)
				lines.AddRange(describe());
			return lines;
		}

		internal static readonly List<Func<IEnumerable<string>>> screenParts = new List<Func<IEnumerable<string>>>();

		internal static void Played(AudioSource source, AudioClip clip)
		{
			played.Add((source, clip));
		}
	}
}
