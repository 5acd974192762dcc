using UnityEngine;
using System.Collections;

/// <summary>
/// HUD element for the crosshair
/// </summary>
public class Crosshair : HUDElement
{
	public string elemArrow = "CROSSHAIR_ARROW";
	public string elemMinDist = "CROSSHAIR_MINDIST";
	public string elemMaxDist = "CROSSHAIR_MAXDIST";

	public float effectDuration = 2.0f;
	public float effectRotation = 360.0f;
	public float heightOffsetPercentage = 0.1f;

	/// <summary>
	/// Who the crosshair is targeting
	/// </summary>
	/// <value>The target.</value>
	public Transform target { get; set; }

	/// <summary>
	/// The distance from the target, for chasing effect
	/// </summary>
	/// <value>The distance.</value>
	public float distance
	{
		get;
		private set;
	}

	/// <summary>
	/// The angle of rotation for the chasing crosshair
	/// </summary>
	/// <value>The angle.</value>
	public float angle
	{
		get;
		private set;
	}

	/// <summary>
	/// The alpha of the arrow HUD Element
	/// </summary>
	/// <value>The arrow alpha.</value>
	public float arrowAlpha
	{
		get;
		private set;
	}

	/// <summary>
	/// The position of the center of the crosshair inside the screen
	/// </summary>
	/// <value>The position.</value>
	public Vector2 position
	{
		get
		{
			// Requires a target and Camera.main. The result is in screen pixels with the origin at
			// the bottom left.
			Vector3 screenPos = Camera.main.WorldToScreenPoint(target.position);
			
			return new Vector2(screenPos.x, screenPos.y);
		}
	}

	public Rect arrowRect
	{
		get
		{
			return Master2D.Rectangle(elemArrow);
		}
	}

	/// <summary>
	/// Max distance from target that crosshair can travel in effect
	/// </summary>
	/// <value>The max dist.</value>
	private float maxDist
	{
		get
		{
			Rect maxDistRect = Master2D.Rectangle(elemMaxDist);
			// Half the element width, used as a radius.
			return maxDistRect.width * 0.5f;
		}
	}
	
	/// <summary>
	/// Minimum distance from target that the crosshair can travel in effect
	/// </summary>
	/// <value>The minimum dist.</value>
	private float minDist
	{
		get
		{
			Rect minDistRect = Master2D.Rectangle(elemMinDist);
			return minDistRect.width * 0.5f;
		}
	}

	public float heightOffset
	{
		get
		{
			return Master2D.Rectangle(elemArrow).height * heightOffsetPercentage;
		}
	}

	public void Destroy()
	{
		Destroy(gameObject); 
	}

	/// <summary>
	/// Restarts effect coroutine
	/// </summary>
	public void Reposition()
	{
		// Restarting by name resets the effect to maximum distance and an angle of 0.
		StopCoroutine("DoEffect");
		StartCoroutine("DoEffect");
	}
	
	/// <summary>
	/// Move the crosshair closer to target, and rotate the arrow displaying where target is
	/// </summary>
	/// <returns>The effect.</returns>
	private IEnumerator DoEffect()
	{
		// Degrees per second, e.g. 360 / 2 = 180.
		float rotSpeed = effectRotation / effectDuration;
		angle = 0;
		
		Timer t = new Timer(effectDuration);
		while(t)
		{
			// The distance shrinks from the maximum radius to the minimum over the effect's
			// duration.
			distance = Mathf.Lerp(maxDist, minDist, t.progress);
			
			angle += Time.deltaTime * rotSpeed;
			
			yield return null;
		}

		// Snap to the exact final angle, since per-frame accumulation can overshoot or fall short.
		angle = effectRotation;
	}

	/// <summary>
	/// Updates the alpha and state of the arrow
	/// </summary>
	/// <param name="alpha">Alpha.</param>
	protected override void UpdateAlpha(float alpha)
	{
		arrowAlpha = alpha;
	}
}
