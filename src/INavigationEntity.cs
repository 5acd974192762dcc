/*
 * Navigation-mesh agent contract extending IAStarTraveller with a name, current polygon and mesh,
 * owner mesh, settable position, activity and reachability flags, and links to its GameObject and
 * Transform.
 */
using UnityEngine;

public interface INavigationEntity : IAStarTraveller {
	string objectName { get; }
	
	NavigationPolygon currentPolygon { get; set; }
	NavigationMesh currentMesh { get; set; }
	NavigationMesh ownerMesh { get; set; }
	Vector3 position { get; set; }
	
	bool isActive { get; set; }
	bool isReachable { get; set; }
	bool forceOnMesh { get; }
	
	GameObject connectedGameObject { get; }
	Transform connectedTransform { get; }
}
