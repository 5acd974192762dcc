/*
 * Drives the camera, time and glow effects of a charged arrow shot. DoArrowCam adds a 0.5 time
 * modifier keyed by this object, copies the first CamSettings entry into the SpecialMoveCam on the
 * CameraSystem object and cross-fades to it. EndArrowCam removes the modifier and cross-fades back
 * with null. DoGlow scales the glow up over 0.4 s and shakes the camera. It then runs a 0.2 s
 * blast to triple size alongside a fade of the tint alpha, after which the renderer is hidden and
 * its colour restored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PowerArrow : MonoBehaviour 
{
	SpecialMoveCam _specialCam;
	SpecialMoveCam specialCam
	{
		get
		{
			if (_specialCam == null)
			{
				_specialCam = cameraSys.GetComponent<SpecialMoveCam>();
			}
			return _specialCam;
		}
	}
	
	[System.Serializable]
	public class CamSettings
	{
		public Vector3 cameraNormal = Vector3.right;
		public Vector3 targetOffset = new Vector3(0, 2, 0);
		public float cameraDistance = 8;
		public float fieldOfView;
	}
	
	GameObject _cameraSys;
	GameObject cameraSys
	{
		get
		{
			if(_cameraSys == null)
			{
				_cameraSys = GameObject.FindWithTag("CameraSystem");
			}
			return _cameraSys;
		}
	}
		
	CameraControl _camControl;
	public CameraControl camControl
	{
		get
		{
			if (_camControl == null)
			{
				_camControl = cameraSys.GetComponentInChildren<CameraControl>();
			}
			return _camControl;
		}
	}
	
	public GameObject glow;
	public List<CamSettings> arrowCamPos;
	
	public void DoArrowCam()
	{
		TimeManager.AddTimeModifier(this, 0.5f);
		// Only the first entry is read, so arrowCamPos needs at least one entry.
		specialCam.cameraNormal = arrowCamPos[0].cameraNormal;
		specialCam.targetOffset = arrowCamPos[0].targetOffset;
		specialCam.cameraDistance = arrowCamPos[0].cameraDistance;
		specialCam.fieldOfView = arrowCamPos[0].fieldOfView;
		camControl.CrossFade(specialCam, 1, 1);
	}
	
	public void EndArrowCam()
	{
		TimeManager.RemoveTimeModifier(this);
		camControl.CrossFade(null, 0.5f, 1);
	}
	
	/// <summary>
	/// An iterator, so the caller must pass it to StartCoroutine; calling it alone runs nothing.
	/// </summary>
	public IEnumerator DoGlow()
	{
		StartCoroutine(ChargeEffect());
		
		// Matches ChargeEffect's 0.4 s timer, so the shake and blast begin as the charge reaches
		// full size.
		yield return new WaitForSeconds(0.4f);
		
		CameraShaker camShake = cameraSys.GetComponent("CameraShaker") as CameraShaker;
		camShake.Shake(0.2f, 20, CameraShaker.shakeDuration);
		
		StartCoroutine(FadeGlow());
		StartCoroutine(GlowBlast());
	}
	
	IEnumerator ChargeEffect()
	{
		Transform glowTrans = glow.transform;
		// Read at the start, so the glow grows from zero to whatever scale it had when the charge
		// began.
		Vector3 origGlowScale = glowTrans.localScale;
		glow.renderer.enabled = true;
		
		Timer t = new Timer(0.4f);
		while(t)
		{
			glowTrans.localScale = Vector3.Lerp(Vector3.zero, origGlowScale, t.progress);
			yield return null;
		}
		// Ends at full size, so the blast and the next charge start from it.
		glowTrans.localScale = origGlowScale;
	}
	
	IEnumerator GlowBlast()
	{
		Transform glowTrans = glow.transform;
		// Because ChargeEffect ends at full size, this grows from 1x to 3x and then snaps back to
		// 1x.
		Vector3 origGlowScale = glowTrans.localScale;
		
		Timer t = new Timer(0.2f);
		while(t)
		{
			glowTrans.localScale = Vector3.Lerp(origGlowScale, origGlowScale * 3, t.progress);
			yield return null;
		}
		glowTrans.localScale = origGlowScale;
		
		yield return null;
	}
	
	IEnumerator FadeGlow()
	{
		Renderer rennie = glow.renderer;
		Color glowOrigColor = rennie.material.GetColor("_TintColor");
		
		Timer t = new Timer(0.2f);
		while(t)
		{
			// Keeps the original RGB and drives alpha from 1 to 0 with ease-out, whatever the
			// original alpha was.
			rennie.material.SetColor("_TintColor", new Color(glowOrigColor.r,glowOrigColor.g,glowOrigColor.b, Mathf.Lerp(1, 0, EasingFunction.easeOut.Ease(t.progress))));
			yield return null;
		}
		rennie.enabled = false;
		// Restored after hiding, so the next charge shows the glow at its original tint.
		rennie.material.SetColor("_TintColor", glowOrigColor);
		
		yield return null;
	}
}
