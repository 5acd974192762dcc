using UnityEngine;

/// <summary>
/// One named rectangle of the HUD layout, authored in pixels of the Master2D's design resolution
/// (origin top left) and placed on the actual screen by its anchor, aspect and pivot settings. The
/// element may be split into a grid of columns and rows, and may carry an image for Master2D.Image.
/// </summary>
public class Element2D : MonoBehaviour
{
	public string identifier;

	/// <summary>
	/// The rectangle in design pixels, origin top left.
	/// </summary>
	public Rect designRect;

	/// <summary>
	/// The point of the screen the element keeps its distance to, e.g. LowerRight keeps a
	/// bottom-right element in the corner on any screen size.
	/// </summary>
	public AnchorExt anchor = AnchorExt.UpperLeft;

	/// <summary>
	/// How the element's size follows the screen.
	/// </summary>
	public AspectType aspect = AspectType.scaleWithResolution;

	/// <summary>
	/// none: the whole element scales about the screen's anchor point. fixedAlign: the element's own
	/// anchor point (its centre for MiddleCenter) keeps its relative place on the screen and the size
	/// scales about it. freeAlign: as fixedAlign, about freePivot.
	/// </summary>
	public PivotType pivot = PivotType.none;

	/// <summary>
	/// Pivot for freeAlign, as a fraction of the element from its top-left corner.
	/// </summary>
	public Vector2 freePivot = new Vector2(0.5f, 0.5f);

	public int columns = 1;
	public int rows = 1;

	/// <summary>
	/// What Master2D.Image draws, in the given style; repeat tiles the image at its pixel size.
	/// </summary>
	public Texture2D image;
	public StyleType style = StyleType.image;
	public StyleWrap wrap = StyleWrap.clamp;

	Master2D master;

	/// <summary>
	/// The rectangle in screen pixels, origin top left. Setting it stores the matching design
	/// rectangle, so the element keeps following the screen size afterwards.
	/// </summary>
	public Rect rect
	{
		get
		{
			Vector2 design = designSize;
			Vector2 screen = screenSize;
			Vector2 scale = SizeScale(design, screen);
			Vector2 anchorAt = AnchorFraction();
			Vector2 pivotAt = PivotFraction();
			return new Rect(
				ToScreen(designRect.x, designRect.width, design.x, screen.x, scale.x, anchorAt.x, pivotAt.x),
				ToScreen(designRect.y, designRect.height, design.y, screen.y, scale.y, anchorAt.y, pivotAt.y),
				designRect.width * scale.x,
				designRect.height * scale.y);
		}
		set
		{
			Vector2 design = designSize;
			Vector2 screen = screenSize;
			Vector2 scale = SizeScale(design, screen);
			Vector2 anchorAt = AnchorFraction();
			Vector2 pivotAt = PivotFraction();
			float width = value.width / scale.x;
			float height = value.height / scale.y;
			designRect = new Rect(
				ToDesign(value.x, value.width, width, design.x, screen.x, scale.x, anchorAt.x, pivotAt.x),
				ToDesign(value.y, value.height, height, design.y, screen.y, scale.y, anchorAt.y, pivotAt.y),
				width,
				height);
		}
	}

	/// <summary>
	/// Elements placed in a scene or prefab join the layout as soon as they exist; elements made in
	/// code get their identifier later and are added with Master2D.AddElement2D.
	/// </summary>
	void Awake()
	{
		if (!string.IsNullOrEmpty(identifier))
		{
			Master2D.Register(this);
		}
	}

	/// <summary>
	/// Called by the Master2D that holds this element; its design resolution is used from then on.
	/// </summary>
	internal void AttachTo(Master2D owner)
	{
		master = owner;
	}

	/// <summary>
	/// Takes over another element's anchor, aspect and pivot, keeping the current screen rectangle,
	/// so an element made inside another one scales along with it.
	/// </summary>
	internal void FollowLayoutOf(Element2D other)
	{
		Rect current = rect;
		anchor = other.anchor;
		aspect = other.aspect;
		pivot = other.pivot;
		freePivot = other.freePivot;
		rect = current;
	}

	/// <summary>
	/// The master's design resolution; without a master the screen is the design.
	/// </summary>
	Vector2 designSize
	{
		get
		{
			if (master == null)
			{
				return screenSize;
			}
			return new Vector2(Mathf.Max(master.designWidth, 1), Mathf.Max(master.designHeight, 1));
		}
	}

	/// <summary>
	/// The screen size, at least one pixel each way.
	/// </summary>
	static Vector2 screenSize
	{
		get { return new Vector2(Mathf.Max(Screen.width, 1), Mathf.Max(Screen.height, 1)); }
	}

	/// <summary>
	/// Screen pixels per design pixel along each axis.
	/// </summary>
	Vector2 SizeScale(Vector2 design, Vector2 screen)
	{
		float x = screen.x / design.x;
		float y = screen.y / design.y;
		switch (aspect)
		{
			case AspectType.keepPixelSize:
				return new Vector2(1f, 1f);
			case AspectType.scaleHeight:
				return new Vector2(y, y);
			case AspectType.scaleWidth:
				return new Vector2(x, x);
			case AspectType.scaleHeightOnly:
				return new Vector2(1f, y);
			case AspectType.scaleWidthOnly:
				return new Vector2(x, 1f);
			case AspectType.scaleSmart:
				float fit = Mathf.Min(x, y);
				return new Vector2(fit, fit);
			case AspectType.scaleWithResolution:
			default:
				return new Vector2(x, y);
		}
	}

	/// <summary>
	/// The anchor as a fraction of the screen from the top left: 0, 0.5 or 1 on each axis.
	/// </summary>
	Vector2 AnchorFraction()
	{
		int index = (int)anchor;
		return new Vector2((index % 3) * 0.5f, (index / 3) * 0.5f);
	}

	/// <summary>
	/// The pivot as a fraction of the element, or -1 for none.
	/// </summary>
	Vector2 PivotFraction()
	{
		switch (pivot)
		{
			case PivotType.fixedAlign:
				return AnchorFraction();
			case PivotType.freeAlign:
				return freePivot;
			case PivotType.none:
			default:
				return new Vector2(-1f, -1f);
		}
	}

	/// <summary>
	/// One axis of the placement: the start of a span of the given design size on the screen.
	/// </summary>
	static float ToScreen(float start, float length, float design, float screen, float scale, float anchor, float pivot)
	{
		if (pivot < 0f)
		{
			return anchor * screen + (start - anchor * design) * scale;
		}
		float pivotOnScreen = (start + pivot * length) / design * screen;
		return pivotOnScreen - pivot * length * scale;
	}

	/// <summary>
	/// The inverse of ToScreen: the design start of a span placed on the screen.
	/// </summary>
	static float ToDesign(float start, float screenLength, float designLength, float design, float screen, float scale, float anchor, float pivot)
	{
		if (pivot < 0f)
		{
			return anchor * design + (start - anchor * screen) / scale;
		}
		float pivotInDesign = (start + pivot * screenLength) / screen * design;
		return pivotInDesign - pivot * designLength;
	}
}
