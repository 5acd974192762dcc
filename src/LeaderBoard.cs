/*
 * Draws a paged leaderboard table with immediate-mode GUI and loads each page through
 * HighscoreRequest. _GetScores sets loading, waits for the request, stores its result and fades
 * scoresAlpha to 0. It then clears loading, copies the paging flags, raises onScoresLoaded and
 * fades back to 1. OnGUI reads the shared scores list, loading flag and scoresAlpha every frame.
 * GetNextScores and GetPrevScores move scoreOffset by one page and are ignored while a load runs,
 * and standalone builds load nothing.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;

using Object = UnityEngine.Object;

public class LeaderBoard : HUDElement {
	
	public LeaderboardButton nextButton;
	public LeaderboardButton prevButton;
	
	public Texture2D icon_next;
	public Texture2D icon_prev;
	public Texture2D picBg;
	
	public GUIStyle textStyle;
	public int guiDepth = 1;
	
	public int leaderboardLength = 5;
	public int fontSize_entry = 10;
	
	public Color leaderBoardBgColor = Color.black;
	public Color[] leaderBoardEntryBg = {Color.black, Color.gray};
	
	public EventInfo onScoresLoaded = new EventInfo();
	
	private const string rankFormat = "00";
	
	private List<ScoreEntry> scores = new List<ScoreEntry>();
	
	public int scoreOffset { get; private set; }

	public bool loading { get; private set; }
	public bool hasNext	{ get; private set; }
	public bool hasPrev { get; private set; }
	
	private float scoresAlpha = 1f;
	
	protected override void Start () {
		if (!GameSettings.isStandalone) {
			base.Start();
			StartCoroutine(_GetScores(scoreOffset, leaderboardLength));
		} else {
			hasPrev = false;
			hasNext = false;
			// Once enabled is false, Unity stops calling OnGUI, so the table is not drawn at all.
			enabled = false;
			
			nextButton.allowSelect = false;
			prevButton.allowSelect = false;
		}
	}
	
	public void OnGUI () {
		// Screens wider than 950 pixels get a fixed 18-point font; narrower ones use
		// fontSize_entry.
		if (Screen.width > 950) {
			textStyle.fontSize = 18;
		} else {
			textStyle.fontSize = fontSize_entry;
		}
		
		Master2D.Image("LEADERBOARD_TABLE");
		GUI.depth = guiDepth;
		// FadedColor multiplies alpha by the inherited visualAlpha, so the table fades together
		// with the HUD element.
		GUI.color = FadedColor(Color.white);
		
		Rect rect = Master2D.Rectangle("LEADERBOARD_TABLE");
		rect.width -= 10;
		rect.height -= 10;
		rect.x += 5;
		rect.y += 5;
		
		Rect row = Master2D.Rectangle("LEADERBOARD_ROW");
		
		float height = row.height;
		
		Color original = GUI.color;		
		
		original = GUI.color;
		// Rows also multiply by scoresAlpha so they can fade apart from the table; for example
		// visualAlpha 0.5 and scoresAlpha 0.4 give the rows alpha 0.2.
		GUI.color = FadedColor(new Color(1, 1, 1, scoresAlpha));
		
		// Rows are drawn only when loading has finished and at least one score exists.
		if (!loading) {
			if (scores.Count > 0) {
				Rect pos = Master2D.Rectangle("LEADERBOARD_RANK");
			
				Rect pic = Master2D.Rectangle("LEADERBOARD_PICTURE");
				Rect picbg = Master2D.Rectangle("LEADERBOARD_PICTURE_BG");
				
				Rect name = Master2D.Rectangle("LEADERBOARD_NAME");
				Rect score = Master2D.Rectangle("LEADERBOARD_SCORE");
			
				for (int i = 0; i < scores.Count; ++i) {
					// The style's alignment is changed per column and put back at the end of each
					// row, so the inspector setting survives.
					TextAnchor anchor = textStyle.alignment;
					textStyle.alignment = TextAnchor.MiddleLeft;
					
					GUI.DrawTexture(pic, scores[i].player.picture);
					// The frame is drawn after the picture, so it lies on top of it.
					GUI.DrawTexture(picbg, picBg);
					GUI.Label(name, scores[i].player.name, textStyle);
				
					textStyle.alignment = TextAnchor.MiddleCenter;
					GUI.Label(pos, scores[i].rank.ToString(), textStyle);
				
					textStyle.alignment = TextAnchor.MiddleLeft;
					GUI.Label(score, scores[i].score.ToString(), textStyle);
				
					textStyle.alignment = anchor;
				
					// Each row moves down by one row height from the element rectangles; with
					// height 30, the third row sits 60 pixels below the first.
					pos.y += height;
					pic.y += height;
					picbg.y += height;
					name.y += height;
					score.y += height;
				}
			}
			else {
				TextAnchor anchor = textStyle.alignment;
				textStyle.alignment = TextAnchor.MiddleCenter;
				textStyle.alignment = anchor;
			}
		} else {
			TextAnchor anchor = textStyle.alignment;
			textStyle.alignment = TextAnchor.MiddleCenter;
			textStyle.alignment = anchor;
		}
		
		// Restores the colour saved after the table colour was set, so the row alpha does not
		// carry into later GUI calls.
		GUI.color = original;
	}
	
	public Coroutine GetNextScores () {
		if (loading) return null;
		// Returns null instead of starting a second load while one is running.
		return StartCoroutine(_GetScores(scoreOffset + leaderboardLength, leaderboardLength));
	}
	
	public Coroutine GetPrevScores () {
		if (loading) return null;
		// A negative offset is clamped to 0 in _GetScores: from offset 3 with length 5, the
		// previous page starts at 0.
		return StartCoroutine(_GetScores(scoreOffset - leaderboardLength, leaderboardLength));
	}
	
	private IEnumerator _GetScores (int offset, int count) {
		offset = Mathf.Max(offset, 0);
		
		loading = true;
		// hasNext and hasPrev read false until the new page's values arrive.
		hasNext = false;
		hasPrev = false;
		scoreOffset = offset;
		
		HighscoreRequest req = new HighscoreRequest(offset, leaderboardLength);
		
		yield return req.Start();
		
		// The new list does not show yet, because OnGUI draws no rows while loading is true.
		scores = req.result;

		float duration = 0.25f;

		// Alpha reaches 0 first, so when loading clears below the rows reappear invisible and then
		// fade in over another 0.25 seconds.
		yield return FadeContent(0f, duration);
		
		loading = false;
		hasPrev = req.hasPrev;
		hasNext = req.hasNext;
		
		onScoresLoaded.Invoke();
		
		yield return FadeContent(1f, duration);
	}
	
	private Color FadedColor (Color c) {
		c.a *= visualAlpha;
		return c;
	}
	
	private Coroutine FadeContent (float targetValue, float duration) {
		// Unity's StopCoroutine with a name only stops coroutines started by name, which is why
		// the string form is used; it ends an earlier fade so two never write scoresAlpha at once.
		StopCoroutine("_FadeContent");
		return StartCoroutine("_FadeContent", new FadeInfo(targetValue, duration));
	}
	
	private IEnumerator _FadeContent (FadeInfo info) {
		// Starting from the current alpha, left wherever a stopped fade ended, means a reversal
		// mid-fade has no jump.
		float start = scoresAlpha;
		Timer t = new Timer(info.time);
		while (t) {
			scoresAlpha = Mathf.Lerp(start, info.to, t.progress);
			yield return null;
		}
		// Set exactly at the end, since the last frame inside the loop may stop short of the
		// target.
		scoresAlpha = info.to;
	}

    protected override void UpdateAlpha (float alpha) {

    }
}
