/*
 * Base for scripts that camera layers query for a pose every frame. StartMoving and StopMoving set
 * the playing flag and then call hooks that subclasses can override.
 */
using UnityEngine;

public abstract class CameraScript : MonoBehaviour
{
    bool _running;
    public bool playing { get { return _running; } }
    
    public abstract void GetPositionAndLookVector(ref Vector3 pos, ref Vector3 forward, ref Vector3 up);
    
    /// <summary>
    /// Ignores the value passed in, so a script that does not override this pulls the blended field
    /// of view toward 60.
    /// </summary>
    public virtual void GetFieldOfView(ref float fov)
	{
		fov = 60f;
	}
	
	public void StartMoving()
	{
		_running = true;
		OnStartMoving();
	}
	
	public void StopMoving()
	{
		_running = false;
		OnStopMoving();
	}
	
	public virtual void OnStartMoving ()
    {
    }
	
	public virtual void OnStopMoving()
	{		
	}

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawSphere(transform.position, 0.1f);
    }
}
