using UnityEngine;
using static Example.SceneKit;

namespace Example
{
	/// <summary>
	/// The leaderboard, on the right of a 960×600 screen (x 620 to 940): a table of five rows (rank, picture in its
	/// frame, name, score) fetched from the game server a page at a time, with previous and next buttons below it.
	/// </summary>
	public static class Leaderboard
	{
		/// <summary>Rows per page.</summary>
		public const int PageLength = 5;

		/// <summary>The paging buttons' hit areas (design pixels, origin top left).</summary>
		public static readonly Rect PrevButton = new Rect(724, 440, 48, 48);
		public static readonly Rect NextButton = new Rect(788, 440, 48, 48);

		const float Left = 620, Top = 120, Width = 320, RowHeight = 52;

		/// <summary>Adds the layout elements under master (the scene's Master2D object) and the board and its buttons under hud.</summary>
		public static void Build(GameObject master, GameObject hud)
		{
			Master2D layout = master.GetComponent<Master2D>();
			float rows = Top + 10;
			Element(layout, "LEADERBOARD_TABLE", Left, Top, Width, PageLength * RowHeight + 20).image = Art("leaderboard table", 64, 64);
			// Each column's first cell; OnGUI stacks the rows downward by the row's height.
			Element(layout, "LEADERBOARD_ROW", Left + 5, rows, Width - 10, RowHeight);
			Element(layout, "LEADERBOARD_RANK", Left + 10, rows, 40, RowHeight);
			Element(layout, "LEADERBOARD_PICTURE", Left + 58, rows + 6, 40, 40);
			Element(layout, "LEADERBOARD_PICTURE_BG", Left + 56, rows + 4, 44, 44);
			Element(layout, "LEADERBOARD_NAME", Left + 108, rows, 130, RowHeight);
			Element(layout, "LEADERBOARD_SCORE", Left + 242, rows, 70, RowHeight);
			Element(layout, "LEADERBOARD_PREV", PrevButton.x, PrevButton.y, PrevButton.width, PrevButton.height);
			Element(layout, "LEADERBOARD_NEXT", NextButton.x, NextButton.y, NextButton.width, NextButton.height);

			LeaderBoard board = Hud<LeaderBoard>("Leaderboard", hud);
			board.leaderboardLength = PageLength;
			board.textStyle = new GUIStyle { normal = { textColor = Color.white } };
			board.picBg = Art("leaderboard picture frame", 44, 44);
			board.icon_prev = Art("leaderboard previous", 48, 48);
			board.icon_next = Art("leaderboard next", 48, 48);
			board.prevButton = PagingButton("Leaderboard Previous", hud, board, CycleMode.Prev, "LEADERBOARD_PREV", board.icon_prev);
			board.nextButton = PagingButton("Leaderboard Next", hud, board, CycleMode.Next, "LEADERBOARD_NEXT", board.icon_next);
		}

		/// <summary>A paging button, unselectable until the first page has loaded and says there is a page its way.</summary>
		static LeaderboardButton PagingButton(string name, GameObject hud, LeaderBoard board, CycleMode mode, string element, Texture2D icon)
		{
			LeaderboardButton button = Hud<LeaderboardButton>(name, hud);
			button.leaderboard = board;
			button.mode = mode;
			button.elemBackground = element;
			button.defaultAllowSelect = false;
			button.selectKey = new KeyCode[0];
			button.normalBackground = icon;
			button.hoverBackground = Art(icon.name + " hover", 48, 48);
			return button;
		}
	}
}
