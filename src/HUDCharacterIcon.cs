using UnityEngine;

public class HUDCharacterIcon : HUDElement, IResettable {
	
	HUDIcon icon_CharacterForeground;
	public string element_CharacterForeground;

	public float depth  = 1f;
	
	private CharacterInfo _characterInfo;
	/// <summary>
	/// Cached on first use; Reset clears it so the next read finds the respawned player.
	/// </summary>
	private CharacterInfo characterInfo
	{
		get {
			if (_characterInfo == null){
				// Throws if no object tagged PlayerCharacter exists when this is first read.
				GameObject playerCharacter = GameObject.FindWithTag("PlayerCharacter");
				_characterInfo = playerCharacter.GetComponentInChildren<CharacterInfo>();
			}
			return _characterInfo;
		}
	}


	public void Reset() {
		_characterInfo = null;
	}
	
	protected override void Start ()
	{
		// The texture is read once here; Reset does not rebuild the icon. The icon exists before
		// base.Start, which applies the start alpha through UpdateAlpha.
		icon_CharacterForeground = HUDUtils.CreateHUDIcon(gameObject, element_CharacterForeground, depth, characterInfo.characterTexture);
		base.Start ();
	}
	
	protected override void UpdateAlpha (float alpha)
	{
		if (icon_CharacterForeground != null){
			icon_CharacterForeground.alpha = alpha;
		}
	}
}
