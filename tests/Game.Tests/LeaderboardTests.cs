/*
 * Drives the menu scene through EngineHost and checks the leaderboard's paging against the rows it
 * actually draws. Load must run first: it loads scene 0, then scene 1, finds the LeaderBoard and
 * steps 30 frames so the first page can arrive. Rows rebuilds each drawn row from the screen's
 * GUI.Label lines. Click presses a rectangle's centre and steps again, so the next page is drawn
 * before the asserts read it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The leaderboard pages through the game server's stored scores, best first; a dead server leaves it empty.</summary>
	public class LeaderboardTests : GameTest
	{
		/// <summary>
		/// Set by Load and read by both tests for the paging state: offset, next and previous
		/// flags, and the loading flag.
		/// </summary>
		LeaderBoard board;

		/// <summary>The menu (scene 1), where the leaderboard asks the server for its first page.</summary>
		void Load()
		{
			EngineHost.LoadFirst();
			Application.LoadLevel(1);
			EngineHost.Step();
			// Looked up only after one frame has run in scene 1.
			board = Object.FindObjectOfType<LeaderBoard>();
			EngineHost.Step(30);
		}

		/// <summary>The rows the board drew last frame: name, rank and score labels, a row at a time.</summary>
		static List<string> Rows()
		{
			// Keeps the text between the first pair of double quotes on each label line, in the
			// order the screen lists them.
			var texts = EngineHost.DescribeScreen().Where(l => l.StartsWith("GUI.Label")).Select(l => l.Split('"')[1]).ToList();
			// Groups the labels in threes, which arrive as name, rank, score, and reorders them to
			// rank, name, score: labels A, B, C become "B A C". Integer division drops a trailing
			// group of fewer than three, so 8 labels give 2 rows.
			return Enumerable.Range(0, texts.Count / 3).Select(i => texts[3 * i + 1] + " " + texts[3 * i] + " " + texts[3 * i + 2]).ToList();
		}

		static void Click(Rect r)
		{
			EngineHost.Click(r.center.x, r.center.y);
			// Thirty frames give the page request time to finish before anything is read.
			EngineHost.Step(30);
		}

		[Fact]
		public void PagesComeFromTheServerBestFirstAndTheButtonsFollowTheEnds()
		{
			Load();
			Assert.Equal(new[] { "1 Alice Archer 41200", "2 Bruno Blade 38950", "3 Cora Shield 35100", "4 Dario Spear 27400", "5 Elena Bow 22800" }, Rows());
			Assert.True(board.hasNext);
			Assert.False(board.hasPrev);
			Assert.True(board.nextButton.allowSelect);
			Assert.False(board.prevButton.allowSelect);

			// The first page shows five rows, so Next moves the offset by that page size to 5, and
			// the last page holds the remaining two scores.
			Click(Example.Leaderboard.NextButton);
			Assert.Equal(5, board.scoreOffset);
			Assert.Equal(new[] { "6 Fabio Sling 15300", "7 Greta Torch 9600" }, Rows());
			Assert.False(board.hasNext);
			Assert.True(board.hasPrev);
			Assert.False(board.nextButton.allowSelect);
			Assert.True(board.prevButton.allowSelect);

			Click(Example.Leaderboard.PrevButton);
			Assert.Equal(0, board.scoreOffset);
			Assert.Equal("1 Alice Archer 41200", Rows()[0]);
			Assert.True(board.hasNext);
			Assert.False(board.hasPrev);
		}

		[Fact]
		public void WithNoServerTheBoardIsEmptyAndTheFormatWarningIsLogged()
		{
			// Port 0 lets the OS pick a free port. Stopping the listener at once leaves that port
			// with nothing listening, so the board's request to it fails.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			EngineHost.Configure(RuntimePlatform.WindowsWebPlayer, "http://127.0.0.1:" + port + "/game.unity3d", Example.Host.WebFolder());
			Load();
			Assert.Empty(Rows());
			// The failed fetch is logged as a format warning. Loading ends, both buttons stay off,
			// and a click on Next leaves the offset at 0.
			Assert.Contains(EngineHost.log, l => l.Contains("[HS] - Highscore format incorrect."));
			Assert.False(board.loading);
			Assert.False(board.hasNext);
			Assert.False(board.hasPrev);
			Click(Example.Leaderboard.NextButton);
			Assert.Equal(0, board.scoreOffset);
		}
	}
}
