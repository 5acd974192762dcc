using UnityEngine;
using System.Collections;

/// <summary>
/// Developer toggle for unlocking powers, active in the editor or on a matching hosted address.
/// </summary>
public class Cheats : MonoBehaviour
{
	static bool _powersUnlocked;
	public KeyCode powerUnlockKey = KeyCode.U;
	
	static bool allowCheats = true;
	
	/// <summary>
	/// Gets a value indicating whether the players powers have been unlocked.
	/// </summary>
	/// <value><c>true</c> if powers unlocked; otherwise, <c>false</c>.</value>
	public static bool powersUnlocked 
	{
		// The static flag stays off whenever allowCheats is false, whatever key presses set.
		get { return allowCheats && _powersUnlocked; }
		private set { _powersUnlocked = value; }
	}
	
	IEnumerator Start()
	{
		if( Application.isEditor )
		{
			Debug.LogWarning("CHEATS ACTIVE!!!");
		}
		else if( !Support.absoluteAddress.ToLower().Contains("dev.example/game/") )
		{//only allow active cheats if on our test address
			// Removing the component also ends this coroutine, so the key never toggles outside
			// the allowed places.
			Destroy(this);
		}
		
		while( allowCheats )
		{
			//powerups
			if( Input.GetKeyDown(powerUnlockKey) )
			{
				powersUnlocked = !powersUnlocked;
			}
			
			yield return null;
		}
	}
	
}
