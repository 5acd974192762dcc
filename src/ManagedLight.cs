/*
 * Fades a Light in or out on request and registers itself with a LightManager, found by tag, on
 * Start; it unregisters in OnSafeDestroy. Show and Hide ramp intensity to 1 or 0 over 0.7 s. The
 * light is enabled before a fade-in and disabled after a fade-out. Scene lookups are made lazily
 * and cached.
 */
using UnityEngine;
using System.Collections;

public class ManagedLight : MonoBehaviour 
{
	Transform _camTrans;
	
	Transform camTrans
	{
		get
		{
			// If no object is tagged CameraSystem, the cache stays empty and the search runs again
			// on every access.
			if (_camTrans == null)
			{
				GameObject cameraGroup = GameObject.FindWithTag("CameraSystem");
                if (cameraGroup)
                {
                    _camTrans = cameraGroup.GetComponentInChildren<Camera>().transform;
                }
			}
			return _camTrans;
		}
	}
	
	Transform _trans;
	public Transform trans
	{
		get
		{
			if (_trans == null)
			{
				_trans = transform;
			}
			return _trans;
		}
	}
	
	float sqrCull;
	
	public float cullDistance = 20;
	
	Light _light;
	Light light
	{
		get
		{
			if (_light == null)
			{
				_light = GetComponent<Light>();
			}
			return _light;
		}
	}
	
	LightManager _lManager;
	LightManager lManager
	{
		get
		{
			if (_lManager == null)
			{
				GameObject gob = GameObject.FindGameObjectWithTag("LightManager");
				_lManager = gob.GetComponent<LightManager>();
			}
			return _lManager;
		}
	}
	
	void Start()
	{
		lManager.Subscribe(this); 
	}
	
	bool fading;
	
	public void Show()
	{
		// Requests made while a fade runs are dropped, not queued: a Hide during a fade-in is
		// ignored.
		if (fading || light.enabled)
		{
			return;	
		}
		
		StartCoroutine("Fade", 1f);
	}
	
	public void Hide()
	{
		if (fading || !light.enabled)
		{
			return;	
		}
		StartCoroutine("Fade", 0f);
	}
	
	IEnumerator Fade(float targetIntensity)
	{
		if (targetIntensity == 1)
		{
			light.enabled = true;
		}
		
		fading = true;
		
		// Fades from the current intensity, so a light at 0.4 fading in goes from 0.4 to 1.
		float orig = light.intensity;
		float dest = targetIntensity;
		
		Timer fadeTimer = new Timer(0.7f);
		while (fadeTimer)
		{
			light.intensity = Mathf.Lerp(orig, dest, fadeTimer.progress);
			yield return null;
		}
		light.intensity = dest;
		
		if (targetIntensity == 0)
		{
			light.enabled = false;
		}
		else if (targetIntensity == 1)
		{
			light.enabled = true;
		}
		
		fading = false;
	}
	
	void OnSafeDestroy()
	{
		Unsubscribe();
	}
	
	public void Unsubscribe()
	{
		lManager.Unsubscribe(this); 
	}
}
