using UnityEngine;

/// <summary>
/// Individual crosshair indicator that is moved every frame to always point towards the crosshair target
/// </summary>
public class CrosshairArrow : HUDIcon
{
	/// <summary>
	/// The crosshair that owns this indicator arrow
	/// </summary>
	public Crosshair crosshair;

	/// <summary>
	/// Arrow starting rotation (so we can have multiple indicator arrows
	/// </summary>
	public float startRotation;

	private Transform _trans;
	private Transform trans
	{
		get
		{
			if(_trans == null)
			{
				_trans = transform;
			}
			
			return _trans;
		}
	}	

	void LateUpdate()
	{
		// Set rotation based on position of target relative to 
		// position of crosshair (which is targeting)
		float rotation = (startRotation + crosshair.angle) % 360;
		float rotRad = rotation * Mathf.Deg2Rad;


		float x  = crosshair.position.x;
		float y  = crosshair.position.y;

		Vector2 newPos = crosshair.position + Vector2.up * crosshair.distance;
		
		newPos.x -= x;
		newPos.y -= y;
		
		// Rotates the offset (0, distance) by rotation. At 0 the offset comes out as (0,
		// -distance), i.e. below the center in screen space.
		var newX = newPos.x * Mathf.Cos(rotRad) - newPos.y * Mathf.Sin(rotRad);
		var newY = newPos.x * Mathf.Sin(rotRad) - newPos.y * Mathf.Cos(rotRad);
		
		newPos.x = newX + x;
		newPos.y = newY + y;

		Rect arrowRect = crosshair.arrowRect;

		// Centers the rect on the point and flips y from screen coordinates to GUI coordinates.
		rectangleSettings.rect = new Rect(newPos.x - (0.5f * arrowRect.width), Screen.height - newPos.y - (0.5f * arrowRect.height), arrowRect.width, arrowRect.height);
		alpha = crosshair.arrowAlpha;
		// The arrow faces opposite its offset, so it points back toward the center.
		angle = (rotation + 180) % 360;
	}
}
