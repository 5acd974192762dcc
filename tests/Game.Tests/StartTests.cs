/*
 * Checks start-up from scene 0. The language comes from the page parameters given to NewRun, and
 * texts from the translation file the server provides for that language; when that file cannot be
 * downloaded, texts fall back to their keys. External images are checked as well, including those
 * listed by a second ExternalImages started while the first load is under way.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Scene 0 reads the page parameters, then texts come from the game server's translation file.</summary>
	public class StartTests : GameTest
	{
		/// <summary>
		/// Loads scene 0, then runs 30 frames and requires both the static and the component
		/// loading flags before taking the translator, then runs two more frames.
		/// </summary>
		static Translator TranslatorAfterStart()
		{
			EngineHost.LoadFirst();
			EngineHost.Step(30);
			Assert.True(Localization.loadingFinished);
			Assert.True(Object.FindObjectOfType<Localization>().finished);
			Translator t = Localization.GetTranslator();
			EngineHost.Step(2);
			return t;
		}

		[Fact]
		public void TheLanguageComesFromThePageAndTextsFromTheServedFile()
		{
			NewRun(null, "language=us");
			Translator t = TranslatorAfterStart();
			Assert.Equal("us", Localization.language);
			Assert.Equal("XP", t.Translate("_xp"));
			Assert.True(ExternalImages.loadingFinished);
			Assert.Equal(64, ExternalImages.GetImage("logo").width);
		}

		[Fact]
		public void WithoutATranslationFileTextsStayAsTheirKeys()
		{
			NewRun(null, "language=xx");
			Translator t = TranslatorAfterStart();
			Assert.Equal("xx", Localization.language);
			Assert.Equal("_xp", t.Translate("_xp"));
			// The failed download is logged with a path built from the language code.
			Assert.Contains(EngineHost.log, l => l.StartsWith("Error: Error downloading translator from: external/text/xx.localization.json.txt"));
		}

		[Fact]
		public void ImagesListedByASecondLoaderStartedDuringTheLoadAreLoadedToo()
		{
			EngineHost.LoadFirst();
			// Waits up to 60 frames until the first loader has downloads in flight, so the second
			// starts in the middle of the load.
			for (int i = 0; i < 60 && ExternalImages.downloading.Count == 0; i++)
				EngineHost.Step();
			Assert.NotEmpty(ExternalImages.downloading);
			ExternalImages more = new GameObject("More Images").AddComponent<ExternalImages>();
			more.imagesToLoad.Add(new ExternalImages.Image { identifier = "logo again", fileName = "logo.png" });
			more.StartCoroutine(more.Initialize());
			EngineHost.Step(30);
			// The first loader's image must load too, beside the new entry that names the same
			// file under another identifier.
			Assert.Equal(64, ExternalImages.GetImage("logo").width);
			Assert.Equal(64, ExternalImages.GetImage("logo again").width);
		}
	}
}
