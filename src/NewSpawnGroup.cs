/*
 * Collects this object's direct children as spawn points on Awake and hands them out at random
 * without repeats. When every point has been used, the pool refills from the full list.
 * GetFreePosition can prefer points outside the main camera's view, and falls back to any free
 * point when none qualify. Editor gizmos draw each child as two spheres with two short forward
 * lines, faint normally and at full color when selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewSpawnGroup : MonoBehaviour
{
	private Camera _cam;
	/// <summary>
	/// Caches Camera.main on first use; while that lookup returns null it is repeated on each
	/// access.
	/// </summary>
	private Camera cam { get { return (_cam == null) ? (_cam = Camera.main) : _cam; } }
	
	private List<Transform> _points = new List<Transform>();
	public List<Transform> points {
		get { return _points; }	
	}
	/// <summary>
	/// Points not yet handed out in the current round; null until the first request.
	/// </summary>
	private List<Transform> _freePoints;

	public Color color;
	
	// Use this for initialization
	void Awake ()
	{
		GetPoints();
	}
	
	void GetPoints()
	{
		foreach (Transform t in transform) {
			_points.Add(t);	
		}
	}
	
	public SpawnPoint GetFreePosition()
	{
		return GetFreePosition(false);
	}
	
	public SpawnPoint GetFreePosition(bool outsideCamera)
	{
		// Refilling only when empty starts a new round once every point has been returned; with no
		// children the refilled list stays empty.
		if (_freePoints == null || _freePoints.Count == 0) {
			// get list of points
			_freePoints = new List<Transform>();
			foreach (Transform p in _points) {
				_freePoints.Add(p);	
			}
		}
		
		if (outsideCamera) {
			var outsideCamPoints = new List<Transform>();
			foreach (Transform p in _freePoints) {
				var screenPos = cam.WorldToViewportPoint(p.position);
				// Viewport x or y outside 0..1, or z below zero (behind the camera), counts as off
				// screen; e.g. (1.2, 0.5, 10) and (0.5, 0.5, -3) both qualify.
				if (screenPos.x < 0 || screenPos.x > 1 || screenPos.y < 0 || screenPos.y > 1 || screenPos.z < 0) {
					outsideCamPoints.Add(p);	
				}
			}
			
			if (outsideCamPoints.Count>0) {
				Transform outside = Arrays.PickRandom(outsideCamPoints);
				_freePoints.Remove(outside);
				return new SpawnPoint(outside);
			}
		}
		
		return new SpawnPoint(Arrays.PickRandomAndRemove(_freePoints));
	}
	
	void OnDrawGizmosSelected ()
	{
		DrawGizmos(color);
	}
	
	void OnDrawGizmos ()
	{
		var col = new Color(color.r, color.g, color.b, color.a*0.1f);
		DrawGizmos(col);
	}
	
	void DrawGizmos(Color c)
	{
		foreach (Transform p in transform) {
			if (p == null) continue;
			
			Gizmos.color = new Color(1, 1, 1, c.a);
			var pos = p.position + Vector3.up * 1.3f + p.right * 0.1f + p.forward * 0.2f;
			Gizmos.DrawLine (pos, pos + p.forward * 0.5f);
			pos -= p.right * 0.2f;
			Gizmos.DrawLine (pos, pos + p.forward * 0.5f);
			
			Gizmos.color = c;
			Gizmos.DrawSphere(p.position + Vector3.up * 1.3f, 0.3f);
			Gizmos.DrawSphere(p.position + Vector3.up * 0.5f, 0.5f);
		}
	}
}
