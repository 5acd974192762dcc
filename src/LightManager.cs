using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Culls the scene's managed lights by distance, found by the tag "LightManager". Every frame each
/// subscribed light is shown when the camera is within its cullDistance and hidden otherwise; the
/// requests are made again each frame because a light drops them while it fades.
/// </summary>
public class LightManager : MonoBehaviour
{
	List<ManagedLight> lights = new List<ManagedLight>();

	Transform camTrans;

	/// <summary>
	/// Subscribing a light twice keeps one entry.
	/// </summary>
	public void Subscribe(ManagedLight light)
	{
		if (light != null)
		{
			lights.AddUnique(light);
		}
	}

	/// <summary>
	/// Does nothing for a light that is not subscribed, so a light may unsubscribe more than once.
	/// </summary>
	public void Unsubscribe(ManagedLight light)
	{
		lights.Remove(light);
	}

	void Update()
	{
		if (camTrans == null)
		{
			GameObject cameraGroup = GameObject.FindWithTag("CameraSystem");
			Camera cam = cameraGroup ? cameraGroup.GetComponentInChildren<Camera>() : null;
			if (cam == null)
			{
				return;
			}
			camTrans = cam.transform;
		}

		lights.RemoveAll(l => l == null);
		Vector3 camPos = camTrans.position;
		foreach (ManagedLight light in lights)
		{
			if ((light.trans.position - camPos).sqrMagnitude <= light.cullDistance * light.cullDistance)
			{
				light.Show();
			}
			else
			{
				light.Hide();
			}
		}
	}
}
