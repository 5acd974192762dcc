using UnityEngine;

/// <summary>
/// The Master2D HUD for crosshair
/// </summary>
public class CrosshairIcon : HUDIcon
{
	/// <summary>
	/// The target of the crosshair
	/// </summary>
	public Transform target;

	/// <summary>
	/// The spinning arrow HUD element
	/// </summary>
	public string arrowElement = "CROSSHAIR";
	
	/// <summary>
	/// The rotating speed of the crosshair
	/// </summary>
	public float rotatingSpeed = 5.0f;

	public float rotationOffset = 45.0f;

	protected override void Start()
	{
		base.Start();
		// The spin starts from rotationOffset rather than 0.
		angle = rotationOffset;
	}

	public void Destroy()
	{
		Destroy(gameObject); 
	}

	/// <summary>
	/// Use late update because we need to guarantee we are moved to final position after all scene objets have moved for that frame
	/// 
	/// We can also be guaranteed that the camera hasn't moved yet (in case we're waywatch)
	/// </summary>
	void LateUpdate()
	{
		Reposition();
		// Spins continuously; the angle keeps growing and is never wrapped here.
		angle += Time.deltaTime * rotatingSpeed;
	}

	/// <summary>
	/// Repositions the arrow
	/// </summary>
	public void Reposition()
	{
		// With no target the last rect stays where it was.
		if(target != null)
		{
			Vector3 screenPoint = Camera.main.WorldToScreenPoint(target.position);
			
			Rect topRect = Master2D.Rectangle(arrowElement);
			// Centers the element on the target's screen point, with y flipped from screen
			// coordinates to GUI coordinates.
			rectangleSettings.rect = new Rect(screenPoint.x - (topRect.width * 0.5f), Screen.height - screenPoint.y - (topRect.height * 0.5f), topRect.width, topRect.height);
		}
	}
}
