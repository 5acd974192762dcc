/// <summary>
/// On click, asks the leaderboard for the next or previous page and stops being selectable until
/// scores load, then allows selection only if the leaderboard reports a page in that direction.
/// </summary>
public class LeaderboardButton : HUDButton {
	public LeaderBoard leaderboard;
	public CycleMode mode;
	protected override void Start() {
		base.Start();
		leaderboard.onScoresLoaded.Subscribe(OnScoresLoaded);
	}
	protected override void OnClick() {
		if (mode == CycleMode.Next) {
			leaderboard.GetNextScores();
		} else {
			leaderboard.GetPrevScores();
		}
		allowSelect = false;
	}
	void OnScoresLoaded() {
		allowSelect = mode == CycleMode.Next ? leaderboard.hasNext : leaderboard.hasPrev;
	}
}
