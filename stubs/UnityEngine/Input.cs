// Part of the stand-in for the Unity engine: Input, a device that the host feeds (held keys, buttons, axes, mouse).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	/// <summary>Reads what the host holds this frame: a held name is a pressed key or button, a value set on a name is an axis.</summary>
	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		static readonly HashSet<string> before = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		static readonly HashSet<string> thisFrame = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		static readonly HashSet<string> lastFrame = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, float> axesThisFrame = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);

		/// <summary>The mouse in screen pixels, origin bottom-left as the engine has it.</summary>
		public static Vector3 mousePosition { get; internal set; }

		internal static void Hold(string name, bool down)
		{
			int eq = name.IndexOf('=');
			if (eq > 0)
			{
				string axis = name.Substring(0, eq);
				if (down)
					axes[axis] = float.Parse(name.Substring(eq + 1), System.Globalization.CultureInfo.InvariantCulture);
				else
					axes.Remove(axis);
				return;
			}
			if (down)
				held.Add(name);
			else
			{
				held.Remove(name);
				axes.Remove(name);
			}
		}

		internal static void ReleaseAll()
		{
			held.Clear();
			axes.Clear();
		}

		internal static void BeginFrame()
		{
			lastFrame.Clear();
			lastFrame.UnionWith(before);
			thisFrame.Clear();
			thisFrame.UnionWith(held);
			axesThisFrame.Clear();
			foreach (var a in axes)
				axesThisFrame[a.Key] = a.Value;
		}

		internal static void EndFrame()
		{
			before.Clear();
			before.UnionWith(thisFrame);
		}

		internal static void Reset()
		{
			held.Clear();
			before.Clear();
			thisFrame.Clear();
			lastFrame.Clear();
			axes.Clear();
			axesThisFrame.Clear();
			mousePosition = Vector3.zero;
		}

		static string Name(KeyCode key)
		{
			return key.ToString();
		}

		static bool Is(string name) { return thisFrame.Contains(name); }
		static bool Down(string name) { return thisFrame.Contains(name) && !lastFrame.Contains(name); }
		static bool Up(string name) { return !thisFrame.Contains(name) && lastFrame.Contains(name); }

		public static bool GetKey(KeyCode key) { return Is(Name(key)); }
		public static bool GetKeyDown(KeyCode key) { return Down(Name(key)); }
		public static bool GetKeyUp(KeyCode key) { return Up(Name(key)); }
		/// <summary>
		/// Unknown names simply read false; Unity throws an ArgumentException for a key name it
		/// does not know.
		/// </summary>
		public static bool GetKey(string name) { return Is(name); }
		public static bool GetKeyDown(string name) { return Down(name); }
		public static bool GetKeyUp(string name) { return Up(name); }
		public static bool GetButton(string name) { return Is(name); }
		public static bool GetButtonDown(string name) { return Down(name); }
		public static bool GetButtonUp(string name) { return Up(name); }
		public static bool GetMouseButton(int button) { return Is("Mouse" + button); }
		public static bool GetMouseButtonDown(int button) { return Down("Mouse" + button); }
		public static bool GetMouseButtonUp(int button) { return Up("Mouse" + button); }

		public static bool anyKey
		{
			get { return thisFrame.Count > 0; }
		}

		public static bool anyKeyDown
		{
			get { return thisFrame.Any(n => !lastFrame.Contains(n)); }
		}

		public static float GetAxis(string axisName)
		{
			float v;
			// The fed value comes back at once, only clamped; Unity smooths keyboard axes and
			// throws for an axis not set up.
			return axesThisFrame.TryGetValue(axisName, out v) ? Mathf.Clamp(v, -1f, 1f) : 0f;
		}

		public static float GetAxisRaw(string axisName)
		{
			float v = GetAxis(axisName);
			// Snaps to -1, 0 or 1, so 0.3 reads 1, where Unity returns a joystick's raw fraction.
			return v > 0f ? 1f : v < 0f ? -1f : 0f;
		}
	}
}
