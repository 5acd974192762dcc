// Part of the stand-in for the Unity engine: Event, the GUI's view of this frame's input.
using System;
using System.Linq;

namespace UnityEngine
{
	/// <summary>The kinds of GUI event; the numbers are Unity's.</summary>
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		KeyDown = 4,
		KeyUp = 5,
		Repaint = 7,
		Layout = 8,
		/// <summary>An event a control has already handled.</summary>
		Used = 12
	}

	/// <summary>
	/// The input event the GUI is handling. OnGUI runs once a frame here, so Event.current is that frame's one event:
	/// a mouse button going up or down, else a key going down or up, else Repaint. It is null outside OnGUI.
	/// </summary>
	public sealed class Event
	{
		/// <summary>The event of the OnGUI call that is running; null outside OnGUI.</summary>
		public static Event current { get; set; }

		public EventType type { get; set; }

		/// <summary>The mouse in GUI coordinates (pixels, origin top-left).</summary>
		public Vector2 mousePosition { get; set; }

		/// <summary>Which mouse button (0 left, 1 right, 2 middle) a mouse event is about.</summary>
		public int button { get; set; }

		/// <summary>The key a key event is about; None otherwise.</summary>
		public KeyCode keyCode { get; set; }

		/// <summary>Marks the event handled: later controls see it as Used.</summary>
		public void Use()
		{
			type = EventType.Used;
		}

		/// <summary>This frame's event from the input stand-in.</summary>
		internal static Event FromInput()
		{
			Vector3 mouse = Input.mousePosition;
			var e = new Event { type = EventType.Repaint, mousePosition = new Vector2(mouse.x, Screen.height - mouse.y), keyCode = KeyCode.None };
			for (int b = 0; b < 3; b++)
			{
				if (Input.GetMouseButtonUp(b))
				{
					e.type = EventType.MouseUp;
					e.button = b;
					return e;
				}
			}
			for (int b = 0; b < 3; b++)
			{
				if (Input.GetMouseButtonDown(b))
				{
					e.type = EventType.MouseDown;
					e.button = b;
					return e;
				}
			}
			foreach (KeyCode k in keys)
			{
				if (Input.GetKeyDown(k))
				{
					e.type = EventType.KeyDown;
					e.keyCode = k;
					return e;
				}
			}
			foreach (KeyCode k in keys)
			{
				if (Input.GetKeyUp(k))
				{
					e.type = EventType.KeyUp;
					e.keyCode = k;
					return e;
				}
			}
			return e;
		}

		/// <summary>Every key but the mouse buttons, which make mouse events.</summary>
		static readonly KeyCode[] keys = ((KeyCode[])Enum.GetValues(typeof(KeyCode)))
			.Where(k => k != KeyCode.None && k != KeyCode.Mouse0 && k != KeyCode.Mouse1 && k != KeyCode.Mouse2).Distinct().ToArray();
	}
}
