using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The HUD layout: Element2D rectangles looked up by identifier, in screen pixels with the origin
/// at the top left, scaled from a design resolution. The scene's Master2D is found by its tag
/// "Master2D"; its elements are those on objects tagged "Element2D", those below it, and those
/// added in code. Subscribers get the message "OnResolutionChanged" when the screen size changes.
/// </summary>
public class Master2D : MonoBehaviour
{
	/// <summary>
	/// The resolution the elements' design rectangles are authored in.
	/// </summary>
	public int designWidth = 960;
	public int designHeight = 600;

	static Master2D current;
	static int lookupFailedFrame = -1;
	static readonly List<MonoBehaviour> resolutionSubscribers = new List<MonoBehaviour>();

	readonly Dictionary<string, Element2D> elements = new Dictionary<string, Element2D>();
	readonly HashSet<string> missing = new HashSet<string>();
	int screenWidth;
	int screenHeight;

	/// <summary>
	/// The whole screen, (0, 0, Screen.width, Screen.height).
	/// </summary>
	public static Rect screenRect
	{
		get { return new Rect(0, 0, Screen.width, Screen.height); }
	}

	/// <summary>
	/// The scene's Master2D, looked up again after a level load; null (searched once a frame) when
	/// there is none.
	/// </summary>
	static Master2D instance
	{
		get
		{
			if (current == null && lookupFailedFrame != Time.frameCount)
			{
				current = Hierarchy.GetComponentWithTag<Master2D>();
				if (current == null)
				{
					lookupFailedFrame = Time.frameCount;
				}
			}
			return current;
		}
	}

	void Awake()
	{
		if (current == null)
		{
			current = this;
		}
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		Collect();
	}

	/// <summary>
	/// Watches the screen size; rectangles follow it by themselves, subscribers are told.
	/// </summary>
	void Update()
	{
		if (Screen.width != screenWidth || Screen.height != screenHeight)
		{
			screenWidth = Screen.width;
			screenHeight = Screen.height;
			SendResolutionChanged();
		}
	}

	/// <summary>
	/// The element's rectangle in screen pixels; an empty rectangle for an unknown identifier.
	/// </summary>
	public static Rect Rectangle(string id)
	{
		Element2D element = Find(id);
		return element != null ? element.rect : new Rect();
	}

	/// <summary>
	/// One cell of the element's grid of columns and rows, counted from the top left.
	/// </summary>
	public static Rect Rectangle(string id, int column, int row)
	{
		Element2D element = Find(id);
		if (element == null)
		{
			return new Rect();
		}
		Rect r = element.rect;
		float width = r.width / Mathf.Max(element.columns, 1);
		float height = r.height / Mathf.Max(element.rows, 1);
		return new Rect(r.x + column * width, r.y + row * height, width, height);
	}

	/// <summary>
	/// One column of the element's grid, the element's full height.
	/// </summary>
	public static Rect RectangleColumn(string id, int column)
	{
		Element2D element = Find(id);
		if (element == null)
		{
			return new Rect();
		}
		Rect r = element.rect;
		float width = r.width / Mathf.Max(element.columns, 1);
		return new Rect(r.x + column * width, r.y, width, r.height);
	}

	/// <summary>
	/// One row of the element's grid, the element's full width.
	/// </summary>
	public static Rect RectangleRow(string id, int row)
	{
		Element2D element = Find(id);
		if (element == null)
		{
			return new Rect();
		}
		Rect r = element.rect;
		float height = r.height / Mathf.Max(element.rows, 1);
		return new Rect(r.x, r.y + row * height, r.width, height);
	}

	/// <summary>
	/// The number of columns of the element's grid; 0 for an unknown identifier.
	/// </summary>
	public static int GetColumnCount(string id)
	{
		Element2D element = Find(id);
		return element != null ? Mathf.Max(element.columns, 1) : 0;
	}

	/// <summary>
	/// The element with this identifier, or null.
	/// </summary>
	public static Element2D GetElement2D(string id)
	{
		return Find(id);
	}

	/// <summary>
	/// Draws the element from OnGUI in its style: the image stretched over the rectangle or tiled
	/// at its own pixel size, as a label or in a box; the identifier style shows the identifier in a
	/// box, to check a layout. Nothing is drawn for an element without an image.
	/// </summary>
	public static void Image(string id)
	{
		Element2D element = Find(id);
		if (element == null)
		{
			return;
		}
		Rect r = element.rect;
		if (element.style == StyleType.identifier)
		{
			GUI.Box(r, element.identifier);
			return;
		}
		if (element.image == null)
		{
			return;
		}
		switch (element.style)
		{
			case StyleType.label:
				GUI.Label(r, element.image);
				break;
			case StyleType.box:
			case StyleType.button:
			case StyleType.toggle:
			case StyleType.textField:
			case StyleType.textArea:
				GUI.Box(r, element.image);
				break;
			case StyleType.image:
			default:
				if (element.wrap == StyleWrap.repeat)
				{
					Rect tiles = new Rect(0, 0, r.width / Mathf.Max(element.image.width, 1), r.height / Mathf.Max(element.image.height, 1));
					GUI.DrawTextureWithTexCoords(r, element.image, tiles);
				}
				else
				{
					GUI.DrawTexture(r, element.image);
				}
				break;
		}
	}

