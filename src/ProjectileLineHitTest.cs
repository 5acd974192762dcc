/*
 * Linecasts after movement each frame, from the object's position last frame to its current one,
 * against linecastMask, so colliders passed between frames are detected.
 */
using UnityEngine;

public class ProjectileLineHitTest : MonoBehaviour
{
	public LayerMask linecastMask;
    public bool relocateOnHit = true;

	private Vector3 prevPosition;
    
	private Transform _trans;

    public Transform trans
    {
        get
        {
            if (this._trans == null)
            {
                this._trans = this.transform;
            }

            return this._trans;
        }
    }
    
	private void Awake()
	{
		this.prevPosition = trans.position;
	}
	
	private void LateUpdate()
	{
		RaycastHit hit;
		// On a hit with relocateOnHit set, the object snaps back to the hit point, and the next
		// segment starts from there.
		if (Physics.Linecast(this.prevPosition, trans.position, out hit, this.linecastMask.value))
		{
			this.OnHit(hit);
		}
		this.prevPosition = trans.position;
	}
	
	private void OnHit(RaycastHit hit)
	{
		if (relocateOnHit)
		    trans.position = hit.point;
	}
}
