using System.Reflection;
using Xunit;

// Engine state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Puts the engine back to its start before each test, as a new run of the example would.</summary>
	public abstract class GameTest
	{
		protected GameTest()
		{
			Example.Host.Start(null, load: false);
		}

		/// <summary>A new run of the program: the engine starts again and static game state is gone.</summary>
		protected static void Restart(string prefsFile)
		{
			Example.Host.Start(prefsFile, load: false);
			typeof(EncryptedPrefs).GetField("loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		}
	}
}
