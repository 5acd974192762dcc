using UnityEngine;

/// <summary>
/// Something on the navigation mesh: a character, a travel target or a waypoint. It stands for
/// its own object, keeps the polygon under its position up to date each Update (null off the
/// mesh) and is listed by NavigationMesh.GetAllNavigators while enabled. As a flock member it can
/// be pushed; pushes keep it on polygons open to it unless forceOnMesh is off.
/// </summary>
public class NavigationEntity : MonoBehaviour, INavigationEntity, IFlockMember
{
	/// <summary>
	/// How far this member keeps other flock members away.
	/// </summary>
	public float flockingInfluenceRange = 1f;

	[SerializeField]
	int _travelLayers = 1;

	[SerializeField]
	bool _forceOnMesh = true;

	[SerializeField]
	bool _canBePushed = true;

	[SerializeField]
	NavigationMesh _ownerMesh;

	Transform _trans;

	NavigationPolygon _currentPolygon;

	/// <summary>
	/// The layers this traveller moves on; a polygon blocking any of them is closed to it.
	/// </summary>
	public int travelLayers
	{
		get { return _travelLayers; }
		set { _travelLayers = value; }
	}

	/// <summary>
	/// Pushes are stopped at the edge of the polygons open to it.
	/// </summary>
	public bool forceOnMesh
	{
		get { return _forceOnMesh; }
		set { _forceOnMesh = value; }
	}

	/// <summary>
	/// Flock forces move it; external forces (such as a stun's repulse) always do.
	/// </summary>
	public bool canBePushed
	{
		get { return _canBePushed; }
		set { _canBePushed = value; }
	}

	/// <summary>
	/// The only mesh it looks for polygons on; null (the default) means every enabled mesh.
	/// </summary>
	public NavigationMesh ownerMesh
	{
		get { return _ownerMesh; }
		set { _ownerMesh = value; }
	}

	/// <summary>
	/// Takes part in flocking; switched by AI_A_Flocking.
	/// </summary>
	public bool isActive { get; set; } = true;

	/// <summary>
	/// A mark for whoever tracks reachability; the navigation itself does not read it.
	/// </summary>
	public bool isReachable { get; set; } = true;

	/// <summary>
	/// Set on death so the flock drops this member.
	/// </summary>
	public bool removeFromFlock { get; set; }

	/// <summary>
	/// The mesh of the current polygon.
	/// </summary>
	public NavigationMesh currentMesh { get; set; }

	/// <summary>
	/// The polygon under its position; setting it also sets currentMesh.
	/// </summary>
	public NavigationPolygon currentPolygon
	{
		get { return _currentPolygon; }
		set
		{
			_currentPolygon = value;
			currentMesh = value != null ? value.mesh : null;
		}
	}

	public string objectName
	{
		get { return gameObject.name; }
	}

	public GameObject connectedGameObject
	{
		get { return gameObject; }
	}

	public Transform connectedTransform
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

	/// <summary>
	/// The object's position; setting it moves the object and finds its polygon at once.
	/// </summary>
	public Vector3 position
	{
		get { return connectedTransform.position; }
		set
		{
			connectedTransform.position = value;
			UpdatePolygon();
		}
	}

	float IFlockMember.influenceRange
	{
		get { return flockingInfluenceRange; }
	}

	void OnEnable()
	{
		NavigationMesh.AddNavigator(this);
		UpdatePolygon();
	}

	void OnDisable()
	{
		NavigationMesh.RemoveNavigator(this);
	}

	protected virtual void Update()
	{
		UpdatePolygon();
	}

	/// <summary>
	/// Moved by something else (TriggeredRepositionCyclops): the polygon is found again at once.
	/// </summary>
	void OnNavmeshTeleport(Vector3 newPosition)
	{
		UpdatePolygon();
	}

	/// <summary>
	/// Moves it by this displacement now (callers pass force * deltaTime).
	/// </summary>
	public void ApplyExternalForce(Vector3 displacement)
	{
		Push(displacement);
	}

	/// <summary>
	/// A flock's displacement for this frame, applied while flocking and pushable.
	/// </summary>
	public void ApplyQueueForce(Vector3 displacement)
	{
		if (isActive && canBePushed)
		{
			Push(displacement);
		}
	}

	/// <summary>
	/// A flock's displacement for this frame, applied while flocking and pushable.
	/// </summary>
	public void ApplyRepulseForce(Vector3 displacement)
	{
		if (isActive && canBePushed)
		{
			Push(displacement);
		}
	}

	void Push(Vector3 displacement)
	{
		Vector3 target = position + displacement;
		if (forceOnMesh && currentPolygon != null)
		{
			NavigationPolygon landing = FindPolygon(target);
			if (landing == null || (landing != currentPolygon && !landing.IsAccessibleFor(this)))
			{
				// Stopped at the edge of the polygon it is on, keeping the height it was pushed to.
				Vector3 edge = currentPolygon.GetClosestPointOnEdges(target);
				target = new Vector3(edge.x, target.y, edge.z);
			}
		}
		position = target;
	}

	/// <summary>
	/// Keeps the current polygon while the position is inside it (or on its outline, if it is
	/// open to this entity), otherwise looks the polygon up, preferring open ones on a border.
	/// </summary>
	void UpdatePolygon()
	{
		Vector3 here = connectedTransform.position;
		if (currentPolygon != null)
		{
			int holds = currentPolygon.Holds(here);
			NavigationMesh mesh = currentPolygon.mesh;
			if (mesh != null && (ownerMesh == null || mesh == ownerMesh)
				&& (holds == 2 || (holds == 1 && currentPolygon.IsAccessibleFor(this))))
			{
				currentMesh = mesh;
				return;
			}
		}
		currentPolygon = FindPolygon(here);
	}

	NavigationPolygon FindPolygon(Vector3 point)
	{
		if (ownerMesh != null)
		{
			int rank;
			return ownerMesh.FindPolygon(point, this, out rank);
		}
		return NavigationMesh.FindPolygonForPoint(point, this);
	}
}
