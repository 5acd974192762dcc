/*
 * Drives a shield effect that follows a parent transform. On start it pops the sphere in, then
 * runs two endless coroutines: one spawns ShieldArc copies every pulse seconds, and one fades
 * renderer alpha while swelling the sphere back and forth. A CompleteLevel game event starts a
 * single fade and shrink, after which the object is removed through Hierarchy.SafeDestroy, whose
 * OnSafeDestroy callback drops the event subscription. Those two coroutines are started by name
 * because End stops them by those names.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Shield : MonoBehaviour
{
	[Serializable] public class MaterialSet
	{
		/// <summary>
		/// Alpha range for one renderer's _Color: Swell moves alpha between minVal and maxVal, and
		/// End moves it from maxVal down to zero.
		/// </summary>
		public Renderer renderObject;
		public float minVal;
		public float maxVal;
	}
	
	public Transform parent;
	public Transform arc;
	public float pulse = 1.0f;
	public Transform sphere;
	bool scaledIn = false;
	
	Transform _camTrans;
	Transform camTrans { get { return (_camTrans==null) ? (_camTrans=Camera.main.transform) : _camTrans; } }
	Transform _trans;
	Transform trans { get { return (_trans==null) ? (_trans=transform) : _trans; } }
	
	public List<MaterialSet> renderers;
	
	IEnumerator Start()
	{
		GameEvents.gameStateEvent.Subscribe(OnGameEvent);
		StartCoroutine("ScaleIn");
		// Swell also writes sphere.localScale, so it waits until ScaleIn sets scaledIn.
		while (!scaledIn)
			yield return null;
		
		StartCoroutine("ArcSpawner");
		StartCoroutine("Swell");
	}
	
	public void OnGameEvent(GameEventType eventType)
	{
		if (eventType == GameEventType.CompleteLevel) DoEnd();	
	}
		
	IEnumerator ScaleIn()
	{
		Vector3 sphereOrigScale = sphere.localScale;
		// Overshoot target, 0.2 larger on each axis, e.g. (1,1,1) becomes (1.2,1.2,1.2); the
		// sphere grows from zero over 0.15 s, then settles back over 0.1 s.
		Vector3 sphereMaxScale = new Vector3(sphereOrigScale.x+0.2f, sphereOrigScale.y+0.2f, sphereOrigScale.z+0.2f);
		Timer t = new Timer(0.15f);
		while (t)
		{
			sphere.localScale = Vector3.Lerp(new Vector3(0,0,0), sphereMaxScale, EasingFunction.easeOut.Ease(t.progress));
			yield return null;
		}
		Timer t2 = new Timer(0.1f);
		while (t2)
		{
			sphere.localScale = Vector3.Lerp(sphereMaxScale, sphereOrigScale, EasingFunction.easeInOut.Ease(t2.progress));
			yield return null;
		}
		sphere.localScale = sphereOrigScale;
		scaledIn = true;
	}
	
	IEnumerator ArcSpawner()
	{
		while (true) {
			GameObject go = (GameObject)Instantiate(arc.gameObject, sphere.position, UnityEngine.Random.rotation);
			go.GetComponent<ShieldArc>().parent = sphere;
			yield return new WaitForSeconds(pulse);
		}
	}
	
	IEnumerator Swell()
	{
		Vector3 fullScale = Vector3.one*1.1f;
		while (true) {
			// One cycle lasts pulse*4 seconds: the sphere shrinks from 1.1 to 1 while alpha goes
			// from max to min, then grows back while alpha rises; with pulse 1, each half takes 2
			// s.
			Timer t = new Timer(pulse*2);
			while (t) {
				foreach (MaterialSet mat in renderers)
				{
					// Renderer.material gives this renderer its own material instance, so the
					// alpha change does not reach other objects that share the asset.
					Material fadeMat = mat.renderObject.material;
					Color color = fadeMat.GetColor("_Color");
					color.a = Mathf.Lerp(mat.maxVal, mat.minVal, t.progress);
					fadeMat.SetColor("_Color", color);
				}
				sphere.localScale = Vector3.Lerp(fullScale, Vector3.one, EasingFunction.easeInOut.Ease(t.progress));
				yield return null;
			}
			sphere.localScale = Vector3.one;
			t = new Timer(pulse*2);
			while (t) {
				foreach (MaterialSet mat in renderers)
				{
					Material fadeMat = mat.renderObject.material;
					Color color = fadeMat.GetColor("_Color");
					color.a = Mathf.Lerp(mat.minVal, mat.maxVal, t.progress);
					fadeMat.SetColor("_Color", color);
				}
				sphere.localScale = Vector3.Lerp(Vector3.one, fullScale, EasingFunction.easeInOut.Ease(t.progress));
				yield return null;
			}
			sphere.localScale = fullScale;
			yield return null;
		}
	}
	
	bool ending = false;
	
	public void DoEnd()
	{
		// End sets ending in its first synchronous step, so repeated CompleteLevel events start
		// only one ending.
		if (ending) return;
		
		StartCoroutine(End());
	}
	
	IEnumerator End()
	{
		ending = true;
		StopCoroutine("Swell");
		StopCoroutine("ArcSpawner");
		
		Vector3 fullScale = transform.localScale;
		Timer t = new Timer(0.5f);
		while (t)
		{
			foreach (MaterialSet mat in renderers) {
				Material fadeMat = mat.renderObject.material;
				Color color = fadeMat.GetColor("_Color");
				color.a = Mathf.Lerp(mat.maxVal, 0.0f, t.progress);
				fadeMat.SetColor("_Color", color);
			}
			sphere.localScale = Vector3.Lerp(fullScale, Vector3.zero, EasingFunction.easeInOut.Ease(t.progress));
			yield return null;
		}
		yield return null;
		Hierarchy.SafeDestroy(gameObject);
	}		
	
	private void OnSafeDestroy()
	{
		GameEvents.gameStateEvent.Unsubscribe(OnGameEvent);	
	}
	
	void Update ()
	{
		trans.position = parent.position;
		// Keeps the shield at the parent's position and points its forward axis along the camera's
		// right, using its own current up as the up hint.
		trans.LookAt(trans.position + camTrans.rotation*Vector3.right, trans.rotation * Vector3.up);
	}
}
