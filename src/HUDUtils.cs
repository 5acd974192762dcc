/*
 * Builds HUD objects in code by adding a new child GameObject under the given parent. Each HUDIcon
 * overload creates that child on the parent's layer and adds a HUDIcon. CreateElement2D creates a
 * tagged child that holds an Element2D and registers it with a Master2D. The name-only overloads
 * just create the icon. The element-bound overloads also link it to a named 2D element and set its
 * depth, and the texture, blend and material variants pass lambdas to the params overload.
 */
using UnityEngine;

public static class HUDUtils {
	public static HUDIcon CreateHUDIcon(GameObject parent) {
		// The parent's own name is used as the suffix of the icon object's name.
		return CreateHUDIcon(parent, parent.name);
	}

	public static HUDIcon CreateHUDIcon(GameObject parent, string name) {
		GameObject go = new GameObject("HUDICON: " + name);
		go.layer = parent.layer;
		go.transform.parent = parent.transform;
		return go.AddComponent<HUDIcon>();
	}

	public static HUDIcon CreateHUDIcon(GameObject parent, string elem, float depth) {
		// Defaults to overlay sorting when no sorting is given.
		return CreateHUDIcon(parent, elem, depth, HUDIcon.Sorting.overlay);
	}

	public static HUDIcon CreateHUDIcon(GameObject parent, string elem, float depth, HUDIcon.Sorting sorting) {
		HUDIcon hudIcon = CreateHUDIcon(parent, elem);
		hudIcon.rectangleSettings.useElement2D = true;
		hudIcon.rectangleSettings.element2DName = elem;
		hudIcon.depth = depth;
		hudIcon.sorting = sorting;
		return hudIcon;
	}

	public static HUDIcon CreateHUDIcon(GameObject parent, string elem, float depth, Texture2D texture) {
		return CreateHUDIcon(parent, elem, depth, hudIcon => {
			hudIcon.texture = texture;
		});
	}

	public static HUDIcon CreateHUDIcon(GameObject parent, string elem, float depth, Texture2D texture, HUDIcon.BlendType blending) {
		return CreateHUDIcon(parent, elem, depth, hudIcon => {
			hudIcon.texture = texture;
			hudIcon.blending = blending;
		});
	}

	public static HUDIcon CreateHUDIcon(GameObject parent, string elem, float depth, Material material) {
		return CreateHUDIcon(parent, elem, depth, hudIcon => {
			hudIcon.overrideMaterial = material;
		});
	}

	public static HUDIcon CreateHUDIcon(GameObject parent, string elem, float depth, params System.Action<HUDIcon>[] setSettings) {
		GameObject go = new GameObject("HUDICON: " + elem);
		go.layer = parent.layer;
		go.transform.parent = parent.transform;
		// The object is kept inactive while the callbacks run, so Unity delays the new HUDIcon's
		// Awake and OnEnable until every setting has been applied.
		go.active = false;
		HUDIcon hudIcon = go.AddComponent<HUDIcon>();
		hudIcon.rectangleSettings.useElement2D = true;
		hudIcon.rectangleSettings.element2DName = elem;
		hudIcon.depth = depth;
		// Callbacks run in the order given and may overwrite the element name or depth set above;
		// with no callbacks the icon keeps its default texture and blending.
		foreach (var setSetting in setSettings) setSetting(hudIcon);
		go.active = true;
		return hudIcon;
	}

	public static Element2D CreateElement2D(Master2D master, GameObject parent, string name, string id, Rect rect) {
		GameObject go;
		Element2D element;
		go = new GameObject("Element2D: " + name);
		go.tag = "Element2D";
		go.transform.parent = parent.transform;
		element = go.AddComponent<Element2D>();
		element.identifier = id;
		element.rect = rect;
		// The element is registered only after its identifier and rect are set, so the master
		// receives it fully configured.
		master.AddElement2D(element);
		return element;
	}

}
