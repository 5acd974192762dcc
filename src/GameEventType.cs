/*
 * Game-wide event kinds covering level flow, player death and respawn, cutscenes, social posting
 * results, results display, time scale and spawns.
 */
using UnityEngine;

public enum GameEventType {
	StartLevel,
	CompleteLevel,
	PlayerDead,
	CleanupPlayer,
	RespawnPlayer,
	StartCutScene,
	EndCutScene,
	PostToFacebook,
	FacebookSuccess,
	FacebookFail,
	ShowResults,
	TimeScaleChange,
	StartPegaMode,
	ChimeraSpawned,
	FacebookCancel
}
