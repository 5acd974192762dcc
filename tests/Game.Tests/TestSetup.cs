using System;
using System.Reflection;
using System.Reflection.Emit;
using Xunit;

// Engine state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Each test starts as a new run of the example would: engine reset and the game's static state as at load.</summary>
	public abstract class GameTest
	{
		/// <summary>The game server (made once per process) keeps its scores in a fresh copy of the seed file, not a developer's.</summary>
		static GameTest()
		{
			string scores = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-scores-" + Guid.NewGuid().ToString("N") + ".json");
			System.IO.File.Copy(System.IO.Path.Combine(Example.Host.WebFolder(), "..", "stubs", "GameServer", "scores.json"), scores);
			Environment.SetEnvironmentVariable("GAME_SCORES_FILE", scores);
			AppDomain.CurrentDomain.ProcessExit += (s, e) => System.IO.File.Delete(scores);
		}

		protected GameTest()
		{
			NewRun(null);
		}

		/// <summary>A new run of the program with this prefs file and page parameters; scene 0 is not loaded yet.</summary>
		protected static void NewRun(string prefsFile, string pageParameters = null)
		{
			Example.Host.Start(prefsFile, false, pageParameters);
			foreach (Type type in typeof(EncryptedPrefs).Assembly.GetTypes())
			{
				if (type.ContainsGenericParameters)
					continue;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly)
						f.SetValue(null, null);
				if (type.TypeInitializer != null)
					RunStaticInitializer(type.TypeInitializer);
			}
		}

		/// <summary>Holds a key, button or axis (Name=value) for one frame, then runs framesAfter more frames.</summary>
		protected static void Press(string name, int framesAfter = 0)
		{
			Hold(name, 1);
			UnityEngine.EngineHost.Step(framesAfter);
		}

		/// <summary>Holds a key, button or axis (Name=value) for this many frames.</summary>
		protected static void Hold(string name, int frames)
		{
			UnityEngine.EngineHost.Hold(name);
			UnityEngine.EngineHost.Step(frames);
			UnityEngine.EngineHost.Release(name);
		}

		/// <summary>Runs a type's static initializer again, as a new process would have it.</summary>
		static void RunStaticInitializer(ConstructorInfo initializer)
		{
			var method = new DynamicMethod("rerun", null, Type.EmptyTypes, initializer.DeclaringType.Module, true);
			ILGenerator il = method.GetILGenerator();
			il.Emit(OpCodes.Call, initializer);
			il.Emit(OpCodes.Ret);
			method.Invoke(null, null);
		}
	}
}
