/*
 * Holds the character roster and the current choice in a static field that other scripts read.
 * Selecting saves the choice, raises changedSelection and then either snaps the camera animation
 * to its end or plays it in a coroutine framed by startSelecting and finishedSelecting. Awake
 * restores the last saved character.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

[System.Serializable]
public class CharacterPrefabLink
{
	public CharacterId character;
	public GameObject prefab;
}

public class CharacterSelection : MonoBehaviour
{
	/// <summary>
	/// Static, so the choice is visible to code with no reference to this component and outlives
	/// scene loads.
	/// </summary>
	public static CharacterSelectionInfo selectedCharacter;
	
	public CharacterId defaultChar;
	public CharacterSelectionInfo[] characters;
	public QuitApplicationButton quitButton;
	public Animation cameraAnimation;
	
	public EventInfo<CharacterSelectionInfo> changedSelection = new EventInfo<CharacterSelectionInfo>();
	public EventInfo finishedSelecting = new EventInfo();
	public EventInfo startSelecting = new EventInfo();
	
	public static CharacterId defaultCharacterId
	{
		get
		{
			var str = PlayerSaveData.lastSelectedCharacter;
			// Enum.IsDefined with a string is case sensitive, so the saved text must match a
			// member name exactly; anything else gives default(CharacterId), the zero value.
			return System.Enum.IsDefined(typeof(CharacterId),str) ? (CharacterId)(System.Enum.Parse(typeof(CharacterId), str, true)) : default(CharacterId);
		}
	}
	
	void Awake()
	{
		var defChar = defaultCharacterId;
		var str = PlayerSaveData.lastSelectedCharacter;
		if( System.Enum.IsDefined(typeof(CharacterId),str) )
		{
			defChar = (CharacterId)( System.Enum.Parse(typeof(CharacterId), str, true));
		}
		
		if( !GameSettings.isStandalone )
		{
			quitButton.allowSelect = false;
			quitButton.SetAlpha(0.0f);
		}
		SelectChar(defChar, SelectionMethod.DONT_ANIMATE);
	}
	
	public CharacterSelectionInfo GetChar(CharacterId id)
	{
		var matches = characters.Where( info => info.id == id );
		return matches.First();
	}
	
	public void SelectChar(CharacterId id, SelectionMethod method)
	{
		var c = GetChar(id);
		if( c == null )
		{
			throw new System.Exception("Could not find char for id: " + id);
		}
		else
		{
			SelectChar(c,method);
		}
	}
	
	public void SelectChar(CharacterSelectionInfo info, SelectionMethod method)
	{
		// Only one animated selection at a time; SwitchCharButton blocks clicks between
		// startSelecting and finishedSelecting to keep out of this branch.
		if( selecting )
		{
			throw new System.Exception("Allready selecting a character");
		}
		
		// Set and saved before changedSelection fires, so subscribers already see the new
		// character.
		selectedCharacter = info;
		PlayerSaveData.lastSelectedCharacter = info.id.ToString();
		
		changedSelection.Invoke(info);
		
		if( method == SelectionMethod.DONT_ANIMATE )
		{
			// Playing the left animation and forcing normalizedTime to 1 puts the camera straight
			// at its end pose.
			cameraAnimation.Play(info.selectionAnimationLeft);
			cameraAnimation[info.selectionAnimationLeft].normalizedTime = 1;
		}
		else
		{
			StartCoroutine(DoSelect(info, method));
		}
		
		
		
	}
	
	bool selecting = false;
	
	IEnumerator DoSelect(CharacterSelectionInfo info, SelectionMethod method)
	{
		// StartCoroutine runs this up to the first yield before returning, so selecting is already
		// true when SelectChar returns.
		selecting = true;
		startSelecting.Invoke();
		var animation = method == SelectionMethod.ANIMATE_LEFT ? info.selectionAnimationLeft : info.selectionAnimationRight;
		cameraAnimation[animation].normalizedTime = 0;
		cameraAnimation.CrossFade(animation);
		
		while(cameraAnimation[animation].normalizedTime < 1 )
		{
			yield return null;
		}
		
		finishedSelecting.Invoke();
		selecting = false;
	}
	
	public void NextCharacter()
	{
		var next = (CharacterId)Arrays.CycleEnum(selectedCharacter.id, 1);
		SelectChar(next, SelectionMethod.ANIMATE_RIGHT);
	}

	public void PreviousCharacter()
	{
		var prev = (CharacterId)Arrays.CycleEnum(selectedCharacter.id, -1);
		SelectChar(prev, SelectionMethod.ANIMATE_LEFT);
	}
	
	public static bool PrefabFinder(CharacterPrefabLink link)
	{
		// Falls back to the saved default when no selection has been made yet.
		var selected = selectedCharacter == null ? defaultCharacterId : selectedCharacter.id;
		return link.character == selected;
	}
	
}
