/*
 * Vision contract giving a viewer's origin, facing, range, angle and layer mask, with callbacks
 * when another viewer enters or leaves its view.
 */
using UnityEngine;

public interface IEyes {
	Vector3 position { get; }
	Vector3 forward { get; }
	float viewRange { get; }
	float viewAngle { get; }
	LayerMask layerMask { get; }
	bool isActive { get; set; }
	GameObject objectRoot { get; }
	
	void OnEnterView(IEyes other);
	
	void OnExitView(IEyes other);
}
