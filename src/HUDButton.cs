/*
 * Makes a clickable button by subscribing its background element name to the tagged ButtonManager
 * and polling the manager each frame in a coroutine. The poll swaps the background between normal
 * and hover textures and calls the subclass's OnClick on a click or on release of one of the
 * button's own select keys. allowSelect drives enabled, and enabled subscribes or unsubscribes, so
 * an unselectable button is absent from the manager. Fading to 0.05 alpha or below also disables
 * it.
 */
using UnityEngine;
using System.Collections;

public abstract class HUDButton : HUDElement {
	public bool defaultAllowSelect = true;
	public SoundType soundType;
	public AudioAsset hoverSound;
	public AudioAsset clickSound;
	public KeyCode[] selectKey;
	public bool defaultSelected;

	public Texture2D normalBackground;
	public Texture2D hoverBackground;
	public float angle;

	private ButtonManager _manager;

	public string elemText;
	public string elemBackground;
	public string text;
	public TextAlignment horAlign = TextAlignment.Center;
	public UnityEngine.Font font;
	public int quality = 12;
	public Color textColor = Color.white;
	public Color shadowColor = Color.black;
	public bool useDropShadows;
	public float textDepth = 1;
	public float backgroundDepth = 0;

	protected HUDText hudtxt;
	private HUDIcon background;

	public enum State {
		Dirty,
		Normal,
		Hover,
	}
	private bool _allowSelect;
	public bool allowSelect {
		get {
			return _allowSelect;
		}
		set {
			_allowSelect = value;
			enabled = value;
		}
	}
	private bool _enabled;
	/// <summary>
	/// Turning on happens only while allowSelect is true, while turning off always happens; each
	/// real change subscribes or unsubscribes, so the manager's registration follows this flag.
	/// </summary>
	public bool enabled {
		get {
			return _enabled;
		}
		protected set {
			if(value != _enabled) {
				if(!value || allowSelect){
					_enabled = value;
					if(value) {
						Subscribe();
					}else{
						Unsubscribe();
					}
				}
			}
		}
	}
	public State state { get; protected set; }
	private ButtonManager manager{
		get{
			// Found once by tag, then cached.
			return _manager ?? (_manager = Hierarchy.GetComponentWithTag<ButtonManager>());
		}
	}
	protected override void Awake () {
		allowSelect = defaultAllowSelect;
		base.Awake();
	}
	protected override void Start(){
		if(!string.IsNullOrEmpty(elemText)) {
			hudtxt = gameObject.AddComponent<HUDText>();
			hudtxt.horAlign = horAlign;
			hudtxt.element2D = elemText;
			hudtxt.font = font;
			hudtxt.quality = quality;
			hudtxt.textColor = textColor;
			hudtxt.shadowColor = shadowColor;
			hudtxt.useDropShadows = useDropShadows;
			hudtxt.depth = textDepth;
			hudtxt.overflow = true;
			hudtxt.startText = string.Empty;
		}
		// Selecting needs the id to be subscribed, which enabled guarantees; the manager throws
		// for an unknown id.
		if(enabled && defaultSelected) {
			MakeSelected();
		}
		InitButton();
		base.Start();
	}
	protected virtual void InitButton() {
		if (normalBackground != null) {
			background = HUDUtils.CreateHUDIcon(gameObject, elemBackground, backgroundDepth, normalBackground);
			background.angle = angle;
		}
		CheckState();
	}

	protected void CheckState() {
		// Stopping by name first keeps a single polling loop even if CheckState runs again.
		StopCoroutine("DoCheckState");
		StartCoroutine("DoCheckState");
	}

	IEnumerator DoCheckState() {
		while(true) {
			// Hover also shows while any of the button's own select keys is held, even when the
			// manager has selected another region.
			if((manager.IsSelected(elemBackground) || GetKey(selectKey)) && enabled){
				if(state != State.Hover)
					SetState(State.Hover);
				state = State.Hover;
			}else{
				if(state != State.Normal)
					SetState(State.Normal);
				state = State.Normal;
			}
			// The manager's WasClicked also plays the click sound.
			if(manager.WasClicked(elemBackground) || GetKeyUp(selectKey)){
				if(enabled) {
					OnClick();
				}
			}
			yield return null;
		}
	}

	private bool GetKey(KeyCode[] keys) {
		foreach(KeyCode key in keys) {
			if(Input.GetKey(key)) {
				return true;
			}
		}
		return false;
	}

	private bool GetKeyUp(KeyCode[] keys) {
		foreach(KeyCode key in keys) {
			if(Input.GetKeyUp(key)) {
				return true;
			}
		}
		return false;
	}

	public void MakeSelected() {
		if(enabled) {
			manager.MakeSelected(elemBackground);
		}
	}

	private void Subscribe() {
		// Buttons with their own select keys are left out of directional keyboard navigation; the
		// background element name serves as the id.
		manager.SubscribeButton(elemBackground, soundType, hoverSound, clickSound, 0, selectKey.Length <= 0);
	}

	private void Unsubscribe() {
		manager.UnsubscribeButton(elemBackground);
	}

	protected virtual void SetState(State state) {
		// A button without a normal background has no background icon to switch.
		if(background == null)
			return;
		switch(state){
			case State.Normal:
				background.texture = normalBackground;
				break;
			case State.Hover:
				background.texture = hoverBackground;
				break;
		}
	}

	void OnDestroy() {
		// The manager ignores an id it no longer holds.
		Unsubscribe();
	}

	protected abstract void OnClick();

	protected override void UpdateAlpha(float alpha) {
		// Near-invisible buttons stop being selectable; becoming visible again re-enables them
		// only while allowSelect is true.
		enabled = alpha > 0.05f;
		if(hudtxt != null){
			hudtxt.alpha = alpha;
		}
		if(background != null){
			background.alpha = alpha;
		}
	}
}
