/*
 * Keeps image-effect behaviours switched off where they are not supported. The static effectStatus
 * records the enabled state requested for each behaviour. UpdateEnabled applies that state, but
 * forces off any behaviour whose type IsSupported rejects. Support is granted in fullscreen when
 * supportedWhenFullscreen is set, on platforms not in unsupportedPlatforms, or inside the version
 * range. Otherwise the types in unsupportedEffects are rejected. The static methods read instance,
 * so Awake must run before they are called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SupportImageEffects : MonoBehaviour {
	
	static SupportImageEffects instance;
	public RuntimePlatform[] unsupportedPlatforms;
	public MonoBehaviour[] unsupportedEffects;
	public bool supportedWhenFullscreen = true;
	
	public bool disableUnsupported = true;
	public float supportedUnder = -1;
	public float supportedOver = -1;
	
	List<Type> unsupportedTypes = new List<Type>();
	
	float unityVersion;
	
	bool wasFullscreen;
	
	static Dictionary<MonoBehaviour, bool> effectStatus = new Dictionary<MonoBehaviour, bool>();
	
	// Use this for initialization
	void Awake () {
		instance = this;
		unityVersion = GetUnityVersion();
		// Update stays off unless setup finishes, so the early returns below also stop fullscreen
		// polling.
		enabled = false;
		
		// An early return leaves unsupportedTypes empty, so IsSupported counts every effect as
		// supported.
		if (HackSettings.alwaysAllowImageEffects) {
			return;
		}
		
		if (HackSettings.requireSupportedCardForImageEffects && HackSettings.graphicsDeviceSupported) {
			return;
		}
	
		
		// The listed effects' types make up the rejection list that IsSupported checks.
		unsupportedTypes = new List<Type>();
		
		foreach (var e in unsupportedEffects) {
			unsupportedTypes.Add(e.GetType());
			
			if (!IsSupported(e.GetType())) {
				// Goes through SetEnabled, so false is stored as the requested state and stays in
				// effectStatus.
				SetEnabled(e, false);
			}
		}
		
		enabled = true;
	}
	
	public static void SetEnabled(MonoBehaviour behaviour, bool value) {
		// Add followed by assignment keeps one entry per behaviour, with the latest value winning.
		if (!effectStatus.ContainsKey(behaviour)) {
			effectStatus.Add(behaviour, value);
		}
		
		effectStatus[behaviour] = value;
		// Without an instance, the value is only recorded and is applied on a later UpdateEnabled.
		if (instance != null) {
			instance.UpdateEnabled();
		}
	}
	
	void UpdateEnabled () {
		foreach (var k in effectStatus) {
			var value = k.Value;
			if (!IsSupported(k.Key.GetType())) {
				// A supported behaviour takes its requested value; an unsupported one is always
				// turned off.
				value = false;
			}
			k.Key.enabled = value;
		}
	}
	
	void Update () {
		// Re-evaluates only when fullscreen mode changes, since IsSupported depends on it.
		if (wasFullscreen != Screen.fullScreen) {
			UpdateEnabled();
		}
		wasFullscreen = Screen.fullScreen;
	}
	
	void OnDestroy () {
		// The dictionary is static, so clearing it here keeps this object's behaviours from
		// outliving it.
		effectStatus.Clear();
	}
	
	/// <summary>
	/// Keeps only the digit characters and puts the decimal point after the first digit. For
	/// example, "1.2.3" gives "123", and 123 / 10^2 = 1.23.
	/// </summary>
	float GetUnityVersion() {
		var s = "";
		var uversion = Application.unityVersion;
		
		foreach (var c in uversion) {
			int x;
			if (int.TryParse(c.ToString(), out x)) {
				s += x;
			}
		}
		
		return (int.Parse(s)) / Mathf.Pow(10f, s.Length - 1);
	}

	public static bool IsSupported(Type type) {
		if (instance.supportedWhenFullscreen && Screen.fullScreen) {
			return true;
		}
		
		// Any platform not in unsupportedPlatforms counts as supported for every type, so the type
		// list applies only on listed platforms outside the version range.
		if (IsSupportedPlatform() || IsSupportedVersion()) {
			return true;
		}
	
		foreach (var t in instance.unsupportedTypes) {
			if (t == type) {
				return false;
			}
		}
		
		return true;
	}
	
	public static bool IsSupported<T>() {
		return IsSupported(typeof(T));
	}
	
	/// <returns> true if supported </returns>
	static bool IsSupportedVersion() {
		// if supported under
		if (instance.unityVersion < instance.supportedUnder) {
			// With the default supportedUnder of -1, this branch never passes for a positive
			// version.
			return true;
		}
		
		// A supportedOver of zero or less turns this check off; for example, supportedOver 1.2
		// accepts version 1.23.
		if (instance.supportedOver > 0f && instance.unityVersion >= instance.supportedOver) {
			return true;
		}
		
		return false;
	}
	
	/// <returns> true if supported </returns>
	static bool IsSupportedPlatform() {
		foreach (var platform in instance.unsupportedPlatforms) {
			if (platform == Application.platform) {
				return false;
			}
		}
		return true;
	}
}
