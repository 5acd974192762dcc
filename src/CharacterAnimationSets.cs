/*
 * Translates logical animation names into clip names that depend on the current mode, then
 * forwards playback calls to the child Animation under the translated name. Awake indexes the
 * entries by logical name and keeps the first entry for each name. With generateExceptions on,
 * unknown names or modes throw; otherwise the logical name is used unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class CharacterAnimationSets : MonoBehaviour, IEnumerable {

	private Animation _anim;
	private Animation anim { get {
		if (_anim == null)
			_anim = GetComponentInChildren<Animation>();
		return _anim;
	} }
	private AnimationProperties _props;
	private AnimationProperties props { get {
		if (_props == null)
			_props = GetComponentInChildren<AnimationProperties>();
		return _props;
	} }
	
	public enum AnimationMode {
		DEFAULT = 0,
		OFFENSE = 1,
		ANY = 99
	}
	
	[System.Serializable]
	public class AnimationForMode {
		public AnimationMode mode;
		public string name;
	}
	
	[System.Serializable]
	public class AnimationEntry {
		public string animationName;
		public AnimationForMode[] animationsPerMode;
		
		/// <summary>
		/// Entries are checked in array order, and the first one that is ANY or equals am wins, so
		/// an ANY entry placed before a mode-specific one hides it. Example: [OFFENSE→"atk_off",
		/// ANY→"atk"] gives "atk_off" for OFFENSE and "atk" for DEFAULT.
		/// </summary>
		public string Get(AnimationMode am, string def) {
			foreach (AnimationForMode anm in animationsPerMode) {
				if (anm.mode == AnimationMode.ANY)
					return anm.name;
				if (anm.mode == am)
					return anm.name;
			}
			return def;
		}
	}
	
	public bool generateExceptions;
	public AnimationMode mode;
	public AnimationEntry[] animations;
	private Dictionary<object, AnimationMode> objects = new Dictionary<object, AnimationMode>();
	private Dictionary<string, AnimationEntry> anims = new Dictionary<string, AnimationEntry>();
		
	private void Awake() {
		foreach (AnimationEntry e in animations) {
			if (!anims.ContainsKey(e.animationName))
				anims.Add(e.animationName, e);
		}
	}
	
	public virtual AnimationState this[string name] {
		get {
			return anim[GetName(name)];
		}
	}
	
	public string GetName(string name) {
		if (!anims.ContainsKey(name)) {
			if (generateExceptions)
				throw new System.Exception("CharacterAnimationSets does not contain an animation called '" + name + "'");
			return name;
		}
		// Passing null as the default makes a missing mode detectable only when exceptions are
		// wanted; otherwise the logical name comes back.
		string anim = anims[name].Get(mode, generateExceptions ? null : name);
		if (anim == null) {
			if (generateExceptions)
				throw new System.Exception("CharacterAnimationSets does not contain a entry for mode '" + mode + " for animation '" + name + "'");
			return name;
		}
		return anim;
	}
	
	/// <summary>
	/// Tracks, per caller object, the mode seen at its last call and reports whether mode has
	/// changed since then. A first call compares against DEFAULT, so it returns true only when mode
	/// is not DEFAULT.
	/// </summary>
	public bool Changed(object o) {
		if (!objects.ContainsKey(o))
			objects.Add(o, AnimationMode.DEFAULT);
		
		bool changed = mode != objects[o];
		objects[o] = mode;
		return changed;
	}
	
	
	#region Proxy Methods
	public bool IsPlaying(string name) {
		return anim.IsPlaying(GetName(name));
	}

	public void Stop(string name) {
		anim.Stop(GetName(name));
	}
	
	public void Blend(string name, float value) {
		name = GetName(name);
		// The fade time is looked up under the translated name, so AnimationProperties needs an
		// entry for that name, or GetEntry throws.
		anim.Blend(name, value, props.GetFadeInTime(name));
	}
	
	public void Blend(string name, float value, float fadeTime) {
		name = GetName(name);
		anim.Blend(name, value, fadeTime);
	}
	
	public void CrossFade(string name) {
		name = GetName(name);
		anim.CrossFade(name, props.GetFadeInTime(name));
	}
	
	public void CrossFade(string name, float fadeTime) {
		name = GetName(name);
		anim.CrossFade(name, fadeTime);
	}
	
	public void SyncLayer(int layer) {
		anim.SyncLayer(layer);
	}
	
	public void Sample() {
		anim.Sample();
	}
	
	public IEnumerator GetEnumerator() {
		return anim.GetEnumerator();
	}
	#endregion
}
