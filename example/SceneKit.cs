using System.Collections.Generic;
using System.Linq;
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

		/// <summary>A HUD button sized round its translated text (elements ID_BUTTON and ID_TEXT), with placeholder art named after it.</summary>
		public static T Tiling<T>(string name, GameObject hud, string layer, string id, string text, Font font) where T : HUDTilingButton
		{
			T b = Hud<T>(name, hud);
			b.layer = layer;
			b.selectKey = new KeyCode[0];
			b.elemBackground = id + "_BUTTON";
			b.elemText = id + "_TEXT";
			b.text = text;
			b.font = font;
			b.quality = 32;
			string art = name.ToLowerInvariant();
			b.leftTexture = Art(art + " left", 16, 64);
			b.rightTexture = Art(art + " right", 16, 64);
			b.normalBackground = Art(art, 128, 64);
			b.leftTextureHover = Art(art + " left hover", 16, 64);
			b.rightTextureHover = Art(art + " right hover", 16, 64);
			b.hoverBackground = Art(art + " hover", 128, 64);
			return b;
		}

		/// <summary>A HUD button drawn as one picture (and its hover picture) on its element.</summary>
		public static T Icon<T>(string name, GameObject hud, string layer, string element, string art) where T : HUDButton
		{
			T b = Hud<T>(name, hud);
			b.layer = layer;
			b.selectKey = new KeyCode[0];
			b.elemBackground = element;
			b.normalBackground = Art(art, 64, 64);
			b.hoverBackground = Art(art + " hover", 64, 64);
			return b;
		}

		/// <summary>The HUD's shared parts: the text generator, the button manager (Return and Space click) and the HUD layers with one layer.</summary>
		public static HUDLayers HudBase(string layer)
		{
			Add<TextGenerator>("TextGenerator", "TextGenerator");
			Add<ButtonManager>("ButtonManager", "ButtonManager").selectKeys = new List<KeyCode> { KeyCode.Return, KeyCode.Space };
			HUDLayers layers = Add<HUDLayers>("HUD", "HUD");
			layers.hudlayers = new[] { new HUDLayers.HUDLayer { id = layer } };
			return layers;
		}

		/// <summary>Adds a HUD layer, hidden until its screen fades it in.</summary>
		public static void HiddenLayer(HUDLayers layers, string id)
		{
			layers.hudlayers = layers.hudlayers.Concat(new[] { new HUDLayers.HUDLayer { id = id, startAlpha = 0 } }).ToArray();
		}

		/// <summary>A translated text on its element.</summary>
		public static T Text<T>(string name, GameObject hud, string layer, string element, string text, Font font, int quality) where T : HUDText
		{
			T t = Hud<T>(name, hud);
			t.layer = layer;
			t.element2D = element;
			t.startText = text;
			t.font = font;
			t.quality = quality;
			return t;
		}

		/// <summary>A progress bar on its element, empty until its owner fills it.</summary>
		public static T Bar<T>(string name, GameObject hud, string layer, string element, string art) where T : HUDBar
		{
			T bar = Hud<T>(name, hud);
			bar.layer = layer;
			bar.element2D = element;
			bar.foreground = Art(art, 256, 16);
			bar.mask = Art(art + " mask", 256, 16);
			bar.startProgress = 0;
			return bar;
		}
	}
}
