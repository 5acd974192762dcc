using UnityEngine;

/// <summary>
/// Remembers the chosen hero's XP level at the start of the level, found by the tag
/// "CharacterLevelMonitor". Weapons unlock by that level; the results screen asks whether the hero
/// gained a level since; kill quotas grow with the level.
/// </summary>
public class CharacterLevelMonitor : MonoBehaviour
{
	/// <summary>
	/// Kill quota multiplier by XP level at the start (index 0 is level 0); past the end the last
	/// entry holds, and with none the quotas stay as they are.
	/// </summary>
	public float[] killRequirementMultipliers = new float[0];

	public int initialPlayerLevel { get; private set; }

	public bool playerLeveledUp
	{
		get { return PlayerSaveData.GetXPLevelForCurrentCharacter() > initialPlayerLevel; }
	}

	public float killRequirementMultiplier
	{
		get
		{
			if (killRequirementMultipliers.Length == 0)
			{
				return 1f;
			}
			return killRequirementMultipliers[Mathf.Min(initialPlayerLevel, killRequirementMultipliers.Length - 1)];
		}
	}

	void Awake()
	{
		initialPlayerLevel = PlayerSaveData.GetXPLevelForCurrentCharacter();
	}
}
