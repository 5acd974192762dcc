using UnityEngine;
using System.Collections;

/// <summary>
/// Label shown briefly on each XP event beside XPNumber, which shows the value; starts fully
/// transparent once initialization completes.
/// </summary>
public class XPText : HUDText {
	protected override void StartAfterInit() {
		base.StartAfterInit();
		GameEvents.xpEvent.Subscribe(OnXP);
		SetAlpha(0);
	}
	public void OnXP(XPInfo xpInfo) {
		// Stopping by name restarts the one-second hold when XP events arrive in quick succession.
		StopCoroutine("ShowVal");
		StartCoroutine("ShowVal", xpInfo);
	}
	IEnumerator ShowVal(XPInfo xpInfo) {
		Fade(1, 0.1f);
		yield return new WaitForSeconds(1);
		Fade(0, 0.1f);
	}
	void OnDestroy() {
		GameEvents.xpEvent.Unsubscribe(OnXP);
	}
}
