/*
 * Keeps the fullscreen button dimmed and unselectable until level initialization reports ready,
 * then re-enables it unless the patch setting, the version check and the platform list all flag a
 * problem.
 */
using UnityEngine;
using System.Collections;

public class AVButtonsCheckFullscreen : MonoBehaviour
{
	public HUDScreenToggle fullscreenButton;
	public RuntimePlatform[] disableFullscreenForPlatforms;
	public int majorProblem = 3;
	public int minorProblem = 5;
	
	
	IEnumerator Start()
	{
		// Locked and half transparent from the first frame, so it cannot be pressed while the
		// checks are pending.
		fullscreenButton.allowSelect = false;
		fullscreenButton.alpha = 0.5f;
		
		yield return LevelInitialization.WaitUntilReady();
		
		bool isProblemVersion = Support.unityVersion.Equals(majorProblem, minorProblem);
		bool isProblemPlatform = IsProblemPlatform();
		bool patchEnabled = HackSettings.enableFullScreenPatch;
		
		Debug.Log("UnityVersion : " + Support.unityVersion + " problem: " + isProblemVersion);
		Debug.Log("Platform : " + Application.platform + " problem: " + isProblemPlatform);
		Debug.Log("Patch : " + patchEnabled);
		
		if( patchEnabled && isProblemVersion && isProblemPlatform )
		{
			fullscreenButton.allowSelect = false;
			fullscreenButton.alpha = 0.5f;
		}
		else
		{
			fullscreenButton.allowSelect = true;
			fullscreenButton.alpha = 1;
		}
	}
	
	bool IsProblemPlatform()
	{
		var currentPlat  = Application.platform;
		foreach(var platform in disableFullscreenForPlatforms)
		{
			// Linear search; an empty list means no platform is flagged.
			if( platform == currentPlat ) return true;
		}
		
		return false;
	}
	
}
