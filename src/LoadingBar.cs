/*
 * Once the bar becomes visible, fills it with loading progress: a timed sweep in the editor,
 * otherwise the streaming progress of a level chosen by index offset or by name. When loading ends
 * it shows full and switches the label text. It then makes the play button selectable, visible and
 * selected, and sets the bar's alpha to afterLoadAlpha.
 */
using UnityEngine;
using System.Collections;

public class LoadingBar : HUDBar {

	public HUDText Label;
	public string textElement = string.Empty;
	public string levelName;
	public HUDTilingButton playButton;
	public int loadOffset = 1;
	public string loadedText;
	public float editorTimerDuration = 1;
    public float offset;
    public float afterLoadAlpha;
	
	protected override void Start () {
		base.Start();
		StartCoroutine(ProgressUpdate());
	}
	
	IEnumerator ProgressUpdate() {
		// Waits until the layered alpha exceeds 0.05, so no progress runs while the bar is hidden.
		while(visualAlpha <= 0.05){
			yield return null;
		}
		if(Application.isEditor) {
			Timer t = new Timer(editorTimerDuration);
			while(t){
				UpdateProgress(t.progress);
				yield return null;
			}
		}else if(string.IsNullOrEmpty(levelName)){
			// With the loaded level at index 2 and loadOffset 1, level 3 is watched.
			int levelIndex = Application.loadedLevel + loadOffset;
			while(!Application.CanStreamedLevelBeLoaded(levelIndex)) {
				UpdateProgress(Application.GetStreamProgressForLevel(levelIndex));
				yield return null;
			}
		}else{
			while(!Application.CanStreamedLevelBeLoaded(levelName)) {
				UpdateProgress(Application.GetStreamProgressForLevel(levelName));
				yield return null;
			}
		}
		UpdateProgress(1);
		ChangeLoadText();
		playButton.allowSelect = true;
		playButton.alpha = 1;
		playButton.MakeSelected();
		alpha = afterLoadAlpha;
        // Without a text element, the label only takes the same alpha as the bar.
        if (textElement == string.Empty) {
            Label.alpha = afterLoadAlpha;
        }

	}
	public void ChangeLoadText() {
        if (textElement != string.Empty) {
            // Grows the element's rectangle by Math.Grow with its width and offset, moves y by
            // offset / 2 + 2 (7 for an offset of 10), and writes it back, so every call changes
            // the shared element again.
            Rect textRect = Master2D.GetElement2D(textElement).rect;
            textRect = Math.Grow(textRect, textRect.width, offset);
            textRect.y += offset / 2 + 2;
            Master2D.GetElement2D(textElement).rect = textRect;
            Label.SetText(loadedText);
        }
	}
}
