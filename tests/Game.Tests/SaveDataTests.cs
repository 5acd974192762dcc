/*
 * Checks that EncryptedPrefs values live on in a prefs file across restarts. Each NewRun on the
 * same temp file stands for a new process: it resets every static field and reruns static
 * initializers, so anything read afterwards must come from the file. It also checks that data
 * exported with GetData and put back with SetData wins over later changes, and that a file altered
 * outside the store loads as empty.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Save data kept in the hashed store.</summary>
	public class SaveDataTests : GameTest
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own unique prefs file.
		/// </summary>
		readonly string file = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid() + ".prefs");

		[Fact]
		public void ValuesSurviveARestart()
		{
			NewRun(file);
			EncryptedPrefs.Set("_score_Andromeda", 120);
			EncryptedPrefs.Set("_lastchar_", "Andromeda");

			NewRun(file);
			Assert.Equal(120, EncryptedPrefs.GetInt("_score_Andromeda"));
			Assert.Equal("Andromeda", EncryptedPrefs.Get("_lastchar_"));
			File.Delete(file);
		}

		[Fact]
		public void ImportedDataReplacesWhatTheRunHadLoaded()
		{
			NewRun(file);
			EncryptedPrefs.Set("_score_Andromeda", 120);
			string exported = EncryptedPrefs.GetData();
			EncryptedPrefs.Set("_score_Andromeda", 5);
			// Restoring the export puts the score back from 5 to 120; the Set after it shows later
			// writes still reach the file after an import.
			EncryptedPrefs.SetData(exported);
			EncryptedPrefs.Set("_lastchar_", "Andromeda");

			NewRun(file);
			Assert.Equal(120, EncryptedPrefs.GetInt("_score_Andromeda"));
			Assert.Equal("Andromeda", EncryptedPrefs.Get("_lastchar_"));
			File.Delete(file);
		}

		[Fact]
		public void AStoreEditedByHandIsDiscarded()
		{
			NewRun(file);
			EncryptedPrefs.Set("_score_Perseus", 10);
			// Only the stored value changes and the file's layout stays the same, so the next load
			// must notice the edit itself and drop the whole store.
			File.WriteAllText(file, File.ReadAllText(file).Replace("_score_Perseus|10|", "_score_Perseus|999|"));

			NewRun(file);
			Assert.Throws<KeyNotFoundException>(() => EncryptedPrefs.GetInt("_score_Perseus"));
			Assert.Equal(0, EncryptedPrefs.GetInt("_score_Perseus", 0));
			File.Delete(file);
		}
	}
}
