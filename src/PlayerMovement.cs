/*
 * Keeps per-state animation settings and pushes them onto a Unity Animation component. Each
 * AnimationEntry stores a state's base speed, speed multiplier, layer, fade-in fraction, timed
 * events and mixing transforms, and its setters write speed and layer straight to the state.
 * AnimationProperties rebuilds the entries from the current states in Reload, indexes them by
 * name, and calls Apply on each in Awake. A static lookup keeps the same event from being added
 * twice to one clip.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public class AnimationEntry {
	public enum EventTab {
		none, events, mixingTransforms
	}
	[HideInInspector]
	public EventTab tab = EventTab.none;
	public AnimationProperties props = null;
	public string name = string.Empty;
	public float _speed = 0;
	public int _layer = 0;
	public float _speedMultiplier = 1;
	/// <summary>
	/// This is a fraction of the clip's duration at base speed, not seconds;
	/// AnimationProperties.GetFadeInTime converts it to seconds.
	/// </summary>
	public float _fadeInTime = .2f;
	public List<EventTrigger> events = new List<EventTrigger>();
	public bool addMixing = true;
	public List<MixingTransform> mixingTransforms = new List<MixingTransform>();
	
	/// <summary>
	/// Seeds speed and layer from the state as it is now, so n must name a state of tgt.anim.
	/// </summary>
	public AnimationEntry(AnimationProperties tgt, string n) {
		props = tgt;
		name = n;
		_layer = tgt.anim[name].layer;
		_speed = tgt.anim[name].speed;
	}
	
	/// <summary>
	/// Assigns through the properties, so each setter writes straight to the state in newProps.
	/// speed is set while the multiplier is still 1 and is then rewritten by speedMultiplier: for
	/// speed 2 and multiplier 0.5 the state goes to 2, then to 1.
	/// </summary>
	public AnimationEntry(AnimationEntry ae, AnimationProperties newProps) {
		this.props = newProps;
		this.name = ae.name;
		this.fadeInTime = ae._fadeInTime;
		this.layer = ae.layer;
		this.speed = ae._speed;
		this.speedMultiplier = ae._speedMultiplier;
		this.tab = ae.tab;
		this.addMixing = ae.addMixing;
		this.events = CopyEvents(ae);
		this.mixingTransforms = CopyTransforms(ae, props);
	}
	
	public float speed {
		get { return _speed; }
		set { 
			_speed = value; 
			props.anim[name].speed = value * speedMultiplier;
		}
	}
	
	public float speedMultiplier {
		get { return _speedMultiplier; }
		set { 
			_speedMultiplier = value;
			props.anim[name].speed = speed * value;
		}
	}
	
	public int layer {
		get { return _layer; } 
		set { 
			_layer = value;
			props.anim[name].layer = value;
		}
	}
	
	public float fadeInTime {
		get { return _fadeInTime; }
		set { _fadeInTime = value; }
	}
	
	public void PasteEvents(ICollection<EventTrigger> from) {
		events = new List<EventTrigger>(from.Count);
		foreach (EventTrigger ev in from) {
			events.Add(new EventTrigger(ev));
		}
	}
	
	public void PasteMixingTransforms(ICollection<MixingTransform> from, AnimationProperties properties) {
		mixingTransforms = new List<MixingTransform>(from.Count);
		foreach (MixingTransform mt in from) {
			mixingTransforms.Add(new MixingTransform(mt, properties));
		}
	}
	
	private List<EventTrigger> CopyEvents(AnimationEntry ae) {
		List<EventTrigger> newEvents = new List<EventTrigger>(ae.events.Count);
		foreach (EventTrigger ev in ae.events) {
			newEvents.Add(new EventTrigger(ev));
		}
		return newEvents;
	}
	
	private List<MixingTransform> CopyTransforms(AnimationEntry ae, AnimationProperties props) {
		List<MixingTransform> newMixing = new List<MixingTransform>(ae.events.Count);
		foreach (MixingTransform mt in ae.mixingTransforms) {
			newMixing.Add(new MixingTransform(mt, props));
		}
		return newMixing;
	}
	
	/// <summary>
	/// Records which clips already carry a given event, keyed by name, parameter and time joined as
	/// text: "Hit", "L" and 0.5 give "HitL0.5". Several Animation components can share one clip
	/// asset, and applying entries on each would otherwise add the event again.
	/// </summary>
	public static Dictionary<string, List<AnimationClip>> clipLookup = new Dictionary<string, List<AnimationClip>>();
	public static bool AddUnique(string name, AnimationClip clip) {
		
		if (!clipLookup.ContainsKey(name))
			clipLookup.Add(name, new List<AnimationClip>());
		
		bool isUnique = !clipLookup[name].Contains(clip);
		if (isUnique)
			clipLookup[name].Add(clip);
		
		return isUnique;
	}
	
	
	[System.Serializable]
	public class EventTrigger {
		public float normalizedTime;
		public string name = string.Empty;
		public string stringParameter = string.Empty;
		public SendMessageOptions options = SendMessageOptions.DontRequireReceiver;
		
		public EventTrigger() {}
		public EventTrigger(EventTrigger src) {
			this.name = src.name;
			this.stringParameter = src.stringParameter;
			this.normalizedTime = src.normalizedTime;
			this.options = src.options;
		}
	}

	[System.Serializable]
	public class MixingTransform {
		public Transform transform = null;
		public bool recursive = true;
		public string path = string.Empty;

		public MixingTransform() {}
		
		public MixingTransform(MixingTransform src, AnimationProperties props) {
			this.path = src.path;
			this.recursive = src.recursive;
			Locate(props);
		}
		
		/// <summary>
		/// Builds the path by walking up from transform and prepending each name, stopping before
		/// root: a transform at root/Hips/Spine gives "Hips/Spine". If the transform equals root,
		/// or there is none, the path is empty.
		/// </summary>
		public void SetPath(Transform root) {
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			bool first = true;
			for (Transform t = transform; t != null && t != root; t = t.parent) {
				if (!first)
					sb.Insert(0, "/");
				first = false;
				sb.Insert(0, t.name);
			}

			path = sb.ToString();
		}

		/// <summary>
		/// Fills transform only when it is unset, resolving path against props.transform, so a
		/// round trip needs SetPath to have used that same transform as root.
		/// </summary>
		public void Locate(AnimationProperties props) {
			if (transform == null && !string.IsNullOrEmpty(path)) {
				transform = props.transform.Find(path);
			}
		}
	}
	
	private int SortTriggers(EventTrigger a, EventTrigger b) {
		return a.normalizedTime.CompareTo(b.normalizedTime);
	}
	
	public void SortArrays() {
		events.Sort(SortTriggers);
	}
	
	public void AddEvent() {
		events.Add(new EventTrigger());
		SortArrays();
	}
	
	public void AddMixingTransform() {
		mixingTransforms.Add(new MixingTransform());
		SortArrays();
	}
	
	/// <summary>
	/// With addMixing false, the list works as exclusions: each affected transform is added
	/// non-recursively unless it is listed or, for a recursive entry, lies under one. For example,
	/// with Hips, Spine and Arm under Spine, and Spine listed recursively, only Hips is added.
	/// </summary>
	private void ApplyMixingTransforms() {
		if (mixingTransforms.Count > 0) {
			if (addMixing) {
				foreach (MixingTransform mt in mixingTransforms) {
					if (mt.transform != null)
						props.anim[name].AddMixingTransform(mt.transform, mt.recursive);
				}
			} else {
				foreach (Transform t in props.affectedTransforms) {
					bool doAdd = true;
					foreach (MixingTransform mt in mixingTransforms) {
						if (mt == null || t == null || mt.transform == null) {
							Debug.LogWarning("Animation property " + name + " contains incorrect mixing transform links", props.gameObject);
						} else {
							doAdd = doAdd && (t != mt.transform && !(mt.recursive && t.IsChildOf(mt.transform)));
						}
					}
					if (doAdd) {
						props.anim[name].AddMixingTransform(t, false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Apply sets the state speed to the base speed times the multiplier.
	/// </summary>
	public void Apply() {
		props.anim[name].speed = _speed * _speedMultiplier;
		props.anim[name].layer = _layer;
		
		ApplyMixingTransforms();
		AnimationClip clp = props.anim[name].clip;
		// Events convert normalized time to seconds on the state: 0.5 on a 1.2-second state gives
		// 0.6. An event already recorded for this clip in clipLookup is skipped.
		if (events.Count > 0) {
			foreach (EventTrigger ev in events) {
				if (AddUnique(ev.name + ev.stringParameter + ev.normalizedTime.ToString(), clp)) {
					AnimationEvent tgt = new AnimationEvent();
					tgt.functionName = ev.name;
					tgt.time = ev.normalizedTime * props.anim[name].length;
					tgt.messageOptions = ev.options;
					if (!string.IsNullOrEmpty(ev.stringParameter))
						tgt.stringParameter = ev.stringParameter;
					clp.AddEvent(tgt);
				}
			}
		}
	}
	
	public static List<AnimationEntry> GetList(AnimationProperties p) {
		return GetList(p, new List<AnimationEntry>());
	}
	
	/// <summary>
	/// Returns one entry per state now in p.anim. An old entry with the same name is reused,
	/// rebound to p and its mixing transforms relocated; otherwise a new entry is read from the
	/// state. Old entries for states that no longer exist are dropped, and a null oldList yields an
	/// empty list.
	/// </summary>
	public static List<AnimationEntry> GetList(AnimationProperties p, List<AnimationEntry> oldList) {
		List<AnimationEntry> newList = new List<AnimationEntry>();
		if (oldList != null) {
			foreach (AnimationState anim in p.anim) {
				AnimationEntry newEntry = null;
				foreach (AnimationEntry entry in oldList) {
					if (entry.name == anim.name) {
						newEntry = entry;
						newEntry.props = p;
						foreach (MixingTransform mt in newEntry.mixingTransforms) {
							mt.Locate(newEntry.props);
						}
					}
				}
				if (newEntry == null)
					newEntry = new AnimationEntry(p, anim.name);
				
				newList.Add(newEntry);
			}
		}
		return newList;
	}
}

[AddComponentMenu("Animation/Animation Properties")]
public class AnimationProperties : MonoBehaviour {
	public Animation _anim;
	public Animation anim { get {
		if (_anim == null)
			_anim = GetComponentInChildren<Animation>();
		return _anim;
	} }
	
	public List<AnimationEntry> propertyList;
	private Dictionary<string, AnimationEntry> _indexByName;
	public Dictionary<string, AnimationEntry> indexByName {
		get {
			// Built once from propertyList, keeping the first entry for each name. Later changes
			// to propertyList are not seen until _indexByName is reset, as CopyFrom does.
			if (_indexByName == null && propertyList != null) {
				_indexByName = new Dictionary<string, AnimationEntry>(propertyList.Count);
				foreach (AnimationEntry entry in propertyList) {
					if (!_indexByName.ContainsKey(entry.name))
						_indexByName.Add(entry.name, entry);
				}
			}
			return _indexByName;
		}
	}
	public List<AnimationEntry> properties { get { 
		if (propertyList == null || propertyList.Count != anim.GetClipCount())
			Reload();
		return propertyList; 
	} }
	
	public List<Transform> affectedTransforms = new List<Transform>();
	public bool HasAnimation(string state) {
		if (indexByName == null)
			return false;
		return indexByName.ContainsKey(state);
	}
	
	public void Reload() {
		propertyList = AnimationEntry.GetList(this, propertyList);
		propertyList.Sort(CompareEntriesByName);
	}

	private static int CompareEntriesByName(AnimationEntry x, AnimationEntry y) {
		return x.name.CompareTo(y.name);
	}
	
	void Awake() {
		if (propertyList != null) {
			foreach (AnimationEntry entry in propertyList) {
				entry.props = this;
				entry.Apply();
			}
		}
	}
	
	private AnimationEntry GetEntry(string state) {
		try {
			if (indexByName != null) {
				return indexByName[state];
			}
		} catch (Exception e) {
			throw new Exception("Animation entry '" + state + "' not found in properties of: " + this.name + "\n" + e.ToString());
		}
		return null;
	}
	
	/// <summary>
	/// Scales the stored fraction by the clip's playing time at base speed: fade 0.2, length 1.5
	/// and speed 1 give 0.3 seconds, and speed 2 gives 0.15. The multiplier is not included.
	/// </summary>
	public float GetFadeInTime(string state) {
		AnimationEntry e = GetEntry(state);
		return e.fadeInTime * (anim[state].length / GetBaseSpeed(state));
	}
	
	public float GetBaseSpeed(string state) {
		return GetEntry(state).speed;
	}
	
	/// <summary>
	/// Sets the multiplier rather than multiplying it: calling this with 2 twice leaves every
	/// multiplier at 2, and each state's speed is rewritten at once.
	/// </summary>
	public void MultiplyAllSpeed(float mul) {
		foreach (AnimationEntry a in propertyList) {
			a.speedMultiplier = mul;
		}
	}
	
	public void MultiplyAnimSpeed(float mul, string nm) {
		foreach (AnimationEntry a in propertyList) {
			if (a.name == nm)
				a.speedMultiplier = mul;
		}
	}
	
	/// <summary>
	/// Only entries whose names this object already has are copied, as new entries bound to this
	/// object; entries that are absent from other are dropped.
	/// </summary>
	public void CopyFrom(AnimationProperties other) {
		// Dropping the cache makes HasAnimation below rebuild it from this object's entries.
		_indexByName = null;
		List<AnimationEntry> copy = new List<AnimationEntry>();
		foreach (AnimationEntry entry in other.propertyList) {
			if (this.HasAnimation(entry.name))
				copy.Add(new AnimationEntry(entry, this));
		}
		propertyList = copy;
		// Rebuilt on next use, for the copied entries.
		_indexByName = null;
	}
}
