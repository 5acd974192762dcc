using UnityEngine;

namespace Example
{
	/// <summary>Small builders for the shapes the scenes repeat: tagged singletons, HUD objects, layout elements, placeholder art.</summary>
	static class SceneKit
	{
		/// <summary>The Unity layer the HUD camera draws; HUD objects (and the icons they make) live on it.</summary>
		public const int HudLayer = 8;

		/// <summary>A new object holding one T, tagged when a tag is given (Hierarchy.GetComponentWithTag finds it by the type's name).</summary>
		public static T Add<T>(string name, string tag = null) where T : Component
		{
			var go = new GameObject(name);
			if (tag != null)
				go.tag = tag;
			return go.AddComponent<T>();
		}

		/// <summary>A HUD object holding one T, on the HUD layer, below parent.</summary>
		public static T Hud<T>(string name, GameObject parent) where T : Component
		{
			var go = new GameObject(name) { layer = HudLayer };
			go.transform.parent = parent.transform;
			return go.AddComponent<T>();
		}

		/// <summary>A layout element of the Master2D: its identifier and its rectangle in design pixels (origin top left).</summary>
		public static Element2D Element(Master2D master, string id, float x, float y, float width, float height)
		{
			var go = new GameObject("Element2D: " + id) { tag = "Element2D" };
			go.transform.parent = master.transform;
			Element2D element = go.AddComponent<Element2D>();
			element.identifier = id;
			element.designRect = new Rect(x, y, width, height);
			return element;
		}

		/// <summary>Blank placeholder art, named after what it shows.</summary>
		public static Texture2D Art(string name, int width, int height)
		{
			return new Texture2D(width, height) { name = name };
		}

		/// <summary>An orthographic camera that draws only the HUD layer over the scene, with the icon layer that places the HUD icons before it.</summary>
		public static Camera HudCamera()
		{
			Camera cam = Add<Camera>("HUD Camera");
			cam.orthographic = true;
			cam.clearFlags = CameraClearFlags.Depth;
			cam.cullingMask = 1 << HudLayer;
			cam.depth = 10;
			cam.gameObject.AddComponent<HUDIconLayer>();
			return cam;
		}
	}
}
