// Part of the stand-in for the Unity engine: Application (platform, page calls, level loading, quit and URLs recorded).
using System;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.WindowsWebPlayer;
		public static string absoluteURL { get; internal set; } = "";
		public static string dataPath { get; internal set; } = "";
		public static string unityVersion { get; internal set; } = "4.3.4f1";
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;

		public static bool isEditor
		{
			get { return platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor; }
		}

		public static bool isWebPlayer
		{
			get { return platform == RuntimePlatform.OSXWebPlayer || platform == RuntimePlatform.WindowsWebPlayer; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static int levelCount
		{
			get { return Engine.scenes.Count; }
		}

		/// <summary>Loads the level at the end of this frame; every object not kept by DontDestroyOnLoad is destroyed.</summary>
		public static void LoadLevel(int index)
		{
			Engine.pendingLevel = index;
		}

		public static void LoadLevel(string name)
		{
			var scene = Engine.scenes.FirstOrDefault(s => s.name == name);
			if (scene.build == null)
				Debug.LogError("Level '" + name + "' couldn't be loaded because it is not registered with the host.");
			else
				Engine.pendingLevel = scene.index;
		}

		/// <summary>Web-player level streaming: a level's data arrives over EngineHost.streamingSeconds of real time.</summary>
		public static float GetStreamProgressForLevel(int levelIndex)
		{
			return EngineHost.streamingSeconds <= 0f ? 1f : Mathf.Clamp01(Time.realtimeSinceStartup / EngineHost.streamingSeconds);
		}

		public static float GetStreamProgressForLevel(string levelName)
		{
			return GetStreamProgressForLevel(0);
		}

		public static bool CanStreamedLevelBeLoaded(int levelIndex)
		{
			return Engine.scenes.Any(s => s.index == levelIndex) && GetStreamProgressForLevel(levelIndex) >= 1f;
		}

		public static bool CanStreamedLevelBeLoaded(string levelName)
		{
			return Engine.scenes.Any(s => s.name == levelName) && GetStreamProgressForLevel(levelName) >= 1f;
		}

		/// <summary>Calls a function of the page that embeds the player.</summary>
		public static void ExternalCall(string functionName, params object[] args)
		{
			if (EngineHost.externalCall != null)
				EngineHost.externalCall(functionName, args);
			else
				Console.WriteLine("[page] " + functionName + "(" + string.Join(", ", args) + ")");
		}

		/// <summary>Runs script in the page that embeds the player.</summary>
		public static void ExternalEval(string script)
		{
			if (EngineHost.externalEval != null)
				EngineHost.externalEval(script);
			else
				Console.WriteLine("[page] eval " + script);
		}

		public static void OpenURL(string url)
		{
			EngineHost.openedURLs.Add(url);
			Console.WriteLine("[engine] Application.OpenURL(" + url + ")");
		}

		public static void Quit()
		{
			EngineHost.quitRequested = true;
			Console.WriteLine("[engine] Application.Quit()");
		}
	}
}