	/// <summary>
	/// A label drawn in the outline colour at the four diagonal offsets, then in the style's own
	/// colour on top. The style's colour is left as it was.
	/// </summary>
	public static void TextWithOutline(Rect r, string text, GUIStyle style, Color outlineColor, Vector2 outlineOffset)
	{
		Color textColor = style.normal.textColor;
		style.normal.textColor = outlineColor;
		for (int x = -1; x <= 1; x += 2)
		{
			for (int y = -1; y <= 1; y += 2)
			{
				GUI.Label(new Rect(r.x + x * outlineOffset.x, r.y + y * outlineOffset.y, r.width, r.height), text, style);
			}
		}
		style.normal.textColor = textColor;
		GUI.Label(r, text, style);
	}

	/// <summary>
	/// The subscriber's object gets "OnResolutionChanged" after each change of the screen size.
	/// </summary>
	public static void SubscribeToResolutionUpdates(MonoBehaviour subscriber)
	{
		// Subscribers destroyed without unsubscribing are dropped here and before each message.
		resolutionSubscribers.RemoveAll(s => s == null);
		if (subscriber != null && !resolutionSubscribers.Exists(s => ReferenceEquals(s, subscriber)))
		{
			resolutionSubscribers.Add(subscriber);
		}
	}

	public static void UnsubscribeFromResolutionUpdates(MonoBehaviour subscriber)
	{
		// By reference: a destroyed subscriber compares equal to every other destroyed object.
		resolutionSubscribers.RemoveAll(s => ReferenceEquals(s, subscriber));
	}

	/// <summary>
	/// Adds an element made in code. An element made inside another element takes over that
	/// element's anchor, aspect and pivot, so it keeps its place relative to it on any screen size;
	/// its rectangle on the current screen stays as it was set.
	/// </summary>
	public void AddElement2D(Element2D element)
	{
		Rect placed = element.rect;
		element.AttachTo(this);
		Transform parent = element.transform.parent;
		Element2D outer = parent != null ? parent.GetComponentInParent<Element2D>() : null;
		if (outer != null)
		{
			element.FollowLayoutOf(outer);
		}
		element.rect = placed;
		Add(element);
	}

	/// <summary>
	/// Adds an element that exists in the scene (called from its Awake), with its design rectangle
	/// as authored.
	/// </summary>
	internal static void Register(Element2D element)
	{
		Master2D master = instance;
		if (master != null)
		{
			master.Add(element);
		}
	}

	void Add(Element2D element)
	{
		if (string.IsNullOrEmpty(element.identifier))
		{
			return;
		}
		element.AttachTo(this);
		elements[element.identifier] = element;
		missing.Remove(element.identifier);
	}

	/// <summary>
	/// Gathers the elements on objects tagged "Element2D" and those below this object.
	/// </summary>
	void Collect()
	{
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Element2D"))
		{
			foreach (Element2D element in go.GetComponents<Element2D>())
			{
				Add(element);
			}
		}
		foreach (Element2D element in GetComponentsInChildren<Element2D>(true))
		{
			Add(element);
		}
	}

	static Element2D Find(string id)
	{
		if (string.IsNullOrEmpty(id))
		{
			return null;
		}
		Master2D master = instance;
		return master != null ? master.Lookup(id) : null;
	}

	/// <summary>
	/// The element by identifier. An unknown identifier makes one search of the scene, then a
	/// warning, and is not searched for again until an element with it is added.
	/// </summary>
	Element2D Lookup(string id)
	{
		Element2D element;
		if (elements.TryGetValue(id, out element) && element != null)
		{
			return element;
		}
		if (missing.Contains(id))
		{
			return null;
		}
		elements.Remove(id);
		Collect();
		if (elements.TryGetValue(id, out element) && element != null)
		{
			return element;
		}
		elements.Remove(id);
		missing.Add(id);
		Debug.LogWarning("Master2D: there is no Element2D with the identifier " + id);
		return null;
	}

	/// <summary>
	/// Sends "OnResolutionChanged" once to each subscribed object; destroyed subscribers are dropped.
	/// </summary>
	static void SendResolutionChanged()
	{
		resolutionSubscribers.RemoveAll(s => s == null);
		List<GameObject> told = new List<GameObject>();
		foreach (MonoBehaviour subscriber in resolutionSubscribers.ToArray())
		{
			if (subscriber == null || told.Contains(subscriber.gameObject))
			{
				continue;
			}
			told.Add(subscriber.gameObject);
			subscriber.SendMessage("OnResolutionChanged", SendMessageOptions.DontRequireReceiver);
		}
	}
}
