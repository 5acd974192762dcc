/*
 * Tracks rectangular screen regions registered by string id and decides each frame which one is
 * active. It picks the topmost region under the mouse or, when the mouse is still, the region
 * reached by stepping with the Horizontal and Vertical axes. Callers subscribe regions through
 * SubscribeButton, poll IsSelected, IsBeingClicked and WasClicked with the same id, and
 * unsubscribe when done. The list stays sorted by descending layer, so the first region in the
 * list that contains the cursor wins. Hover and click sounds play through the optional
 * AudioPlayer, and rectangles given in pixels are rescaled when the screen resolution changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonManager : MonoBehaviour {

	/// <summary>
	/// Id of a full-screen region subscribed in Awake at the lowest possible layer, so the mouse
	/// lands on it only where no other region contains the cursor; it has no sound and keyboard
	/// navigation skips it.
	/// </summary>
	public const string NO_BUTTON = "_SCREEN";
	
	/// <summary>
	/// Any of these keys counts like the left mouse button for IsBeingClicked and WasClicked.
	/// </summary>
	public List<KeyCode> selectKeys;
	/// <summary>
	/// When true, subscribing an id that is already present throws; when false, duplicates are kept
	/// and name lookups match the first one in sorted order. The RectangleSettings overload never
	/// checks.
	/// </summary>
	public bool strict;
	
	public AudioAsset defaultClickSound;
	public AudioAsset defaultHoverSound;
	public AudioPlayer player;
	
	private List<ButtonInfo> buttons = new List<ButtonInfo>();
	private Vector2 lastKey;
	private Vector2 lastMouse;
	/// <summary>
	/// Currently selected region or null; Update replaces it every frame while any region is
	/// subscribed.
	/// </summary>
	private ButtonInfo activeButton;
	/// <summary>
	/// Active region as of the end of the last Update; a difference from activeButton triggers the
	/// hover sound.
	/// </summary>
	private ButtonInfo lastButton;
	/// <summary>
	/// Resolution that pixel rectangles are currently scaled for; OnResolutionChanged compares
	/// against it and then updates it.
	/// </summary>
	float screenWidth = Screen.width;
	float screenHeight = Screen.height;
	/// <summary>
	/// Set in Start; until then, subscribing does not change the active region.
	/// </summary>
	bool initalized;
	public bool allowKeyboardSelect = true;
	
	/// <summary>
	/// Negated comparison so higher layers sort first: layers 0, 5 and int.MinValue order as 5, 0,
	/// int.MinValue. List.Sort is not stable, so regions sharing a layer may swap places on any
	/// later sort.
	/// </summary>
	private static int CompareButtonInfo(ButtonInfo a, ButtonInfo b) {
		return -a.layer.CompareTo(b.layer);
	}
	
	/// <summary>
	/// Flips y so the origin is the top-left corner, the space region rectangles are tested in;
	/// with a screen height of 1080, an input y of 1000 becomes 80.
	/// </summary>
	public Vector2 mousePosition { get {
		Vector2 position = Input.mousePosition;
		position.y = Screen.height - position.y;
		return position;
	} }
	
	private void Awake() {
		if( !IsSubscribed(NO_BUTTON) ) {
			SubscribeButton(NO_BUTTON, Master2D.screenRect, SoundType.Off, null, null, int.MinValue, false);
		}
	}
	void Start() {
		initalized = true;
	}
	
	public bool IsSubscribed(string identifier) {
		for(int i = 0; i < buttons.Count; i ++) {
			if(buttons[i].name == identifier) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// The shorter overloads fill in SoundType.Normal, no per-region clips (so the defaults are
	/// used), layer 0, and keyboard selection allowed unless stated.
	/// </summary>
	public string SubscribeButton(string identifier, Rect r) {
		return SubscribeButton(identifier, r, SoundType.Normal, null, null);
	}
	public string SubscribeButton(string identifier, Rect r, bool allowKeyboardSelect) {
		return SubscribeButton(identifier, r, SoundType.Normal, null, null, 0, allowKeyboardSelect);
	}
	public string SubscribeButton(string element2D) {
		return SubscribeButton(element2D, SoundType.Normal, null, null);
	}
	public string SubscribeButton(string element2D, bool allowKeyboardSelect) {
		return SubscribeButton(element2D, SoundType.Normal, null, null, 0, allowKeyboardSelect);
	}
	public string SubscribeButton(string identifier, Rect r, int layer) {
		return SubscribeButton(identifier, r, SoundType.Normal, null, null, layer);
	}
	public string SubscribeButton(string element2D, int layer) {
		return SubscribeButton(element2D, SoundType.Normal, null, null, layer);
	}
	public string SubscribeButton(string identifier, Rect r, SoundType soundType,
		AudioAsset hoverSound, AudioAsset clickSound) {
		return SubscribeButton(identifier, r, soundType, hoverSound, clickSound, 0);
	}
	public string SubscribeButton(string element2D, SoundType soundType,
		AudioAsset hoverSound, AudioAsset clickSound) {
		return SubscribeButton(element2D, soundType, hoverSound, clickSound, 0);
	}
	public string SubscribeButton(string identifier, Rect r, SoundType soundType,
		AudioAsset hoverSound, AudioAsset clickSound, int layer) {
		return SubscribeButton(identifier, r, soundType, hoverSound, clickSound, layer, true);
	}
	public string SubscribeButton(string element2D, SoundType soundType,
		AudioAsset hoverSound, AudioAsset clickSound, int layer) {
		return SubscribeButton(element2D, soundType, hoverSound, clickSound, layer, true);
	}
	
	/// <summary>
	/// Registers a region in pixel coordinates, which OnResolutionChanged rescales, and returns the
	/// id for later calls.
	/// </summary>
	public string SubscribeButton(string identifier, Rect r, SoundType soundType,
		AudioAsset hoverSound, AudioAsset clickSound, int layer, bool allowKeyboardSelect) {
		if(strict) {
			Check(identifier);
		}
		ButtonInfo toAdd = new ButtonInfo(identifier, r, soundType, hoverSound, clickSound, layer);
		toAdd.allowKeyboardSelect = allowKeyboardSelect;
		buttons.Add(toAdd);
		// Re-sorting after each add keeps GetMouseSelect's first match on the highest layer.
		buttons.Sort(CompareButtonInfo);
		if(initalized) {
			// After Start, a region added under the cursor becomes active at once; if the cursor
			// is over no region, the current selection stays.
			activeButton = GetMouseSelect() ?? activeButton;
		}
		return toAdd.name;
	}

	/// <summary>
	/// Registers a region named after an element2D; its bounds come from the element settings and
	/// OnResolutionChanged does not rescale them.
	/// </summary>
	public string SubscribeButton(string element2D, SoundType soundType,
		AudioAsset hoverSound, AudioAsset clickSound, int layer, bool allowKeyboardSelect) {
		if(strict) {
			Check(element2D);
		}
		ButtonInfo toAdd = new ButtonInfo(element2D, soundType, hoverSound, clickSound, layer);
		toAdd.allowKeyboardSelect = allowKeyboardSelect;
		buttons.Add(toAdd);
		buttons.Sort(CompareButtonInfo);
		if(initalized) {
			activeButton = GetMouseSelect() ?? activeButton;
		}
		return toAdd.name;
	}
	public string SubscribeButton(HUDIcon.RectangleSettings rect, SoundType soundType,
		AudioAsset hoverSound, AudioAsset clickSound, int layer, bool allowKeyboardSelect) {
		ButtonInfo toAdd = new ButtonInfo(rect, soundType, hoverSound, clickSound, layer);
		toAdd.allowKeyboardSelect = allowKeyboardSelect;
		buttons.Add(toAdd);
		buttons.Sort(CompareButtonInfo);
		if(initalized) {
			activeButton = GetMouseSelect() ?? activeButton;
		}
		return toAdd.name;
	}
	private void Check(string id) {
		foreach(ButtonInfo button in buttons) {
			if(button.name == id) {
				throw new System.Exception(string.Format("A button with id {0} is allready subscribed", id));
			}
		}
	}

	/// <summary>
	/// Removes only the first region with this id and does nothing for an unknown id. Active and
	/// last references to it are cleared, so a removed region never stays selected.
	/// </summary>
	public void UnsubscribeButton(string identifier) {
		int index = -1;
		for(int i = 0; i < buttons.Count; i ++) {
			if(buttons[i].name == identifier) {
				index = i;
				break;
			}
		}
		if(index >= 0) {
			if(activeButton != null && activeButton.name == identifier) {
				activeButton = null;
			}
			if(lastButton != null && lastButton.name == identifier) {
				lastButton = null;
			}
			buttons.RemoveAt(index);
		}
	}

	public bool IsSelected(string s) {
		return activeButton != null && activeButton.name == s;
	}

	/// <summary>
	/// True on every frame the region is selected while the left mouse button or any select key is
	/// held.
	/// </summary>
	public bool IsBeingClicked(string s) {
		bool butn = false;
		foreach(KeyCode selectKey in selectKeys){
			if(Input.GetKey(selectKey)) {
				butn = true;
			}
		}
		return (IsSelected(s) && (Input.GetMouseButton(0) || butn));
	}
	/// <summary>
	/// True only on the frame the left mouse button or a select key is released while the region is
	/// selected; it then plays the click sound, once for each true result.
	/// </summary>
	public bool WasClicked(string s) {
		bool butnUp = false;
		foreach(KeyCode selectKey in selectKeys) {
			if(Input.GetKeyUp(selectKey)) {
				butnUp = true;
			}
		}
		bool clicked = (IsSelected(s) && (Input.GetMouseButtonUp(0) || butnUp));
		if (clicked) 	{
			PlayClickSound(activeButton);
		}	
		return clicked;
	}
	
	/// <summary>
	/// Unlike Mathf.Sign, which returns 1 for zero, this returns 0 for zero; GetInputVector depends
	/// on that difference.
	/// </summary>
	private float Sign(float num) {
		if(num < 0) {
			return -1;
		}else if(num > 0) {
			return 1;
		}else{
			return 0;
		}
	}
	
	/// <summary>
	/// Turns the raw axes into one step per press. With x at 0 last frame and 1 now, Mathf.Sign(1)
	/// is 1 and Sign(0) is 0, so v.x is 1. While the key is held both signs are 1 and v.x stays 0.
	/// While the axis rests at 0 the signs differ, but v.x is Sign(0), which is 0.
	/// </summary>
	private Vector2 GetInputVector() {
		Vector2 v = Vector2.zero;
		Vector2 newKey = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
		if(Mathf.Sign(newKey.x) != Sign(lastKey.x)) {
			v.x = Sign(newKey.x);
		}
		if(Mathf.Sign(newKey.y) != Sign(lastKey.y)) {
			// Vertical is negated because region y grows downward, so pressing up (axis 1) gives a
			// step of -1.
			v.y = -Sign(newKey.y);
		}
		lastKey = newKey;
		return v;
	}
	
	/// <summary>
	/// Does nothing if the id is already active. Otherwise it records the previous region in
	/// lastButton, so the next keyboard-driven Update sees a change and plays the hover sound. It
	/// throws for an unknown id.
	/// </summary>
	public void MakeSelected(string id) {
		if(activeButton != null && activeButton.name == id) {
			return;
		}
		foreach(ButtonInfo button in buttons) {
			if(button.name == id) {
				lastButton = activeButton;
				activeButton = button;
				return;
			}
		}
		throw new System.Exception("No subscribed button found with id: " + id);
	}
	
	/// <summary>
	/// Picks the region whose center best continues the step direction, measured from the active
	/// region's center or from the screen center when nothing is active. With no step, or when no
	/// candidate qualifies, it keeps the current selection.
	/// </summary>
	private ButtonInfo GetKeyboardSelect() {
		Vector2 dir = GetInputVector();
		if(dir == Vector2.zero) {
			return activeButton;
		}
		Vector2 center = activeButton == null ? 
			new Vector2(Screen.width / 2f, Screen.height / 2f) :
			Math.Center(activeButton.rect);
		float value = Mathf.Infinity;
		ButtonInfo closest = activeButton;
		foreach(ButtonInfo button in buttons) {
			if(button != activeButton && button.allowKeyboardSelect) {
				Vector2 newCenter = Math.Center(button.rect);
				// Projecting the unit offset onto the direction gives a vector whose length is the
				// cosine of the angle between them; a negative dot means the region lies behind
				// and is skipped.
				Vector2 otherCenter = Vector3.Project((newCenter - center).normalized, dir);
				if(Sign(Vector2.Dot(otherCenter, dir)) < 0) {
					continue;
				}
				// The score is squared distance divided by squared cosine, so near and
				// well-aligned regions win. Moving right from (0,0), a region at (100,0) scores
				// 10000, one at (60,80) scores 10000/0.36 ≈ 27778, and one at (0,100) has a zero
				// projection, scores infinity and is never chosen.
				float sqrMag = (newCenter - center).sqrMagnitude / otherCenter.sqrMagnitude;
				if(sqrMag < value) {
					value = sqrMag;
					closest = button;
				}
			}
		}
		return closest;
	}
	
	/// <summary>
	/// Returns the first region that contains the cursor, which is on the highest layer because the
	/// list is sorted; returns null if none does.
	/// </summary>
	private ButtonInfo GetMouseSelect() {
		foreach(ButtonInfo button in buttons){
			if((button.Contains(mousePosition))) {
				return button;
			}
		}
		return null;
	}
	/// <summary>
	/// Nothing plays without a player or for SoundType.Off; a per-region clip overrides the
	/// default, and nothing plays if both are null. Click sounds below follow the same rules.
	/// </summary>
	void PlayHoverSound(ButtonInfo button){
		if (player == null || button.soundType == SoundType.Off) {
			return;
		}

		AudioAsset clip = button.hoverSound ?? defaultHoverSound;
		if (clip != null) 		{
			player.PlayAsset(clip);
		}
	}
	void PlayClickSound(ButtonInfo button){
		if (player == null || button.soundType == SoundType.Off) {
			return;
		}
		AudioAsset clip =  button.clickSound ?? defaultClickSound;
		if (clip != null) 		{
			player.PlayAsset(clip);
		}
	}

	/// <summary>
	/// Order matters: the selection is decided first, the hover check compares it with last frame's
	/// selection, and only then are lastButton and lastMouse advanced.
	/// </summary>
	protected void Update() {
		if(buttons.Count > 0) {
			// If the mouse moved at most one pixel since the last frame, keyboard stepping stays
			// in control; any larger move hands selection to whatever lies under the cursor.
			if((mousePosition - lastMouse).sqrMagnitude <= 1 && allowKeyboardSelect){
				activeButton = GetKeyboardSelect();
			}else{
				activeButton = GetMouseSelect();
			}
			if (lastButton != activeButton && activeButton != null) {
				PlayHoverSound(activeButton);
			}
			lastButton = activeButton;
			lastMouse = mousePosition;
		}
		if(screenWidth != Screen.width || screenHeight != Screen.height) {
			OnResolutionChanged();
		}
	}
	
	/// <summary>
	/// One registered region: its id, layer, sounds, and the rectangle settings that supply its
	/// bounds.
	/// </summary>
	private class ButtonInfo {
		public readonly string name;
		Timer lastClickPlay;
		Timer lastOverPlay;
		public AudioAsset clickSound { get; private set; }
		public AudioAsset hoverSound { get; private set; }
		public SoundType soundType { get; private set; }

		private HUDIcon.RectangleSettings rectangleSettings = new HUDIcon.RectangleSettings();
		public Rect rect{
			get{
				return rectangleSettings.rect;
			}
			set{
				rectangleSettings.rect = value;
			}
		}
		public bool useElement2D{
			get{
				return rectangleSettings.useElement2D;
			}
		}
		public readonly int layer;
		
		public bool allowKeyboardSelect = true;
		
		public ButtonInfo(string n, Rect r) : this(n, r, SoundType.Normal, null, null, 0) {}
		
		public ButtonInfo(string n, Rect r, SoundType soundType,
			AudioAsset hoverSound, AudioAsset clickSound, int layer) {
			
			this.soundType = soundType;
			this.hoverSound = hoverSound;
			this.clickSound = clickSound;
			
			this.name = n;
			this.rectangleSettings.useElement2D = false;
			this.rectangleSettings.rect = r;
			this.layer = layer;
		}
		public ButtonInfo(string element2DID) : this(element2DID, SoundType.Normal, null, null, 0){}
		public ButtonInfo(string element2D, SoundType soundType,
			AudioAsset hoverSound, AudioAsset clickSound, int layer) {
			this.soundType = soundType;
			this.hoverSound = hoverSound;
			this.clickSound = clickSound;

			name = element2D;
			rectangleSettings.useElement2D = true;
			rectangleSettings.element2DName = name;
			this.layer = layer;
		}
		public ButtonInfo(HUDIcon.RectangleSettings rs) : this(rs, SoundType.Normal, null, null, 0){}
		public ButtonInfo(HUDIcon.RectangleSettings rect, SoundType soundType,
			AudioAsset hoverSound, AudioAsset clickSound, int layer) {
			this.soundType = soundType;
			this.hoverSound = hoverSound;
			this.clickSound = clickSound;

			// Joins the element name with column and row, using 0 for either one not in use: an
			// element Grid with column 2 and no row gives Grid(2,0).
			this.name = rect.element2DName + "(" + (rect.getColumn?rect.column:0) + "," + (rect.getRow?rect.row:0) + ")"; 
			rectangleSettings = rect;
			this.layer = layer;
		}

		/// <summary>
		/// The point must be in the rectangle's coordinate space, which is why callers pass the
		/// flipped mousePosition.
		/// </summary>
		public bool Contains(Vector2 mouse) {
			return rectangleSettings.rect.Contains(mouse);
		}
	}
	
	/// <summary>
	/// Scales pixel-based rectangles, including the screen region, by new size over stored size,
	/// then stores the new size so the next change is relative to it. From 1280x720 to 1920x1080
	/// both factors are 1.5, and (100,50,200,40) becomes (150,75,300,60). Rectangles taken from
	/// element2D settings are left alone.
	/// </summary>
	protected void OnResolutionChanged() {
		foreach (ButtonInfo b in buttons) {
			if (!b.useElement2D) {
				float multiplierX = (float)Screen.width / screenWidth;
				float multiplierY = (float)Screen.height / screenHeight;
				float x = b.rect.x * multiplierX;
				float y = b.rect.y * multiplierY;
				float width = b.rect.width * multiplierX;
				float height = b.rect.height * multiplierY;
				b.rect = new Rect(x, y, width, height);
			}			
		}
		screenWidth = Screen.width;
		screenHeight = Screen.height;
	}
	
	
	private enum SelectionType {
		mouse,
		keyboard,
	}
}
