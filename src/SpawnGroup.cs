/*
 * Scene component holding a set of spawn Transforms; SpawnManager asks it for a spawn point drawn
 * from a free list that is refilled from all configured points once it runs dry, and editor gizmos
 * show each point's position and facing in the group color.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Waves and Spawning/Spawn Group")]
public class SpawnGroup : MonoBehaviour
{
	[HideInInspector] public List<Transform> _points;
	List<Transform> _freePoints;

	[HideInInspector] public bool foldout = false;
	[HideInInspector] public Color color;
	
	/// <summary>
	/// Lazily creates the point list so callers never receive null.
	/// </summary>
	public List<Transform> points { get { 
		if (_points == null) {
			_points = new List<Transform>();
		}
		return _points;	
	}}
	/// <summary>
	/// Refills the free list from all points whenever it is missing or empty, then hands that list
	/// to Arrays.PickRandomAndRemove and wraps the chosen Transform as a SpawnPoint.
	/// </summary>
	public SpawnPoint GetFreePosition() {
		if (_freePoints == null || _freePoints.Count == 0) {
			_freePoints = new List<Transform>();
			foreach (Transform one in this._points) {
				_freePoints.Add(one);
			}
		}
		return new SpawnPoint(Arrays.PickRandomAndRemove<Transform>(_freePoints));
	}
	
	
	public string label { get { return gameObject != null ? gameObject.name : "?"; } }
	
	public void Init() {
		// The default color components work out to about 0.81, 0.52 and 0.06.
		Init(new Color(207f/256f, 132f/256f, 15f/256f));
	}
	public void Init(Color color) {
		this.color = color;
	}
	void OnDrawGizmos() {
		if (this.points != null) {
			foreach (Transform one in points) {
				if (one != null) {
					Gizmos.color = Color.white;
					// Two white lines, offset 0.1 to either side at 1.3 up and 0.2 forward and
					// each 0.5 long along forward, show which way the point faces.
					Vector3 arrow = one.position + Vector3.up*1.3f + one.right * 0.1f + one.forward*0.2f;
					Gizmos.DrawLine(arrow, arrow + one.forward * 0.5f );
					arrow -= one.right * 0.2f; 
					Gizmos.DrawLine(arrow, arrow + one.forward * 0.5f );
					
					Gizmos.color = color;
					// Spheres of radius 0.3 at 1.3 up and 0.5 at 0.5 up mark the point in the
					// group color.
					Gizmos.DrawSphere(one.position + Vector3.up*1.3f,0.3f);
					Gizmos.DrawSphere(one.position  + Vector3.up*0.5f,0.5f);
				}
			}
		}
	}
}
